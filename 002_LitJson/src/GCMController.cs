/*
 * Bridges the native GCM push plugin and the game server. The plugin reports registration events
 * through named callbacks, which only record the registration id and a pending state. Update turns
 * a pending state into a server message once the socket is logged in. The state field tracks each
 * round trip: TO_REGISTER, then WAITING_REGISTER_RESPONSE, then REGISTERED or, on failure,
 * TO_REGISTER again; unregistering follows the same pattern. Awake registers this component as a
 * SocketsManager message handler for the OnPN…ResponseMessage replies, and OnDestroy removes it.
 * Incoming push payloads are repaired into plain JSON and handed to NotificationHandler.
 */
using UnityEngine;
using System;
using System.Collections;

public class GCMController : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake; it is overwritten without checking for an earlier one.
    /// </summary>
    public static GCMController instance;
    
    /// <summary>
    /// The field starts at NOT_REGISTERED, the enum's zero value. Update acts only on the two TO_
    /// states, so the WAITING_ states stop any resend until a reply arrives.
    /// </summary>
    private enum Status
    {
        NOT_REGISTERED,
        TO_REGISTER,
        WAITING_REGISTER_RESPONSE,
        REGISTERED,
        TO_UNREGISTER,
        WAITING_UNREGISTER_RESPONSE,
    }

    private string registrationId;
    private Status state;
    
    private void Awake()
    {
        instance = this;
        // True the first time the stored app version differs from the current one. It is passed as
        // the last InitializeGCM argument, which the log below reports as the force flag.
        bool isUpdated = CheckIsUpdated();
        
        // The four callback names are handed over as strings together with this GameObject's name,
        // so they must match the public methods below exactly.
        NotificationPlugin.InitializeGCM(name,
                                         Settings.GCMSenderId,
                                         "OnGCMRegistered",
                                         "OnGCMUnregistered",
                                         "OnGCMMessage",
                                         "OnGCMError",
                                         "OnGCMDeletedMessages",
                                         isUpdated);
        
        SocketsManager.instance.RegisterMessageHandler(this);
        
        HNDebug.Log("GCM >> Awake is called , force: " + isUpdated);
    }

	private bool CheckIsUpdated()
	{
		// Saves the current version whenever it differs from the stored one, so only the first
		// call after a change returns true; later calls return false until Settings.AppVersion
		// changes.
		string appVersion = PlayerPrefs.GetString("ANDROID_APP_VERSION_KEY", string.Empty);
		if (appVersion == Settings.AppVersion) {
			return false;
		}
		PlayerPrefs.SetString("ANDROID_APP_VERSION_KEY", Settings.AppVersion);
		return true;
	}
	
    private void OnDestroy()
    {
        SocketsManager.instance.UnregisterMessageHandler(this);
    }

    private void Update()
    {
        // Pending states are held until SocketsManager reports a login; this check repeats every
        // frame.
        if (!SocketsManager.instance.IsLoggedIn())
            return;

        switch (state)
        {
            case Status.TO_REGISTER:
                RegisterToGameServer();
                break;
          
            case Status.TO_UNREGISTER:
                UnregisterToGameServer();
                break;
       
            default:
                break;
        }
    }
    
    /// <summary>
    /// Only records the id and marks it for sending; the server call happens in the next Update
    /// that finds the player logged in.
    /// </summary>
    public void OnGCMRegistered(string registrationId)
    {
        HNDebug.Log("GCM >> OnRegistered is called with registrationId : " + registrationId);
        this.registrationId = registrationId;
        state = Status.TO_REGISTER;
    }
    
    public void OnGCMUnregistered(string registrationId)
    {
        HNDebug.Log("GCM >> OnUnregistered is called with registrationId : " + registrationId);
        // Ignores an unregistration for any id other than the one last registered, and also when
        // the plugin does not report a completed server registration.
        if (this.registrationId == registrationId && NotificationPlugin.GetRegisterStatus())
        {
            state = Status.TO_UNREGISTER;
        }
    }
    
    public void OnGCMMessage(string userInfoJson)
    {
        // Nested objects arrive wrapped as JSON strings, and the three replacements unquote them.
        // For example, {"aps":"{\"alert\":\"hi\"}"} becomes {"aps":{"alert":"hi"}}.
        String fixedJson = userInfoJson.Replace("\"{", "{").Replace("}\"", "}").Replace("\\\"", "\"");
        HNDebug.Log("GCM >> OnMessage is called with userInfo : " + fixedJson);
        Hashtable userInfo = MiniJSON.JsonDecode(fixedJson) as Hashtable;
        NotificationHandler.HandleRemoteNotification(userInfo);
    }
    
    public void OnGCMError(string errorId)
    {
        HNDebug.Log("GCM >> OnError is called with errorId : " + errorId);
        // Only ERROR_INVALID_SENDER is raised to an error log; every other id is logged above and
        // otherwise ignored.
        switch (errorId)
        {
            case GCMConstants.ERROR_SERVICE_NOT_AVAILABLE:
                break;
            case GCMConstants.ERROR_ACCOUNT_MISSING:
                break;
            case GCMConstants.ERROR_AUTHENTICATION_FAILED:
                break;
            case GCMConstants.ERROR_INVALID_SENDER:
                HNDebug.LogError("GCMController.OnError >> " + errorId + ", get the right sender id, replace the wrong one in GCMConstants.cs");
                break;
            case GCMConstants.ERROR_PHONE_REGISTRATION_ERROR:
                break;
            default:
                break;
        }
    }
    
    public void OnGCMDeletedMessages(string total)
    {
        HNDebug.Log("GCM >> OnDeletedMessages is called with total : " + total);
    }

    private void RegisterToGameServer()
    {
        // Moves to WAITING straight after sending, so Update does not resend every frame while the
        // reply is outstanding.
        PNRegisterMessage msg = new PNRegisterMessage();
        msg.Reg_id = registrationId;
        SocketsManager.instance.Send(msg);
        state = Status.WAITING_REGISTER_RESPONSE;
    }

    public bool OnPNRegisterResponseMessage(PNRegisterResponseMessage msg)
    {
        // On success the plugin's registered flag is set, and OnGCMUnregistered later checks it.
        // Any other result code returns to TO_REGISTER, so the request is resent on the next
        // logged-in Update.
        if ((Result) msg.Result_code == Result.OK)
        {
            NotificationPlugin.SetGCMRegisterStatus(true);
            state = Status.REGISTERED;
        }
        else
        {
            state = Status.TO_REGISTER;
        }
        return true;
    }

    private void UnregisterToGameServer()
    {
        SocketsManager.instance.Send(new PNUnRegisterMessage());
        state = Status.WAITING_UNREGISTER_RESPONSE;
    }

    public bool OnPNUnRegisterResponseMessage(PNUnRegisterResponseMessage msg)
    {
        // Mirrors the register reply: success clears the plugin flag and resets to NOT_REGISTERED,
        // while failure queues another unregister attempt.
        if ((Result) msg.Result_code == Result.OK)
        {
            NotificationPlugin.SetGCMRegisterStatus(false);
            state = Status.NOT_REGISTERED;
        }
        else
        {
            state = Status.TO_UNREGISTER;
        }

        return true;
    }
}
