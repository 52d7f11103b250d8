/*
 * A thin bridge from C# to the native Android crash-reporting classes, built on Unity's
 * AndroidJavaClass calls. StartCrashManager registers the reporter with the current activity and
 * copies device and app details into static properties. ExceptionFileHeader and SaveException rely
 * on those properties, so StartCrashManager must run first. The dialog button methods forward the
 * user's choice to the native side, and SaveException writes a report as files in the reporter's
 * folder.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;


public class CrashManagerPlugin {
	
	/// <summary>
	/// Filled only by StartCrashManager; null until then.
	/// </summary>
	public static string FILES_PATH { get; private set; }
	public static string APP_PACKAGE { get; private set; }
	public static string APP_VERSION { get; private set; }
	public static string ANDROID_VERSION { get; private set; }
	public static string PHONE_MANUFACTURER { get; private set; }
	public static string PHONE_MODEL { get; private set; }
	
	public static void SetUnityCallbacks(string callbackObjectName, string registerHandlerMethod, string alertDialogMethod) {
		// Each using block disposes its Java handle once the call returns.
		using (AndroidJavaClass jc = new AndroidJavaClass("net.hockeyapp.android.CrashManager")) {
			jc.CallStatic("setUnityCallbacks", callbackObjectName, registerHandlerMethod, alertDialogMethod);
		}
	}
	
	public static void StartCrashManager(string appId) {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				// Start crash manager
				using (AndroidJavaClass jcc = new AndroidJavaClass("net.hockeyapp.android.CrashManager")) {
					// The current activity is passed as the context for registration.
					jcc.CallStatic("register", jo, appId);
				}
				
				// Retrieve default values from CrashManager
				using (AndroidJavaClass jcc = new AndroidJavaClass("net.hockeyapp.android.Constants")) {
					FILES_PATH = jcc.GetStatic<string>("FILES_PATH");
					APP_PACKAGE = jcc.GetStatic<string>("APP_PACKAGE");
					APP_VERSION = jcc.GetStatic<string>("APP_VERSION");
					ANDROID_VERSION = jcc.GetStatic<string>("ANDROID_VERSION");
					PHONE_MANUFACTURER = jcc.GetStatic<string>("PHONE_MANUFACTURER");
					PHONE_MODEL = jcc.GetStatic<string>("PHONE_MODEL");
				}
			}
		}
	}
	
	public static void OnAlertDialogNegativeButton() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				using (AndroidJavaClass jcc = new AndroidJavaClass("net.hockeyapp.android.CrashManager")) {
					jcc.CallStatic("onAlertDialogNegativeButton", jo);
				}
			}
		}
	}
	public static void OnAlertDialogPositiveButton() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				using (AndroidJavaClass jcc = new AndroidJavaClass("net.hockeyapp.android.CrashManager")) {
					jcc.CallStatic("onAlertDialogPositiveButton", jo);
				}
			}
		}
	}
	
	/// <summary>
	/// Writes two files sharing one new GUID name in FILES_PATH, "&lt;guid&gt;.stacktrace" with the
	/// report and "&lt;guid&gt;.user" with the user id, so the pair can be matched.
	/// </summary>
	public static void SaveException(string logString, string userId) {
		string uuid = Guid.NewGuid().ToString();
		string logFilePath = Path.Combine(FILES_PATH, uuid + ".stacktrace");
		using (StreamWriter writer = new StreamWriter(logFilePath)) {
			writer.Write(logString);
			writer.Flush();
			writer.Close();
		}
		
		string userIdFilePath = Path.Combine(FILES_PATH, uuid + ".user");
		using (StreamWriter userIdWriter = new StreamWriter(userIdFilePath)) {
			userIdWriter.Write(userId);
			userIdWriter.Flush();
			userIdWriter.Close();
		}
	}
	
	/// <summary>
	/// Builds the report prefix: one "Key: value" line per detail, the current UTC time formatted
	/// by the current culture, then a blank line before the log text.
	/// </summary>
	public static string ExceptionFileHeader() {
		StringBuilder header = new StringBuilder();
		header.Append("Package: " + APP_PACKAGE + "\n");
		header.Append("Version: " + APP_VERSION + "\n");
		header.Append("OS: " + ANDROID_VERSION + "\n");
		header.Append("Manufacturer: " + PHONE_MANUFACTURER + "\n");
		header.Append("Model: " + PHONE_MODEL + "\n");
		header.Append("Date: " + DateTime.UtcNow.ToString() + "\n");
		header.Append("\n");
		return header.ToString();
	}
}
