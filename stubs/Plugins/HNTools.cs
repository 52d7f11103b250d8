// Stand-in for the Java side of the game's Android tools (com.elletro.daysofcrime.HNTools), which HNToolsAndroid asks
// through AndroidJavaClass with the activity: the device's ids, the data folder and whether it can receive pushes. It
// answers as a device would: the Android id is the engine's device id (as the desktop tools' DeviceId), there is no
// telephony id, the data folder is the engine's, and pushes are received (the push plug-in registers).
using UnityEngine;

namespace com.elletro.daysofcrime
{
	public static class HNTools
	{
		public static string GetAndroidId(AndroidJavaObject activity) { return SystemInfo.deviceUniqueIdentifier; }

		public static string GetDeviceId(AndroidJavaObject activity) { return string.Empty; }

		public static string GetPersistenDataPath(AndroidJavaObject activity) { return Application.persistentDataPath; }

		public static bool CanReceivePushNotification(AndroidJavaObject activity) { return true; }
	}
}
