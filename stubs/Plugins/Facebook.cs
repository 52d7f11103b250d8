// Stand-in for the Prime31 Facebook plug-ins: Facebook (the graph API client), FacebookAndroid
// (sign-in on Android) and FacebookManager (the object that receives the native callbacks).
// There is no Facebook here: login signs nobody in and the manager reports the login failed, the
// access token is empty, and a graph request answers at once with an error and no result.
using System;
using UnityEngine;

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void graphRequest(string graphPath, Action<string, object> completionHandler)
	{
		completionHandler("Facebook is not available", null);
	}
}

public static class FacebookAndroid
{
	public static void init()
	{
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		FacebookManager.LoginFailed("Facebook is not available");
	}

	public static void logout()
	{
	}

	public static string getAccessToken()
	{
		return string.Empty;
	}
}

public class FacebookManager : MonoBehaviour
{
	public static event Action<string> loginFailedEvent;

	// The native side's report of a failed login.
	public static void LoginFailed(string error)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(error);
	}
}
