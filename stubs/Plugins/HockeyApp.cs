// Stand-in for the Java side of the HockeyApp crash reporting plug-in (net.hockeyapp.android), which CrashManagerPlugin
// calls through AndroidJavaClass. Nothing is reported: register finds no crash report kept from an earlier run, so it
// sends the game's callback object its register-handlers message (and never the crash dialog's).
using UnityEngine;

namespace net.hockeyapp.android
{
	public static class CrashManager
	{
		static string callbackObject, registerMethod;

		public static void setUnityCallbacks(string callbackObjectName, string registerHandlerMethod, string alertDialogMethod)
		{
			callbackObject = callbackObjectName;
			registerMethod = registerHandlerMethod;
		}

		public static void register(AndroidJavaObject activity, string appId)
		{
			GameObject target = GameObject.Find(callbackObject);
			if (target != null)
				target.SendMessage(registerMethod, "");
		}
	}
}
