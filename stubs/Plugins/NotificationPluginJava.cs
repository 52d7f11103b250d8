// Stand-in for the Java side of the game's notification plug-in (com.elletro.unity_notification_plugin.NotificationPlugin),
// which the game's NotificationPlugin calls through AndroidJavaClass/AndroidJavaObject. GCM registration gives a
// registration id of its own to the game's callback object; the registered status is kept; local notifications get ids
// and are logged as a device's tray would list them: each scheduled one with its text and when it would show, and each
// one cancelled.
using System;
using UnityEngine;

namespace com.elletro.unity_notification_plugin
{
	public static class NotificationPlugin
	{
		static bool registered;
		static int lastId;

		public static AndroidJavaObject getInstance()
		{
			return new AndroidJavaObject(typeof(NotificationPlugin).FullName);
		}

		public static void initializeGCM(string gameObject, string senderId, string onRegistered, string onUnregistered, string onMessage, string onError, string onDeletedMessages, bool isUpdated)
		{
			GameObject target = GameObject.Find(gameObject);
			if (target != null)
				target.SendMessage(onRegistered, "gcm-" + SystemInfo.deviceUniqueIdentifier);
		}

		public static void setGCMRegisterStatus(bool status) { registered = status; }

		public static bool getGCMRegisterStatus() { return registered; }

		public static int scheduleLocalNotification(long secondFromNow, string sound, string title, string subtitle, string ticker, string data)
		{
			Debug.Log("[Notification] #" + ++lastId + " scheduled: " + title + ": " + subtitle + " (shows in " + secondFromNow + " s, at "
				+ DateTime.Now.AddSeconds(secondFromNow).ToString("yyyy-MM-dd HH:mm:ss") + ")");
			return lastId;
		}

		public static void cancelLocalNotification(int localNotificationId) { Debug.Log("[Notification] #" + localNotificationId + " cancelled"); }
	}
}
