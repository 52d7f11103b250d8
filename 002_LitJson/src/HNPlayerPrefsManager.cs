/*
 * Holds PlayerPrefs key names and exposes vibration as a stored bool. A missing key reads as
 * enabled, and each assignment saves at once.
 */
using UnityEngine;

public class HNPlayerPrefsManager {
    public const string UNITY_VERSION_KEY = "UNITY_VERSION_KEY";
    public const string ANDROID_APP_VERSION_KEY = "ANDROID_APP_VERSION_KEY";
	
	public const string ENABLE_KOCHAVA = "enableKochava";
    public const string VIBRATION_KEY = "VIBRATION_KEY";
	
	public static bool VibrationEnabled
	{
		get
		{
			return PlayerPrefs.GetInt(VIBRATION_KEY,1) == 0 ? false : true;
		}
		set
		{
			PlayerPrefs.SetInt(VIBRATION_KEY,value?1:0);
			PlayerPrefs.Save();
		}
	}
}
