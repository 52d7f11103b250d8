/*
 * Holds the game's static configuration. Fields carry plain defaults. Most properties look for an
 * optional type named LocalSettings and read a static property of the same name from it. When
 * Release is true, which is also the result when no such override exists, many properties ignore
 * overrides and return fixed values. Others depend on the platform or the device.
 */
using UnityEngine;
using System;
using System.Reflection;

public class Settings
{
	public static bool needSyncTUTProgressWithServer = true;
	
	public static bool debugGui;
	
	public static string ResourceUpdaterUrl;
	
	public static bool enableGoogleIAB = true;
	
	public static string googleIABTestProductId = "android.test.purchased";
	
	public static string googleIABTestProductOrderId = "transactionId.android.test.purchased";
	
	public static string AppId = "com.elletro.daysofcrime";
	
	public static string AppVersion = "1.0.6.21";
	
	public static bool needConnectToServer = true;
	
	public static bool needConnectToHUSServer = true;
	
	public static string startScene = Scenes.SSO_LOGIN_SELECT;
	
	public static bool showComicBook = false;
	
	public static bool androidShouldUsePluginForGPS = false;
	
	/// <summary>
	/// Type.GetType with a bare name searches only the calling assembly and mscorlib. The result is
	/// null when no such type exists, and then every override falls back to its default.
	/// </summary>
	public static Type localSettingsType = System.Type.GetType("LocalSettings");
	
	/// <summary>
	/// Runs once before first use. debugGui takes the override only outside release and is false
	/// otherwise.
	/// </summary>
	static Settings()
	{
		object val = GetLocalSettings("debugGui");
		debugGui = val != null && !Release ? (bool) val : false;
	}
	
	public static bool Release {
		get {
			object val = GetLocalSettings("Release");
			// Defaults to true, so without an override the build behaves as release.
			return val != null ? (bool) val : true;
		}
	}
	
	public static string[] IPCandidate {
		get {
			if (Release)
				return null;
			
			object val = GetLocalSettings("IPCandidate");
			return val != null ? (string[]) val : null;
		}
	}
	
	public static bool enableTestingTools {
		get {
			if (Release)
				return false;
			
			object val = GetLocalSettings("enableTestingTools");
			return val != null ? (bool) val : false;
		}
	}
	
	/// <summary>
	/// Not gated by Release; defaults to true.
	/// </summary>
	public static bool splitBinaryApplication {
		get {
			object val = GetLocalSettings("splitBinaryApplication");
			return val != null ? (bool) val : true;
		}
	}
	
	public static string ServerListUrl {
		get {
			if (Release)
				return "http://servers.example/broker_list";
			
			object val = GetLocalSettings("ServerListUrl");
			return val != null ? (string) val : "http://testing.example:8000";
		}
	}
	
	public static string GCMSenderId {
		get {
			if (Release)
				return "YOUR_GCM_SENDER_ID";
			
			object val = GetLocalSettings("GCMSenderId");
			return val != null ? (string) val : "YOUR_GCM_SENDER_ID";
		}
	}
	
	public static string HockeyAppId {
		get {
			// isDebugBuild is always false when Release is true, so this branch is taken whenever
			// Release is true. Within each branch, the iOS player gets its own id and every other
			// platform shares one.
			if (Release && !isDebugBuild) {
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					return "YOUR_HOCKEYAPP_IOS_RELEASE_APP_ID";
				else
					return "YOUR_HOCKEYAPP_ANDROID_RELEASE_APP_ID";
			}
			else {
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					return "YOUR_HOCKEYAPP_IOS_DEBUG_APP_ID";
				else
					return "YOUR_HOCKEYAPP_ANDROID_DEBUG_APP_ID";
			}
		}
	}
	
	public static bool useTestProduct {
		get {
			if (Release)
				return false;
			
			object val = GetLocalSettings("useTestProduct");
			return val != null ? (bool) val : false;
		}
	}
	
	public static string googleIABPublicKey {
		get {
			if (Release)
				return "YOUR_GOOGLE_IAB_PUBLIC_KEY";
			else
				return String.Empty;
		}
	}
	
	public static bool isResourceManagerEnabled {
		get {
			if (Release)
				return false;
			
			object val = GetLocalSettings("isResourceManagerEnabled");
			return val != null ? (bool) val : false;
		}
	}
	
	public static bool skipTutorial {
		get {
			if (Release)
				return false;
			
			object val = GetLocalSettings("skipTutorial");
			return val != null ? (bool) val : false;
		}
	}
	
	public static bool accelerometerPlusGyroControls {
		get {
			// A device without a gyroscope always gets false; otherwise release gives true and
			// other builds use the override, defaulting to true.
			if (!SystemInfo.supportsGyroscope)
				return false;
			
			if (Release)
				return true;
			
			object val = GetLocalSettings("accelerometerPlusGyroControls");
			return val != null ? (bool) val : true;
		}
	}
	
	public static bool enableProfiler {
		get {
			if (Release)
				return false;
			
			object val = GetLocalSettings("enableProfiler");
			return val != null ? (bool) val : false;
		}
	}
	
	public static bool isDebugBuild {
		get {
			if (Release)
				return false;
			
			object val = GetLocalSettings("isDebugBuild");
			return val != null ? (bool) val : false;
		}
	}
	
	/// <summary>
	/// Always false; the setter discards its value.
	/// </summary>
	public static bool enableRecorder {
		get {
			return false;
		}
		set {
		}
	}
	
	public static float timeThresoldForReSignInFromStart {
		get {
			if (Release)
				return 21600.0f;
			
			object val = GetLocalSettings("timeThresoldForReSignInFromStart");
			// Overrides are unboxed with an exact cast, so the LocalSettings property must return
			// float here. An int or double would throw InvalidCastException.
			return val != null ? (float) val : 21600.0f;
		}
	}
	
	public static int minLevelToForcePlayerToRegister {
		get {
			if (Release)
				return 5;
			
			object val = GetLocalSettings("minLevelToForcePlayerToRegister");
			return val != null ? (int) val : 5;
		}
	}
	
	public static bool skipHolsterGesture {
		get {
			// True on every platform except the iOS player and Android, e.g. the editor.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				return false;
			if (Application.platform == RuntimePlatform.Android)
				return false;
			return true;
		}
	}
	
	public static string AssetBundleBaseURL {
		get {
			// Joins RawDataPath, the bundle folder and a trailing slash.
			return RawDataPath + BaseAsset.AssetBundleFolder + "/";
		}
	}
	
	public static bool skipAssetBundleCaching {
		get {
			if (Release)
				return true;
			
			object val = GetLocalSettings("skipAssetBundleCaching");
			return val != null ? (bool) val : true;
		}
	}
	
	public static string RawDataPath {
		get {
			string path = null;
			// Builds a URL-style path per platform: the Raw folder on iOS, a jar URL into the
			// package's assets on Android, and StreamingAssets elsewhere.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				path = "file://" + Application.dataPath + "/Raw/";
			}
			else if (Application.platform == RuntimePlatform.Android) {
				path = "jar:file://" + Application.dataPath + "!/assets/";
			}
			else {
				path = "file://" + Application.dataPath + "/StreamingAssets/";
			}
			return path;
		}
	}
	
	public static bool enableAPN {
		get {
			if (Release)
				return true;
			
			object val = GetLocalSettings("enableAPN");
			return val != null ? (bool) val : true;
		}
	}
	
	/// <summary>
	/// Finds a public property by name and calls its getter with a null target, so the property
	/// must be static. It returns null when the type or the property is missing, and callers then
	/// use their defaults.
	/// </summary>
	public static object GetLocalSettings (string propName)
	{
		if (localSettingsType != null) {
			PropertyInfo propInfo = localSettingsType.GetProperty(propName);
			if (propInfo != null) {
				return propInfo.GetGetMethod().Invoke(null, null);
			}
		}
		return null;
	}
	
}
