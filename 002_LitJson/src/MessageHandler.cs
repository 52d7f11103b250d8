/*
 * Delivers a message to a handler object by reflection. A public method named "On" plus the
 * message's type name is tried first, e.g. OnLoginReply for a LoginReply; OnMessage(msg, server)
 * is the fallback. The invoked method's return value becomes the dispatch result.
 */
using UnityEngine;
using System;
using System.Reflection;

public class MessageHandler
{
    /// <summary>
    /// Dispatch the specified message to target as function call
    /// </summary>
    /// <param name='msg'>
    /// Message to dispatch
    /// </param>
    /// <param name='target'>
    /// The dispatch receiver
    /// </param>
    public static bool Dispatch(object msg, object target, BaseSocketGameManager server)
    {
				MethodInfo mi, mi2;
        Type type = target.GetType();
        mi = type.GetMethod("On" + msg.GetType().Name);
		mi2 = type.GetMethod("OnMessage");
        object rv = null;
        
        if (mi == null && mi2 == null) {
            return false;
        }
        
        try
        {
			// One parameter means (msg) and two mean (msg, server); any other count, or no typed
			// method at all, falls back to OnMessage.
			int parameterCount = mi != null ? mi.GetParameters().Length : -1;

			if (parameterCount == 1) {
				rv = mi.Invoke(target, new object[]{msg});
			} else if (parameterCount == 2) {
				rv = mi.Invoke(target, new object[]{msg, server});
			} else if ( mi2 != null ) {
				rv = mi2.Invoke(target, new object[]{msg, server});
			} else {
				return false;
			}
        }
        catch(Exception e)
        {
			// An exception thrown inside the handler is logged with both method lookups and
			// reported as false.
			HNDebug.LogError(string.Format("{0}\nMsg : {1}\nTarget:{2}\nmi:{3}mi2:{4}", e.ToString(), msg, target, mi, mi2));
			return false;
        }
        
        // A void handler returns null, which Convert.ToBoolean turns into false.
        return System.Convert.ToBoolean(rv);
    }
}
