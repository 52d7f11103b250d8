/*
 * Connects Unity to a native Android crash reporter. Awake registers this object's name and two
 * callback method names with the plugin and starts it; the native side later calls
 * RegisterExceptionHandlers and ShowDialog. Exceptions caught after that are written to files
 * through CrashManagerPlugin. The static stopGame flag starts true and is cleared once handlers
 * are registered without a dialog showing, or when the dialog closes.
 */
using System;
using System.Text;
using UnityEngine;


public class CrashManager : MonoBehaviour 
{
	public static string AppIdentifier;
	
	private bool displayingDialog;
	public static bool stopGame = true;
	
	public void Awake()
	{
		// AppIdentifier must be set before this Awake runs; when it is empty, nothing is
		// registered.
		if (string.IsNullOrEmpty(AppIdentifier))
		{
			return;
		}
		
		CrashManagerPlugin.SetUnityCallbacks(this.name, "RegisterExceptionHandlers", "ShowDialog");
		CrashManagerPlugin.StartCrashManager(AppIdentifier);
	}
	
	
	public void RegisterExceptionHandlers(string useless) {
		AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnresolvedException);
		Application.RegisterLogCallback(new Application.LogCallback(OnResolvedException));
		
		// While the crash dialog is up, stopGame stays set until OnAlertDialogPopOff clears it.
		if (!displayingDialog) stopGame = false;
	}
	
	
	public void ShowDialog(string useless) {
		displayingDialog = true;
		
		AlertDialogModule.Alert(HNStrings.Get(HNString.CRASH_TITLE),
		    HNStrings.Get(HNString.CRASH_CONTENT),
		    HNStrings.Get(HNString.CRASH_CANCEL_BUTTON),
		    HNStrings.Get(HNString.CRASH_YES_BUTTON),
		    new AlertDialogModule.ClickButtonDelegate(OnAlertDialogButton),
		    null,
		    new AlertDialogModule.DialogPopOffCallback(OnAlertDialogPopOff)
		);
	}
	
	
	public void OnAlertDialogButton(string buttonIdentifier, string inputText, object context) {
		// Buttons are matched by their localized label text, so the identifier must equal the text
		// passed to Alert.
		if (buttonIdentifier == HNStrings.Get(HNString.CRASH_CANCEL_BUTTON)) {
			CrashManagerPlugin.OnAlertDialogNegativeButton();
		} else if (buttonIdentifier == HNStrings.Get(HNString.CRASH_YES_BUTTON)) {
			CrashManagerPlugin.OnAlertDialogPositiveButton();
		}
	}
	
	
	public void OnAlertDialogPopOff(){
		displayingDialog = false;
		stopGame = false;
	}
	
	
	public void OnResolvedException(string logString, string stackTraceString, LogType type) {
		// Only log entries of type Exception are saved; errors and warnings pass through.
		if (type == LogType.Exception) {
			SaveException(logString, stackTraceString);
			TryToRecover();
		}
	}
	
	
	public void OnUnresolvedException(System.Object sender, UnhandledExceptionEventArgs args) {
		Exception exception = args.ExceptionObject as Exception;
		SaveException(exception.Message, exception.StackTrace);
		TryToRecover();
	}
	
	
	private void TryToRecover() {
		
	}
	
	
	private static void SaveException(string logString, string stackTraceString) {
		StringBuilder fileContent = new StringBuilder();
		fileContent.Append(CrashManagerPlugin.ExceptionFileHeader());
		fileContent.Append(logString);
		fileContent.Append("\n");
		fileContent.Append(stackTraceString);
		
		CrashManagerPlugin.SaveException(fileContent.ToString(), SystemInfo.deviceUniqueIdentifier);
	}
}
