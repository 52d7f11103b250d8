/*
 * Turns notification payloads into in-game alerts and navigation targets, and schedules local
 * notifications through NotificationPlugin. Payloads are dictionaries shaped like APNS data: a
 * numeric type and an aps dictionary, plus opponent_id for chat. The alert inside aps is a string,
 * or for chat a dictionary holding name and body. Local notifications are built in the same shape,
 * and the plugin ids are kept per local type so that a new schedule cancels the previous one. Chat
 * alerts carry the whole payload as dialog context, which the button callback unpacks to open or
 * refresh the telegram compose scene.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class NotificationHandler
{
    /// <summary>
    /// These key names are read from remote data and also written into local notification data.
    /// </summary>
    private const string DATA_APS_KEY = "aps";
    private const string DATA_BADGE_KEY = "badge";
    private const string DATA_TYPE_KEY = "type";
    
    private const string DATA_ALERT_KEY = "alert";
    private const string DATA_TITLE_KEY = "title";
    private const string DATA_OPPONENT_NAME_KEY = "name";
    private const string DATA_BODY_KEY = "body";
    private const string DATA_OPPONENT_ID_KEY = "opponent_id";
    
    /// <summary>
    /// The Reply button uses this hook when the compose scene is not already open; when it is null,
    /// nothing happens.
    /// </summary>
    public delegate void OpenTelegramComposeScene(int opponentId, string opponentName);

    public static OpenTelegramComposeScene openTelegramComposeSceneDelegate;

    public class ChatNotificationKeyData
    {
        public int opponentId;
        public string opponentName;

        public ChatNotificationKeyData(int opponentId, string opponentName)
        {
            this.opponentId = opponentId;
            this.opponentName = opponentName;
        }
    }

    /// <summary>
    /// Maps each local notification type to the plugin id of its scheduled notification, so this
    /// class keeps at most one pending notification per type.
    /// </summary>
    private static Dictionary<int, int> localNotifications = new Dictionary<int, int>();
    public static void ScheduleLocalNotification(ScheduleLocalNotificationMessage msg)
    {
        // The fire time arrives as epoch seconds; delta is the wait handed to the plugin, rounded
        // to whole seconds by Convert.ToInt64.
        DateTime fireTime = SocketsManager.instance.curSocket.ConvertToLocalTime(Misc.EpochToUniversalTime(msg.Fire_time));
        long delta = Convert.ToInt64(Misc.TimeIntervalBetween(DateTime.UtcNow, fireTime));

        // Cancelling first also removes the type's dictionary entry, which keeps the Add below
        // from throwing on a duplicate key.
        CancelLocalNotification(msg.Local_notification_type);
        Hashtable userInfo = ConstructLocalNotificationUserInfo(msg);
        int notificationId = NotificationPlugin.ScheduleLocalNotification(delta,
                                                      string.Empty,
                                                      msg.Title,
                                                      msg.Notification_body,
                                                      msg.Title,
                                                      MiniJSON.JsonEncode(userInfo));

        localNotifications.Add(msg.Local_notification_type, notificationId);
    }

    private static Hashtable ConstructLocalNotificationUserInfo(ScheduleLocalNotificationMessage msg)
    {
        Hashtable userInfo = new Hashtable();

        // SERVER_SCHEDULE and unknown local types become APNS_TYPE.INVALID here. The alert is
        // stored as a plain string, the non-chat shape that NotifyPlayer reads.
        int apnType = LocalNotificationType.ConvertLocalNotificationTypeToApnsType(msg.Local_notification_type);
        userInfo.Add(DATA_TYPE_KEY, apnType);
        userInfo.Add(DATA_TITLE_KEY, msg.Title);
        
        Hashtable aps = new Hashtable();
        aps.Add(DATA_ALERT_KEY, msg.Notification_body);
        userInfo.Add(DATA_APS_KEY, aps);

        return userInfo;
    }

    public static void CancelLocalNotification(int notificationType)
    {
        if (localNotifications.ContainsKey(notificationType))
        {
            int notificationId = localNotifications[notificationType];
            NotificationPlugin.CancelLocalNotification(notificationId);
            localNotifications.Remove(notificationType);
        }
    }

    /// <summary>
    /// Drops payloads with no type (-1) or a type equal to LocalNotificationType.GUN_EXPIRE. A chat
    /// type also flags a pending message before the alert is shown, either at once or delayed
    /// depending on the current level.
    /// </summary>
    public static void HandleRemoteNotification(IDictionary userInfo)
    {
        HNDebug.Log("NotificationHandler.HandleRemoteNotification is called.");
        
        // Convert.ToInt32 accepts a boxed int, a double or a numeric string.
        int type = userInfo.Contains(DATA_TYPE_KEY) ? Convert.ToInt32(userInfo[DATA_TYPE_KEY]) : -1;
        if (type == -1 || type == LocalNotificationType.GUN_EXPIRE)
            return;

        if (type == (int) APNS_TYPE.CHAT)
        {
            HNDebug.Log("NotificationHelper.HandleRemoteNotification >> not logged in yet, and it's new chat notification.");
            AppController.instance.hasPendingMessage = true;
        }
        
        NotifyPlayer(type, userInfo, couldAlertImmediate);
    }
    

    /// <summary>
    /// Nothing is shown at launch. A chat payload is only stored on AppController with flags for
    /// opening the telegram scene, and other types are ignored.
    /// </summary>
    public static void HandleRemoteNotificationAtLaunch(IDictionary userInfo)
    {
        HNDebug.Log("NotificationHandler.HandleRemoteNotificationAtLaunch is called.");
        int type = userInfo.Contains(DATA_TYPE_KEY) ? Convert.ToInt32(userInfo[DATA_TYPE_KEY]) : -1;
        if (type == (int) APNS_TYPE.CHAT)
        {
            HNDebug.Log("NotificationHelper.HandleRemoteNotificationAtLaunch >> chat APN, will directly to telegram scene.");
            AppController.instance.remoteNotification = userInfo;
            AppController.instance.isLaunchForTelegram = true;
            AppController.instance.hasPendingMessage = true;
        }
    }

    /// <summary>
    /// Validates the payload step by step and returns with a log at the first missing or mistyped
    /// field, so a malformed notification shows nothing. Chat needs opponent_id and an aps.alert
    /// dictionary with name and body. Other types only need an alert key in aps, read with as
    /// string, so a non-string value gives a null message.
    /// </summary>
    static void NotifyPlayer(int type, IDictionary userInfo, Boolean immediate)
    {
        HNDebug.Log("Could notify player immediate ? " + immediate);
        if (!userInfo.Contains(DATA_APS_KEY)) {
            HNDebug.Log("Notification data error, data does not contains key \"aps\".");
            return;
        }
        if (!(userInfo[DATA_APS_KEY] is IDictionary)) {
            HNDebug.Log("Notification data error, the value for key \"aps\" is not a IDictionary.");
            return;
        }
        IDictionary aps = userInfo[DATA_APS_KEY] as IDictionary;

        if (type == (int) APNS_TYPE.CHAT)
        {
            if (!userInfo.Contains(DATA_OPPONENT_ID_KEY))
            {
                HNDebug.Log("Chat Notification data error, data does not contains opponent_id, which is necessary.");
                return;
            }
            int opponentId = Convert.ToInt32(userInfo[DATA_OPPONENT_ID_KEY]);
            
            if (!aps.Contains(DATA_ALERT_KEY)) {
                HNDebug.Log("Chat Notification data error, aps does not contains key \"alert\", which is necessary.");
                return;
            }
            if (!(aps[DATA_ALERT_KEY] is IDictionary))
            {
                HNDebug.Log("Chat Notification data error, the value for key \"alert\" in aps is not a IDictionary.");
                return;
            }
            IDictionary alert = aps[DATA_ALERT_KEY] as IDictionary;
            
            if (!alert.Contains(DATA_OPPONENT_NAME_KEY))
            {
                HNDebug.Log("Chat Notification data error, alert does not contains opponent name, which is necessary.");
                return;
            }
            string opponentName = alert[DATA_OPPONENT_NAME_KEY] as string;

            if (!alert.Contains(DATA_BODY_KEY))
            {
                HNDebug.Log("Chat Notification data error, alert does not contains alert body, which is necessary.");
                return;
            }
            string alertContent = alert[DATA_BODY_KEY] as string;

            HNDebug.Log("opponentId : " + opponentId + ", opponentName : " + opponentName + ", alertContent : " + alertContent);
            
            // The whole payload becomes the dialog context, which OnAlertDialogButtonClicked uses
            // to recover the opponent. Reply is the confirm button, and that callback compares
            // against its localized title.
            AlertDialogData data = new AlertDialogData(userInfo, OnAlertDialogButtonClicked);
            data.title = opponentName;
            data.message = alertContent;
            data.confirmButtonTitle = HNStrings.Get(HNString.REPLY);
            data.cancelButtonTitle = HNStrings.Get(HNString.CLOSE);

            if (immediate)
            {
                AlertDialogModule.Alert(data);
            }
            else
            {
                AlertDialogModule.AlertDelay(data);
            }
        }
        else
        {
            string title = userInfo.Contains(DATA_TITLE_KEY) ? userInfo[DATA_TITLE_KEY] as string : null;

            if (!aps.Contains(DATA_ALERT_KEY)) {
                HNDebug.Log("Other Notification data error, aps does not contains alert, which is necessary.");
                return;
            }
            string alertContent = aps[DATA_ALERT_KEY] as string;

            // Passes no context and the default callback, so non-chat alerts have a single OK
            // button and no follow-up action.
            AlertDialogData data = new AlertDialogData(null, AlertDialogModule.DefaultCallback);
            data.title = title;
            data.message = alertContent;
            data.cancelButtonTitle = HNStrings.Get(HNString.OK);
            
            if (immediate)
            {
                AlertDialogModule.Alert(data);
            }
            else
            {
                AlertDialogModule.AlertDelay(data);
            }
        }
    }

    /// <summary>
    /// True only in SaloonScene, PreSaloonScene or StoreScene; in any other level NotifyPlayer uses
    /// AlertDelay instead of Alert.
    /// </summary>
    private static Boolean couldAlertImmediate
    {
        get
        { 
            string levelName = AppController.instance.currentLevel;
            return levelName == "SaloonScene" || levelName == "PreSaloonScene" || levelName == "StoreScene";
        }
    }

    /// <summary>
    /// Any button click while a telegram scene is open first stores the payload on AppController.
    /// Only the Reply button, identified by its localized title, goes on to navigate.
    /// </summary>
    public static void OnAlertDialogButtonClicked(string buttonIdentifier, string inputText, object context)
    {
        if (HNSceneManager.instance.currentScene.name == "TelegramListScene" ||
            HNSceneManager.instance.currentScene.name == "TelegramComposeScene")
        {
            AppController.instance.localNotification = context as IDictionary;
        }

        if (buttonIdentifier != HNStrings.Get(HNString.REPLY))
            return;

        IDictionary userInfo = context as IDictionary;
        IDictionary aps = userInfo[DATA_APS_KEY] as IDictionary;
        // Returns without navigating when alert is missing or is not a dictionary.
        if (!aps.Contains(DATA_ALERT_KEY) || !(aps[DATA_ALERT_KEY] is IDictionary))
        {
            return;
        }
        IDictionary alert = aps[DATA_ALERT_KEY] as IDictionary;

        string opponentName = alert[DATA_OPPONENT_NAME_KEY] as string;
        int opponentId = Convert.ToInt32(userInfo[DATA_OPPONENT_ID_KEY]);
        
        // Inside the compose scene, a public method named Refresh is found by reflection and
        // invoked with (opponentId, opponentName). If the scene type has no such method, nothing
        // happens.
        if (HNSceneManager.instance.currentScene.name == "TelegramComposeScene")
        {
            Type type = HNSceneManager.instance.currentScene.GetType();
            var method = type.GetMethod("Refresh");

            if (method == null)
                return;

            object[] param = new object[] { opponentId, opponentName };
            method.Invoke(HNSceneManager.instance.currentScene, param);
        }
        else if (openTelegramComposeSceneDelegate != null)
        {
            openTelegramComposeSceneDelegate.Invoke(opponentId, opponentName);
        }
    }

    /// <summary>
    /// The type may be boxed as an int, a double or a string; any other form, or a missing key,
    /// leaves it INVALID, and then both out strings stay null. A non-numeric string makes
    /// Int32.Parse throw.
    /// </summary>
    public static void ExtractNavigationParameters(Hashtable data, out APNS_TYPE type, out string levelName, out string inLevelPage)
    {
        levelName = null;
        inLevelPage = null;

        int typeValue = (int) APNS_TYPE.INVALID;
        if (data.ContainsKey(DATA_TYPE_KEY))
        {
            if (data[DATA_TYPE_KEY] is int)
            {
                typeValue = (int) data[DATA_TYPE_KEY];    
            }
            else if (data[DATA_TYPE_KEY] is double)
            {
                double number = (double) data[DATA_TYPE_KEY];
                // The cast truncates toward zero, so 4.9 becomes 4.
                typeValue = (int) number;
            }
            else if (data[DATA_TYPE_KEY] is string)
            {
                typeValue = Int32.Parse(data[DATA_TYPE_KEY] as string);
            }
        }
        
        type = (APNS_TYPE) typeValue;
        if (typeValue == (int) APNS_TYPE.INVALID)
        {
            return;
        }
        
        // Each listed type maps to a level and a page within it; any other valid type falls back
        // to SaloonScene with an empty page.
        switch (type)
        {
            case APNS_TYPE.NEW_GUN:
            case APNS_TYPE.GUN_EXPIRE:
                inLevelPage = "gun-shop";
                levelName = "StoreScene";
                break;
            
            case APNS_TYPE.SAFE_WILL_EXPIRE:
            case APNS_TYPE.BHL_EXPIRED:
                inLevelPage = "general-store";
                levelName = "StoreScene";
                break;
                
            case APNS_TYPE.BE_STOLEN_MONEY:
                inLevelPage = "journal";
                levelName = "SaloonScene";
                break;
                
            case APNS_TYPE.CHAT:
                inLevelPage = "telegramCompose";
                levelName = "SaloonScene";
                break;
                
            default:
                inLevelPage = string.Empty;
                levelName = "SaloonScene";
                break;
        }
    }
    
    /// <summary>
    /// The outputs default to -1 and an empty name. Each failed check returns with whatever is
    /// already set, so a partial payload can give an opponent id with the name still empty.
    /// </summary>
    public static void ExtractChatParameters(Hashtable data, out int opponentId, out string opponentName)
    {
        opponentId = -1;
        opponentName = string.Empty;
        
        if (!data.Contains(DATA_OPPONENT_ID_KEY))
        {
            HNDebug.Log("Chat Notification data error, data does not contains opponent_id, which is necessary.");
            return;
        }
        opponentId = Convert.ToInt32(data[DATA_OPPONENT_ID_KEY]);

        IDictionary aps = data[DATA_APS_KEY] as IDictionary;
        if (!aps.Contains(DATA_ALERT_KEY)) {
            HNDebug.Log("Chat Notification data error, aps does not contains key \"alert\", which is necessary.");
            return;
        }
        if (!(aps[DATA_ALERT_KEY] is IDictionary))
        {
            HNDebug.Log("Chat Notification data error, the value for key \"alert\" in aps is not a IDictionary.");
            return;
        }
        IDictionary alert = aps[DATA_ALERT_KEY] as IDictionary;
        
        if (!alert.Contains(DATA_OPPONENT_NAME_KEY))
        {
            HNDebug.Log("Chat Notification data error, alert does not contains opponent name, which is necessary.");
            return;
        }
        opponentName = alert[DATA_OPPONENT_NAME_KEY] as string;
    }
}
