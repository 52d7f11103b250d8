// Stand-in for the Java side of the game's Android activity (com.elletro.daysofcrime.HNUnityPlayerActivity), which the
// game asks through AndroidJavaClass for the data of the push notification the app was opened from (HNToolsAndroid.
// GetNotificationData). The player sets it when the app comes back through a push that arrived in the background
// (stubs/Player/Play.cs, resume); it is handed once, then null, as after a start from the app's icon.
namespace com.elletro.daysofcrime
{
	public static class HNUnityPlayerActivity
	{
		public static string notificationData;

		public static string getNotificationData()
		{
			string data = notificationData;
			notificationData = null;
			return data;
		}
	}
}
