/*
 * Supplies device, platform and app details through the IHNTools interface. HNToolsController is a
 * static facade: it creates one implementation on first use, always HNToolsAndroid as written, and
 * forwards each property to it, adding only URL format strings and notification JSON parsing. The
 * Android implementation gets most values by calling static Java methods on a plugin class named
 * from the bundle identifier, passing the current Unity activity. The desktop implementation
 * returns fixed or empty values and reads the bundle identifier and version from the project
 * settings file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class HNToolsDesktop : IHNTools
{
    /// <summary>
    /// A relative path, so File.ReadAllLines resolves it against the process working directory; a
    /// missing file throws.
    /// </summary>
    private const string PROJECT_SETTINGS_PATH = "ProjectSettings/ProjectSettings.asset";

    private string bundleIdentifier;
    private string bundleVersion;

    public OS_TYPE OsType()
    {
        return OS_TYPE.ANDROID;
    }

    public string DeviceId()
    {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public string AndroidId()
    {
        return string.Empty;
    }

    public string AndroidTelephonyId()
    {
        return string.Empty;
    }

    public string OsVersion()
    {
        // Split() with no arguments splits on whitespace and the last word is kept, e.g. "Mac OS X
        // 10.15.7" gives "10.15.7".
        string[] words = UnityEngine.SystemInfo.operatingSystem.Split();
        return words[words.Length - 1];
    }

    public string ResourceUpdaterUrlFormatPlatform()
    {
        // The trailing {0} stays unformatted for the caller to fill in.
        return Misc.PathCombine(Settings.ResourceUpdaterUrl, Application.unityVersion, "ios{0}");
    }

    public bool CanReceivePushNotification()
    {
        return false;
    }
    
    public string PersistentDataPath()
    {
        return Application.persistentDataPath;
    }

    public string GetNotificationData()
    {
        return null;
    }

    public string Odin()
    {
        return string.Empty;
    }
    
    public string MacAddress()
    {
        return string.Empty;
    }

    public string OpenUdid()
    {
        return string.Empty;
    }

    public string AppleAdsId()
    {
        return string.Empty;
    }

    public bool IsAppleAdsTrackEnabled(){
        return false;
    }
    
    /// <summary>
    /// Cached after the first lookup; a missing entry is stored as an empty string so the settings
    /// file is not read again for this value.
    /// </summary>
    public string BundleIdentifier()
    {
        if (bundleIdentifier != null)
        {
            return bundleIdentifier;
        }
        
        ParseProjectSettings();
        if (bundleIdentifier == null)
        {
            bundleIdentifier = string.Empty;
        }

        return bundleIdentifier;
    }
    
    public string BundleVersion()
    {
        if (bundleVersion != null)
        {
            return bundleVersion;
        }
        
        ParseProjectSettings();
        if (bundleVersion == null)
        {
            bundleVersion = string.Empty;
        }

        return bundleVersion;
    }
    
    /// <summary>
    /// Scans every trimmed line; the value is the text between the first and second colon, trimmed,
    /// e.g. "iPhoneBundleVersion: 1.2" gives "1.2", and a later matching line overwrites an earlier
    /// one.
    /// </summary>
    private void ParseProjectSettings()
    {
        string[] settingsText = File.ReadAllLines(PROJECT_SETTINGS_PATH);
        for (int i = 0; i < settingsText.Length; i++)
        {
            string text = settingsText[i].Trim();
            if (text.StartsWith("iPhoneBundleIdentifier:"))
            {
                bundleIdentifier = text.Split(':')[1].Trim();
            }
            else if (text.StartsWith("iPhoneBundleVersion:"))
            {
                bundleVersion = text.Split(':')[1].Trim();
            }
        }
    }

    public bool HasVibrator()
    {
        return false;
    }    
}

public class HNToolsAndroid : IHNTools
{
    private string _persistentDataPath;
	
	/// <summary>
	/// Returned as is while non-null; it also forms the Java plugin class name, this identifier
	/// plus ".HNTools", used by CallPlugin and CanReceivePushNotification.
	/// </summary>
	private static string _bundleIdentifier = "com.elletro.daysofcrime";
	private static string bundleIdentifier
	{
		get
		{
			if (_bundleIdentifier != null)
			{
				return _bundleIdentifier;
			}
			
			using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	        using(AndroidJavaObject activityObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
    		{
				_bundleIdentifier = activityObj.Call<string>("GetBundleIdentifier");
			}
			
			HNDebug.Log("[HNToolsAndroid bundleIdentifier] initialize bundleIdentifier: " + _bundleIdentifier);
			
			return _bundleIdentifier;
		}
	}
	
    private static string _bundleVersion = "1.3.0.13";
    private static string bundleVersion
	{
		get
		{
			if (_bundleVersion != null)
			{
				return _bundleVersion;
			}
            
            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using(AndroidJavaObject activityObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
    		{
				_bundleVersion = activityObj.Call<string>("GetBundleVersion");
			}
			
			HNDebug.Log("[HNToolsAndroid bundleVersion] initialize bundleVersion: " + _bundleVersion);
			
			return _bundleVersion;
		}
	}
        
    public OS_TYPE OsType()
    {
        return OS_TYPE.ANDROID;
    }
    
    /// <summary>
    /// DeviceId and AndroidId call the same Java method, so they return the same value;
    /// AndroidTelephonyId calls GetDeviceId instead.
    /// </summary>
    public string DeviceId()
    {
        return CallPlugin("GetAndroidId");
    }

    public string AndroidId()
    {
        return CallPlugin("GetAndroidId");
    }
    
    public string AndroidTelephonyId()
    {
        return CallPlugin("GetDeviceId");
    }

    public bool CanReceivePushNotification()
    {
        bool canReceivePush = false;

        // The using blocks release the Java class and activity references as soon as the call
        // returns.
        using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using(AndroidJavaClass pluginClass = new AndroidJavaClass(bundleIdentifier + ".HNTools"))
        using(AndroidJavaObject activityObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            canReceivePush = pluginClass.CallStatic<bool>("CanReceivePushNotification", activityObj);
        }

        return canReceivePush;
    }

    /// <summary>
    /// functionName must name a static Java method on the plugin class that takes the activity and
    /// returns a string.
    /// </summary>
    private string CallPlugin(string functionName)
    {
        string rst = string.Empty;

        using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using(AndroidJavaClass pluginClass = new AndroidJavaClass(bundleIdentifier + ".HNTools"))
        using(AndroidJavaObject activityObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            rst = pluginClass.CallStatic<string>(functionName, activityObj);
        }

        return rst;
    }

    public string ResourceUpdaterUrlFormatPlatform()
    {
        return Misc.PathCombine(Settings.ResourceUpdaterUrl, Application.unityVersion, "android{0}");
    }

    public string OsVersion()
    {
        string[] words = SystemInfo.operatingSystem.Split();
        // Takes the third whitespace-separated word, e.g. "Android OS 9 / API-28 ..." gives "9"; a
        // string with fewer than three words throws IndexOutOfRangeException.
        return words[2];
    }

    public string PersistentDataPath()
    {
        string path = Application.persistentDataPath;

        // The plugin's path is fetched once per instance and then cached; since the controller
        // keeps a single instance, this happens at most once.
        if (_persistentDataPath == null)
        {
            _persistentDataPath = CallPlugin("GetPersistenDataPath");
        }

        path = _persistentDataPath;

        return path;
    }

    public string GetNotificationData()
    {
        string notificationString = null;

        // This Java class name is fixed rather than built from bundleIdentifier; the controller
        // treats a null result as no notification.
        using(AndroidJavaClass mainClass = new AndroidJavaClass("com.elletro.daysofcrime.HNUnityPlayerActivity"))
        {
            notificationString = mainClass.CallStatic<string>("getNotificationData");
        }

        return notificationString;
    }

    public string Odin()
    {
        return string.Empty;
    }
    
    public string MacAddress()
    {
        return string.Empty;
    }

    public string OpenUdid()
    {
        return string.Empty;
    }

    public string AppleAdsId()
    {
        return string.Empty;
    }

    public bool IsAppleAdsTrackEnabled(){
        return false;
    }
    
    public string BundleIdentifier()
    {
        return bundleIdentifier;
    }
    
    public string BundleVersion()
    {
        return bundleVersion;
    }

    public bool HasVibrator()
    {
        return true;
    }
}

public class HNToolsController
{
    private static IHNTools _instance;
    /// <summary>
    /// Created lazily on first access and reused for every property below.
    /// </summary>
    private static IHNTools instance
    {
        get
        {
            if (_instance == null)
            {
              _instance = new HNToolsAndroid();
            }
            return _instance;
        }
    }
    
    public static OS_TYPE OsType
    {
        get
        {
            return instance.OsType();
        }
    }

    public static string DeviceId
    {
        get
        {
            return instance.DeviceId();
        }
    }

    public static string AndroidId
    {
        get
        {
            return instance.AndroidId();
        }
    }

    public static string AndroidTelephonyId
    {
        get
        {
            return instance.AndroidTelephonyId();
        }
    }

    public static string OsVersion
    {
        get
        {
            return instance.OsVersion();
        }
    }
    
    public static string ResourceUpdaterUrlFormatGeneric
    {
        get
        {
            // Appends {0} for the caller to fill through string.Format.
            return Settings.ResourceUpdaterUrl + "{0}";
        }
    }

    public static string ResourceUpdaterUrlFormatPlatform
    {
        get
        {
            return instance.ResourceUpdaterUrlFormatPlatform();
        }
    }

    public static string PersistentDataPath
    {
        get
        {
            return instance.PersistentDataPath();
        }
    }

    public static bool CanReceivePushNotification
    {
        get
        {
            return instance.CanReceivePushNotification();
        }
    }

    public static Hashtable NotificationData
    {
        get
        {
            string notiString = instance.GetNotificationData();

            if (notiString == null)
            {
                return null;
            }

            // Unwraps JSON objects that were sent as quoted strings, e.g. {"data":"{\"id\":1}"}
            // becomes {"data":{"id":1}} after the three replacements, and that result is then
            // decoded.
            string replacedString = notiString.Replace("\"{", "{").Replace("}\"", "}").Replace("\\\"", "\"");
            // The as-cast yields null when the decoded top level is not an object.
            Hashtable notiHt = MiniJSON.JsonDecode(replacedString) as Hashtable;

            return notiHt;
        }
    }
    
    public static string Odin
    {
        get
        {
            return instance.Odin();
        }
    }

    public static string MacAddress
    {
        get
        {
            return instance.MacAddress();
        }
    }

    public static string OpenUdid
    {
        get
        {
            return instance.OpenUdid();
        }
    }

    public static string AppleAdsId
    {
        get
        {
            return instance.AppleAdsId();
        }
    }

    public static bool IsAppleAdsTrackEnabled
    {
        get
        {
            return instance.IsAppleAdsTrackEnabled();
        }
    }

    public static string BundleIdentifier
    {
        get
        {
            return instance.BundleIdentifier();
        }
    }

    public static string BundleVersion
    {
        get
        {
            return instance.BundleVersion();
        }
    }

    public static bool HasVibrator
    {
        get
        {
            return instance.HasVibrator();
        }
    }
}
