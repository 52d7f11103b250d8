// Stand-in for the Java side of the HockeyApp crash reporting plug-in (net.hockeyapp.android), which CrashManagerPlugin
// calls through AndroidJavaClass. Crash reports are the files the game saves in the plug-in's files folder
// (Constants.FILES_PATH, the player's own files); register finds those kept from an earlier run and has the game ask
// (its alert-dialog message), else sends its register-handlers message. Either answer drops the reports (there is no
// crash server to send them to) and registers.
using System.IO;
using UnityEngine;

namespace net.hockeyapp.android
{
	public static class Constants
	{
		public static string FILES_PATH = Application.persistentDataPath;
	}

	public static class CrashManager
	{
		static string callbackObject, registerMethod, alertMethod;

		public static void setUnityCallbacks(string callbackObjectName, string registerHandlerMethod, string alertDialogMethod)
		{
			callbackObject = callbackObjectName;
			registerMethod = registerHandlerMethod;
			alertMethod = alertDialogMethod;
		}

		public static void register(AndroidJavaObject activity, string appId)
		{
			Tell(Directory.GetFiles(Constants.FILES_PATH, "*.stacktrace").Length > 0 ? alertMethod : registerMethod);
		}

		public static void onAlertDialogPositiveButton(AndroidJavaObject activity) { Drop(); }

		public static void onAlertDialogNegativeButton(AndroidJavaObject activity) { Drop(); }

		static void Drop()
		{
			foreach (string report in Directory.GetFiles(Constants.FILES_PATH, "*.stacktrace"))
			{
				File.Delete(report);
				File.Delete(Path.ChangeExtension(report, ".user"));
			}
			Tell(registerMethod);
		}

		static void Tell(string method)
		{
			GameObject target = GameObject.Find(callbackObject);
			if (target != null)
				target.SendMessage(method, "");
		}
	}
}
