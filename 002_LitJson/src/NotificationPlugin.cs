/// <summary>
/// Static wrapper around an Android Java singleton: the static constructor fetches the instance
/// once, and each method forwards its arguments to the Java method of the same role by its string
/// name.
/// </summary>
public class NotificationPlugin
{
	private static UnityEngine.AndroidJavaObject notificationPlugin;

	/// <summary>
	/// Runs on first use of any member, so every call goes to the same Java object.
	/// </summary>
	static NotificationPlugin()
	{
		using (UnityEngine.AndroidJavaClass cls_UnityPlayer = new UnityEngine.AndroidJavaClass("com.elletro.unity_notification_plugin.NotificationPlugin"))
		{
			notificationPlugin = cls_UnityPlayer.CallStatic<UnityEngine.AndroidJavaObject>("getInstance");
		}
	}

	/// <summary>
	/// Passes the game object name and callback method names through as strings, unchanged.
	/// </summary>
	public static void InitializeGCM(string gameObject, string senderId, string onRegistered, string onUnregistered, string onMessage, string onError, string onDeletedMessages, bool isUpdated)
	{
		notificationPlugin.Call("initializeGCM", gameObject, senderId, onRegistered, onUnregistered, onMessage, onError, onDeletedMessages, isUpdated);
	}

	public static void SetGCMRegisterStatus(bool registered)
	{
		notificationPlugin.Call("setGCMRegisterStatus", registered);
	}

	public static bool GetRegisterStatus()
	{
		return notificationPlugin.Call<bool>("getGCMRegisterStatus");
	}

	/// <summary>
	/// Returns the int the Java side produces; that value is what CancelLocalNotification takes.
	/// </summary>
	public static int ScheduleLocalNotification(long secondFromNow, string sound, string title, string subtitle, string ticker, string data)
	{
		return notificationPlugin.Call<int>("scheduleLocalNotification", secondFromNow, sound, title, subtitle, ticker, data);
	}

	public static void CancelLocalNotification(int localNotificationId)
	{
		notificationPlugin.Call("cancelLocalNotification", localNotificationId);
	}
}
