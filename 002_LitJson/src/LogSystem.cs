using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;


public class LogSystem
{    
    public enum LOG_STRATEGY
    {
        IMMEDIATE,
        REGULARLY,
        IGNORE
    }
    
    private enum COMMON_LOGS_TYPE
    {
        ENTER_SCENE,
        CLICK_EVENT_IN_SCENE,
        CLICK_EVENT_IN_POPUP
    }
    
    // open_client log
    public const string OPEN_CLIENT_LOG_TAG = "OPEN_CLIENT";
    
    public enum OPEN_CLIENT_STAGE
    {
        OPEN_CLIENT
    }
    
    public enum OPEN_CLIENT_SUB_STAGE
    {
        START,
        SSO_PAGE,
        SSON_PAGE_PASS,
        ADS_INIT
    }
    
    // close_client log
    public const string CLOSE_CLIENT_LOG_TAG = "CLOSE_CLIENT";
    
    public enum CLOSE_CLIENT_STAGE
    {
        CLOSE_CLIENT
    }
    
    public enum CLOSE_CLIENT_SUB_STAGE
    {
        PAUSE,
        REACTIVE
    }
    
    // launch_app log
    public const string LAUNCH_APP_LOG_TAG = "LAUNCH_APP";
    
    // tutorial log
    public const string TUTORIAL_LOG_TAG = "TUTORIAL";
    
    public enum TUTORIAL_SUBSTAGE {
        SSO = 1,
        EMAIL,
        RESET_EMAIL_PASSWORD,
        SSO_LOGIN,
        PLAYER_CREATE,
        HN_PLAYER_LOGIN,
        HN_PLAYER_LOGIN_TYPE,
        LINK_ANON_SSO_ACCOUNT,
        REPLACE_SSO_ACCOUNT,
        RESOURCE_UPDATE,
        LOADING,
        COMIC,
        SCROLLING_SALOON,
        SALOON,
        SALOON_POPUP,
        DUEL_CHALLENGE,
        DUEL_READY,
        DUEL_HOLSTER,    
        DUEL_PLAY,   
        PICK_GENDER,
        INPUT_NICKNAME,
        EXHAUSTED,
        YOU_WIN,
        YOU_LOSE,
        FIRST_TIME_MUTE,
        BUY_WAMPUM,
        STORE,
        BUY_ITEM,
        QUICKDUEL,
        CHALLENGE,
        SELECT_GENDER,
        LEVEL_UP,
        
        HOW_TO_AIM_COMIC,
        GUY1,
        GUY2,
        GUY3,
        GUY4,
        
        ADJUST_CONTROLS,
        HOW_TO_RELOAD_COMIC_1,
        HOW_TO_RELOAD_COMIC_2,
        HOW_TO_RELOAD_COMIC_3,
        HOW_TO_RELOAD_COMIC_MORE, 
        RELOAD,
        
        PRACTICE_OR_FIGHT,
        CHOOSE_LIKENESS,
        NAME_SELECT,
        PREDUEL,
        HOW_TO_HOLSTER_COMIC,
        
        DUEL,
        DUELWON,
        
        MISSIONRESULT,
        POPUP1,
        POPUP2,
        POPUP3,

        SWIPE_TO_SCROLL,
        MISSIONBOARD,
        MISSION_QUICKDUEL, 
        
        COMIC_CAUGHT,
        COMIC_IN_PRISON,
        COMIC_LEAVE_PRISON,
        TOPGUY1_BEFOREFIGHT,
        TOPGUY1_WIN,
        TOPGUY1_LOSE,
        
        STORE_MAIN,
        STORE_WAREHOUSE,
        STORE_DYNAMITE,
        STORE_BUY,
        AFTERSTORE_CLOSE,
        AFTERSTORE_BACKFROMCATEGORY,
        AFTERSTORE_BACKTOSALOON,
        
        ENTERING_TUTORIALPRACTICE,
        FIRST_SHOT,
        
        DEATH_COMIC,
        STEAL
    }
    
    public enum TUTORIAL_STAGE
    {     
        OUT_OF_ENERGY,
        OUT_OF_WAMPUM,
        TELEGRAM,
        STEALING,
        SHITLIST,
        FIRST_WIN,
        MUTE,
        REVIEW,
        SIGNUP,
        FIGHT3,
        INTRO,
        PRACTICE,
        AVATAR,
        FIGHT1,
        END,
        MISSION,
        STORE,
        
        GUYATTOP,
        BOSS
    }
    
    
    public enum TUTORIAL_ACTION
    {
        DISPLAY = 1,
                
        CLICK,
        
        SWIPE,
        
        HOLSTERED,
        HOLSTERED_FAIL,
        HOLSTERED_SUCCESS,
        
        SHOOT,
        SHOOT_1,
        SHOOT_2,
        SHOOT_3,
        SHOOT_4,
        SHOOT_5,
        SHOOT_MORE,
        SHOOT_6,
        SHOOT_7,
        SHOOT_8,
        SHOOT_9,
        SHOOT_10,
        
        RELOAD_BEGIN,
        RELOAD_BULLET,
        RELOAD_END,
        
        WIN,
        REQUEST,
        SUCCESS,
        FAIL,
        
        UPDATE_BEGIN,
        UPDATE_END,
        
        SUBMIT,
        ENTERING,
        NAME_TAKEN,
        
        DISPLAY_ARROW,
        
        EMPTY_CLIP,
        KILL,
    }
    
    public enum TUTORIAL_CLICK_TYPE
    {
        NONE = 1,
        // Salon
        LEFT,
        RIGHT,
        BACK,
        // Signup
        LOGIN_FACEBOOK,
        LOGIN_EMAIL,
        LOGIN_LATER,
        LOGIN,
        FORGET_PASSWORD,
        RESET,
        // Duel scene buttons
        CHALLENGE,
        READY,
        GET_JUICED,
        JUSET_WAIT,
        SEND_TELEGRAM,       
        STEAL,
        ADD_SHITLIST,
        BUY,
        ENTER,
        SELECT_ITEM,
        BUY_ITEM,
        // Pick Gender
        AVATAR,
        NAME_TAKEN,               
        MALE,
        FEMALE,
        YEE_HAW,       
        FACEBOOK,
        EMAIL,
        LATER,     
        // You win
        PRACTICE,
        CONFIRM,
        // Adjust Controls
        SENSITIVITY,
        FLIP_VERTICAL,
        FLIP_HORIZONTAL_1,
        FLIP_HORIZONTAL_2,
        FLIP_HORIZONTAL_3,
        FLIP_HORIZONTAL_4,
        FLIP_HORIZONTAL_MORE,        
        PRACTICE_MORE,
        // You lose 
        CHALLENGE_REAL_PPL,
        // First Time mute
        OK,
        // How to reload: continue, End of Guy 4
        CONTINUE,
        INPUT,
        CHANGE_WEAPON,
        CHANGE_ITEM,
        USE_ITEM,
        QUICKDUEL,
        //经过几个TIP， 结束
        FINISH_TUTORIAL,
        
        MISSION_OPEN_DETAIL_POPUP,
        MISSION_CLOSE_DETAIL_POPUP,
        MISSION_QUICKDUEL,
        
        STORE_OPEN_STORE,
        STORE_OPEN_WAREHOUSE,
        STORE_VIEW_DYNAMITE,
        STORE_BUY_DYNAMITE,
        
        AFTERSTORE_CLOSE,
        AFTERSTORE_BACK,
        
        COLLECT_DUELRESULT,
        RETURN_DUELRESULT,
        CLICK_WILDCAT,
        FIGHT_BOSS
    }
    
    // pay log
    public enum PURCHASE_STAGE
    {
        DISPLAY=1,
        BUY_PRODUCT,
        CONSUME_PRODUCTS,
        BACK,    
    }
    public enum PURCHASE_ACTION
    {
        START,
        SUCCESS,
        FAIL,
        CANCEL,
        CLICK,
    }
    public const string PURCHASE_TAG = "PURCHASE";

    public static List<TLog> activityLogs = new List<TLog>();
    public static List<TLog> delayedLogs = new List<TLog>();
    
    public static string ENTER_EVENT = "enter_event";
    public static string CLICK_EVENT = "click_event";
    
    public static string SCENES_LIST = "scenes";
    public static string POPUPS_LIST = "popups";
    
    public static string COMMON_LOG_TAG = "COMMON";
    
    public static void LogClickedNotification(APNS_TYPE apnsType)
    {
        string apns = Enum.ToObject(typeof(APNS_TYPE), apnsType).ToString();
        
        Hashtable ht = new Hashtable();
        ht["APNS_TYPE"] = apns;
        
        TLog log = GenServerLog(COMMON_LOG_TAG, ht);
        SendLogToServer(log, false);
    }
    
    //load the unsent activity logs from local storage back to memory
    public static void LoadUnsentActivityLogs() {
        string saveKey = "USER_ACTIVITY_LOG";
        if (PlayerPrefs.HasKey(saveKey)) {
            TLogsList list = (TLogsList)ThriftUtils.ObjectFromThriftData(typeof(TLogsList),
                                                                     Convert.FromBase64String(PlayerPrefs.GetString(saveKey)));
            activityLogs = list.Logs;
            PlayerPrefs.DeleteKey(saveKey);
            PlayerPrefs.Save();
        }
    }

    //save the unsent logs to local
    public static void SaveUnsentActivityLogs() {
        if (activityLogs.Count == 0)
            return;
        
        string saveKey = "USER_ACTIVITY_LOG";
        TLogsList list = new TLogsList();
        list.Logs = activityLogs;
        
        PlayerPrefs.SetString(saveKey, Convert.ToBase64String(ThriftUtils.ThriftData(list))); 
        PlayerPrefs.Save();
    }
    
    public static void LogParseProductPriceInfo(bool succeed, string info) {
        Hashtable ht = new Hashtable();
        ht["PARSE_PRODUCT_PRICE_INFO"] = succeed.ToString();
        if (info != null) {
            ht["PRODUCT_PRICE_LIST"] = info;
        }
        
        TLog log = GenServerLog(COMMON_LOG_TAG, ht);
        SendLogToServer(log, false);
    }

    //如果delayed为yes，那就当前不发送改log，避免出现尽在登录前或者后发送log的情况
    //这个主要是有些event在scene switch中出现了，但是其实是因为当前场景的退出引起的，
    //这样如果立刻发生，会导致在第二个场景的log里展示这个事件
    public static void SendLogToServer(TLog log, bool delayed)
    {       
        if (delayed)
        {
            if (log != null)
                delayedLogs.Add(log);
        }
        else 
        {
            if (log != null)
                activityLogs.Add(log);

            bool ret = HNMessageHandler.instance.SendPackedLogs(activityLogs);
            if (ret)
                activityLogs.Clear();
        }
    }
    
    // open_client:stage1, substage2
    public static void LogOpenClientStage(OPEN_CLIENT_STAGE stage, OPEN_CLIENT_SUB_STAGE substage)
    {
        string stage1 = Enum.ToObject(typeof(OPEN_CLIENT_STAGE), stage).ToString();
        string stage2 = Enum.ToObject(typeof(OPEN_CLIENT_SUB_STAGE), substage).ToString();
      
        Hashtable ht = new Hashtable();
        ht["stage1"] = stage1;
        ht["stage2"] = stage2;
        
        TLog log = GenServerLog(OPEN_CLIENT_LOG_TAG, ht);
        SendLogToServer(log, false);
    }
    
    public static void LogDebugPurposes(string stack, string message) {
        Hashtable ht = new Hashtable();
        ht["debugMessage"] = message;
        ht["stackTrace"] = stack;
        
        TLog log = GenServerLog(OPEN_CLIENT_LOG_TAG, ht);
        SendLogToServer(log, false);
    }
    
    public static void LogCloseClientStage(CLOSE_CLIENT_STAGE stage, CLOSE_CLIENT_SUB_STAGE substage)
    {
        string stage1 = Enum.ToObject(typeof(CLOSE_CLIENT_STAGE), stage).ToString();
        string stage2 = Enum.ToObject(typeof(CLOSE_CLIENT_SUB_STAGE), substage).ToString();
        
        Hashtable ht = new Hashtable();
        ht["stage1"] = stage1;
        ht["stage2"] = stage2;
        
        TLog log = GenServerLog(CLOSE_CLIENT_LOG_TAG, ht);
        SendLogToServer(log, false);   
    }
    
    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage)
    {
        LogTutorialStage(substage, TUTORIAL_ACTION.DISPLAY, TUTORIAL_CLICK_TYPE.NONE);
    }
    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        TUTORIAL_CLICK_TYPE clickType)
    {
        LogTutorialStage(substage, action, clickType, false);
    }
    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        TUTORIAL_CLICK_TYPE clickType, bool isFirst)
    {
        string clickTypeStr = clickType == TUTORIAL_CLICK_TYPE.NONE ? 
            string.Empty : Enum.ToObject(typeof(TUTORIAL_CLICK_TYPE), clickType).ToString().ToLower();
        
        LogTutorialStage(substage, action, clickTypeStr, isFirst);
    }

    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action, string clickTypeStr, bool isFirst)
    {
        int stepNo = TutorialUtils.CurrentFixedStep;
        if (stepNo == 0) stepNo = 1;

        if (substage == TUTORIAL_SUBSTAGE.COMIC && 
            action == TUTORIAL_ACTION.CLICK && clickTypeStr.EndsWith("_npc_killed"))
        {
            stepNo--;
        }
        string stage = Enum.ToObject(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS), stepNo).ToString();
        if (stepNo > 1)
        {
            stage = "T2" + stage;
        }
            
        LogTutorialStage(stage, substage, action, clickTypeStr, isFirst);
    }

    public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE substage)
    {
        LogTutorialStage(stage, substage, TUTORIAL_ACTION.DISPLAY);
    }
    public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action)
    {
        LogTutorialStage(stage, substage, action, TUTORIAL_CLICK_TYPE.NONE);
    }
    public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                TUTORIAL_CLICK_TYPE clickType)
    {
        LogTutorialStage(stage, substage, action, clickType, false);
    }
    
    public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        TUTORIAL_CLICK_TYPE clickType, bool isFirst)
    {
        string stageStr = Enum.ToObject(typeof(TUTORIAL_STAGE), stage).ToString();
        
        string clickTypeStr = clickType == TUTORIAL_CLICK_TYPE.NONE ? 
            string.Empty : Enum.ToObject(typeof(TUTORIAL_CLICK_TYPE), clickType).ToString().ToLower();
        
        LogTutorialStage(stageStr, substage, action, clickTypeStr, isFirst);
    }
    
    public static void LogTutorialStage(string stage, TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        string clickTypeStr, bool isFirst)                                     
    {
        Hashtable ht = new Hashtable();
        ht["stage1"] = stage;
        ht["stage2"] = Enum.ToObject(typeof(TUTORIAL_SUBSTAGE), substage).ToString();
        ht["action"] = Enum.ToObject(typeof(TUTORIAL_ACTION), action).ToString().ToLower();
        
        if (!string.IsNullOrEmpty(clickTypeStr))
        {
            ht["click_type"] = clickTypeStr;
        }
        
        if (substage == TUTORIAL_SUBSTAGE.DUEL_PLAY)
        {
            ht["is_first"] = isFirst ? "1" : "0";
        }

        TLog log = GenServerLog(UserContext.instance==null?LAUNCH_APP_LOG_TAG:TUTORIAL_LOG_TAG, ht);
        SendLogToServer(log, false);   
        
        HNDebug.Log ("--Tutorial--Log:-- " + stage+ " " + substage + " " + action+ " " + clickTypeStr);
    }
    
    public static void LogPurchaseStage(PURCHASE_STAGE stage, PURCHASE_ACTION action, string pid)
    {
        Hashtable ht = new Hashtable();
        ht["stage1"] = Enum.ToObject(typeof(PURCHASE_STAGE), stage).ToString().ToLower();
        ht["action"] = Enum.ToObject(typeof(PURCHASE_ACTION), action).ToString().ToLower();
        ht["product_id"] = pid;

        TLog log = GenServerLog(PURCHASE_TAG, ht);
    }
    
    //通用route
    public static void LogRouter(Dictionary<GamePlayState.SUBSCRIPTION_TYPE, string> gamePlayState)
    {
        if(!LogSettings.startToCommonLog)
            return;
        
        if (string.IsNullOrEmpty(gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION]))
            return;
        
        GamePlayState.ACTION action = (GamePlayState.ACTION)Enum.Parse( typeof(GamePlayState.ACTION), 
                      gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION].ToUpper());
            
        switch(action)
        {
        case GamePlayState.ACTION.CLICK:
            HandleClickEvent(gamePlayState);
            break;

        case GamePlayState.ACTION.ENTER_LEVEL_SCENE:
        case GamePlayState.ACTION.ENTER_NGUI_SCENE:
            HandleEnterEvent(gamePlayState);
            break;
        default:
            return;
        }
    }
    
    private static LOG_STRATEGY GetLogStrategy(string eventType, string listType, string name)
    {        
        if( LogSettings.ignoreLogReqs[eventType][listType].Contains(name) )
            return LOG_STRATEGY.IGNORE;
        
        if( LogSettings.immediateLogReqs[eventType][listType].Contains(name) )
            return LOG_STRATEGY.IMMEDIATE;

        return LOG_STRATEGY.REGULARLY;
    }
    
    private static void HandleClickEvent(Dictionary<GamePlayState.SUBSCRIPTION_TYPE, string> gamePlayState)
    {
        GamePlayState.ACTION action = (GamePlayState.ACTION)Enum.Parse( typeof(GamePlayState.ACTION), 
            gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION].ToUpper());

        string popupName = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.POPUP_NAME];
        string sceneName = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.CUR_SCENE_NAME];
        
        COMMON_LOGS_TYPE type;
        string name;
        string list;
        
        if (string.IsNullOrEmpty(popupName))
        {
            type = COMMON_LOGS_TYPE.CLICK_EVENT_IN_SCENE;
            name = sceneName;
            list = SCENES_LIST;
        }
        else 
        {
            type = COMMON_LOGS_TYPE.CLICK_EVENT_IN_POPUP;
            name = popupName;
            list = POPUPS_LIST;               
        }
            
        LOG_STRATEGY strategy = GetLogStrategy(CLICK_EVENT, list, name);
            
        if(strategy == LOG_STRATEGY.IGNORE)
            return;
        
        Hashtable ht = new Hashtable();
        ht["type"] = Enum.ToObject(typeof(COMMON_LOGS_TYPE), type).ToString();
        ht["scene"] = sceneName;
        if (type == COMMON_LOGS_TYPE.CLICK_EVENT_IN_POPUP)
        {
            ht["popup"] = popupName;
        }
        ht["clicked_button"] = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION_TRIGGER];
        
        TLog log = GenServerLog(COMMON_LOG_TAG, ht);
        SendLogToServer(log, strategy == LOG_STRATEGY.REGULARLY);  
    }
    
    private static void HandleEnterEvent(Dictionary<GamePlayState.SUBSCRIPTION_TYPE, string> gamePlayState)
    {
        string sceneName = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.CUR_SCENE_NAME];
        
        if (string.IsNullOrEmpty(sceneName))
        {
            HNDebug.Log("Can not get the current scene name!");
            return;
        }
                
        GamePlayState.ACTION action = (GamePlayState.ACTION)Enum.Parse( typeof(GamePlayState.ACTION), 
                                          gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION].ToUpper());
        
        LOG_STRATEGY strategy = GetLogStrategy(ENTER_EVENT, SCENES_LIST, sceneName);
        
        if(strategy == LOG_STRATEGY.IGNORE)
            return;
           
        Hashtable ht = new Hashtable();
        ht["type"] = Enum.ToObject(typeof(COMMON_LOGS_TYPE), COMMON_LOGS_TYPE.ENTER_SCENE).ToString();
        ht["scene"] = sceneName;
        
        TLog log = GenServerLog(COMMON_LOG_TAG, ht);
        SendLogToServer(log, strategy == LOG_STRATEGY.REGULARLY);   
    }

    private static TLog GenServerLog(string system, Hashtable payload)
    {
        payload["client_log_time"] = Misc.ClientTimeNow();
        payload["device_type"] = SystemInfo.deviceModel;
        payload["os_ver"] = HNToolsController.OsVersion;
        payload["device_id"] = HNToolsController.DeviceId;
        payload["open_udid"] = HNToolsController.OpenUdid;
        payload["apple_ads_id"] = HNToolsController.AppleAdsId;
        payload["first_run"] = AppController.isFirstRun;
        payload["conn_type"] = Misc.GetConnectionTypeString();
        payload["version"] = Settings.AppVersion;
        payload["latency"] = 0;
        // latest latency
        if (SocketsManager.instance != null && SocketsManager.instance.curSocket != null)
        {
            payload["latency"] = SocketsManager.instance.curSocket.avgLatency;
        }
        payload["launched_key"] = HNLaunchedKey.LaunchedKey;
        
        OS_TYPE os_type = Application.platform == RuntimePlatform.Android ? OS_TYPE.ANDROID : OS_TYPE.IOS;
        payload["os_type"] = Enum.ToObject(typeof(OS_TYPE), os_type).ToString();
        
        TLog res = new TLog(){System = system, Json_payload = MiniJSON.JsonEncodeToBinary(payload)};
        return res;
    }
    
    public static void HandleLogsConfMsg(GetLogsSystemConfigureMessage msg)
    {
        if (msg == null)
            return;
        
        ResetLogsConf((float)msg.Period,MiniJSON.JsonDecodeFromBinary(msg.Configure) as Hashtable);
    }
    
    public static void ResetLogsConf(float period, Hashtable conf)
    {
        LogSettings.UpdateSettings(conf);
        AppController.instance.ScheduleSendLogsMessage(period);
    }
}
