/*
 * Builds analytics records for client start and close, tutorial steps, purchases, notification
 * clicks and generic scene or popup interactions, and queues them for upload. Each Log method
 * fills a Hashtable. GenServerLog then stamps device and session fields onto it and wraps it as a
 * TLog under a tag. SendLogToServer either parks the record in delayedLogs or appends it to
 * activityLogs and tries to send the whole batch. The static activityLogs list is shared state: a
 * batch that fails to send stays there, SaveUnsentActivityLogs can persist it and
 * LoadUnsentActivityLogs restores it. Generic interaction logging through LogRouter depends on
 * LogSettings, which HandleLogsConfMsg refreshes from a server message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Every field and method here is static, so the queues are global to the process rather than per
/// instance.
/// </summary>
public class LogSystem
{    
    /// <summary>
    /// GetLogStrategy picks one per generic event. IMMEDIATE records join activityLogs and trigger
    /// a send, REGULARLY records are appended to delayedLogs, and IGNORE events are dropped before
    /// any record is built.
    /// </summary>
    public enum LOG_STRATEGY
    {
        IMMEDIATE,
        REGULARLY,
        IGNORE
    }
    
    /// <summary>
    /// The member name, not its number, is written as the "type" value of generic interaction
    /// records.
    /// </summary>
    private enum COMMON_LOGS_TYPE
    {
        ENTER_SCENE,
        CLICK_EVENT_IN_SCENE,
        CLICK_EVENT_IN_POPUP
    }
    
    // open_client log
    public const string OPEN_CLIENT_LOG_TAG = "OPEN_CLIENT";
    
    /// <summary>
    /// The names of this enum and its sub-stage enum become "stage1" and "stage2" in open-client
    /// records, so renaming a member changes the logged text.
    /// </summary>
    public enum OPEN_CLIENT_STAGE
    {
        OPEN_CLIENT,
        REQUIRE_SERVER_WIZARD,
        DVA_LOAD
    }
    
    public enum OPEN_CLIENT_SUB_STAGE
    {
        START,
        SSO_PAGE,
        SSON_PAGE_PASS,
        ADS_INIT,
        NONE,
        DVA_LOAD_BEGIN,
        DVA_LOAD_END
    }
    
    // close_client log
    public const string CLOSE_CLIENT_LOG_TAG = "CLOSE_CLIENT";
    
    /// <summary>
    /// Written as "stage1", with the sub-stage name as "stage2", under the CLOSE_CLIENT tag.
    /// </summary>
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
    
    /// <summary>
    /// Numbering starts at 1, so SSO is 1 and EMAIL is 2. Only the member name goes into "stage2".
    /// COMIC and DUEL_PLAY get special handling in the LogTutorialStage overloads.
    /// </summary>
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
        STEAL,

        // sign-in and sign-up
        LEAVE, SERVER_AUTH_ANON, SERVER_AUTH, SERVER_REGISTER,
        WELCOME_SIGN_UP, WELCOME_SIGN_UP_DONE, FORGET_PASSWORD, WELCOME_FB_REGISTER,
        _45_SEE_2_CHARACTERS, _46_TYPE_NICK,
        // practice and tutorial duels
        AIMING, SHOTGUN_SHOOTING_STEP, RELOAD_ONE_BULLET_STEP, AIMING_FIRST_TAP, AIMING_COMIC,
        PracticingDueling, PracticeMoreOrFinish, Aim,
        TYPICAL_SHOT, RUN_COVERED, RUNNING_SHOT, KILLING_MODANS,
        MODAN_RESPAWNED_3, MODAN_RESPAWNED_2, MODAN_RESPAWNED_1, LISTEN_DRUNKARD, MODAN_RELOAD,
        COMIC_KILL, B_1, DUEL_SCENE, HOLSTER_SCENE_TO_DUEL,
        // duel result
        ADD_SHITLIST_SHOW, STEAL_MONEY_SHOW, FINISH_OPEN_URL, TELEGRAPH_SHOW, TELEGRAPH_FINISH, STEAL_MONEY_FINISH,
        HUNT2_DUEL1_WIN_RESULT_SHOW, HUNT3_DUEL2_RESULT_SHOW, DUEL_HOLSTER_FINISH_DID_APPEAR, FINISH_SHOW,
        DUEL_RESULT_FINISH_SHOW, POPUP_STEAL_MONEY_GOLD_01,
        // saloon, missions, wildcat
        SALOON_MISSION, WILDCAT_PREPARING, ACT1, FAME_BAR_HIGHLIGHTED, FRIEND_BAR_HIGHLIGHTED, DMD_BAR_HIGHLIGHTED,
        DEVELOP_REVIEW_01_AUTOMATIC, DURING_FIGHT_5___MISSION_BASIC_FUNCTION, S5_FIRST_AUTO_COMPLETE, Substage56,
        CHALLENGE_2_NPC_WELCOME, CHALLENGE_1_NPC_WELCOME, CHALLENGE_1_NPC_INTRODUCE, TUTORIAL_BLOCK_OPPONENT,
        // store, purchase, exhausted, level up
        PRESS_BUY_BUTTON, ENTER_STORE, PRESS_EXIT_BUTTON, PRESS_EXIT_BUTTON_AGAIN, BEFORE_BUY_BUTTON,
        PRESS_CLOSE_BUTTON, PRESS_KNIFE_STORE, STORE_OPENED, _26_4th_time_outofwampumscene,
        POPUP_RESURRECT_NO_DE_02, POPUP_GOT_JUICED_DE_IMAGE_02, POPUP, _32_wa_shows_up_then_androidback_btn
    }
    
    /// <summary>
    /// The name is used as "stage1" only by the overloads that take a stage. The other overloads
    /// derive stage1 from the tutorial's fixed step instead.
    /// </summary>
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
        BOSS,

        // sign-in and sign-up
        LOADING, START_GAME_POPUP, _12_CONFIRM_GENDER,
        // practice and tutorial duels
        FINISH_TUTORIAL, SherrifIntroducesRules, DUEL, DUEL_2, BANDIT_HUNTING, ENGAGE, S_015, S_013,
        HOLSTER_SCENE, HOLSTER_SCENE2, MISSION_WILDCAT_INTEM_CHOOSE_ITEM_3, WILDCAT_INTEM_CHOOSE_ITEM_3,
        // duel result
        TUTORIAL_ADD_SHITLIST, TUTORIAL_STEAL_MONEY, TUTORIAL_FINISH, TUTORIAL_TELEGRAPH, HUNT2_JONES, HUNT3_BILLY,
        DUEL_HOLSTER_FINISH, MISSION_WIN_DUEL3, BATTLE_YOU_WIN,
        // saloon, missions, wildcat
        SECONDARY_ON, TUTORIAL_CALLOUT_START, FTUE_CALLOUTS, PRACTICE_ON, EXPLORATION, TUTORIALSTAGE_07_DEVELOP_REVIEW,
        BOSS_MISSION_TUTORIAL, Stage15, STAGE1_NOCHAR3_LOGIN, STAGE2_FIRST_LOGIN, STAGE3_FEATURE_EXPLAIN,
        CHALLENGER_2, CHALLENGER_1, TUTORIAL,
        // store, purchase, exhausted, level up
        STORE_TUTORIAL, START_STORE_SCENE, TUT16_STORE, _1_BASIC, DIED, RESURRECT,
        ELEVEN_TO_LVL_6, ELEVEN_LEVELUP_SCENE, DUEL_LEVELUP_SCENE,
        _13_ch6_xp_screen_to_saloon_screen, _14_ch7_xp_screen_to_city_screen_and_cancel_by_android_back_button,
        _15_ch8_xp_screen_to_grave
    }
    
    
    /// <summary>
    /// Logged lowercased as "action", so the aliases Click and Show at the end produce the same
    /// text as CLICK and SHOW.
    /// </summary>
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

        // sign-in and sign-up
        UPDATE_TUTORIAL, LEAVE_FROM_ACCOUNT, CLICK_SERVER_AUTH_ANON, SERVER_AUTH_REQUEST,
        GET_RESPONSE_SUCCESS, GET_RESPONSE_FAIL, UPDATE_TUTORIAL_SUCCESS,
        REGISTE_LOGIN_SUCCESSFUL, SHOW, LOGIN_DIRECT, TOUCH, CONTINUE, NICK_ALREADY_EXISTS,
        // practice and tutorial duels
        TAP_DETECTED, RELOAD_STEP_PASSED, FIRST_TAP_DETECTED, FINISH_COMIC, START_BEGIN, Aim,
        SHOOT_11, RESUME, ONE_BULLET, BEGIN, STAGE_BEGIN, TIME_OUT, DYNAMITE_CLICK_1_3,
        // duel result
        TUTORIAL_CLICK, TUTORIAL_BUTTON_CLICK, FINISH_TUTORIAL, NEXT,
        // saloon, missions, wildcat
        SHOW_COMIC, TUTORIAL_START, Action31, POPUP,
        // store, purchase, exhausted, level up
        PRESSED, BUTTON_CLICK, BUTTON, _2_ui_impression,

        Click = CLICK,
        Show = SHOW,
    }
    
    /// <summary>
    /// NONE (1) means no click, and the record then has no "click_type" key. Other names are logged
    /// lowercased, for example LOGIN_EMAIL as "login_email".
    /// </summary>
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
        FIGHT_BOSS,

        // sign-in and sign-up
        CLICK_OTHER, COMPLETE, RESET_PASSWORD, EMAIL_GAME, NOT_NOW,
        BTN_SEND, NICK_NAME_BY_INSTRUCTION, CHARACTER_FEMALE, CHARACTER_MALE,
        // practice and tutorial duels
        FinishPractice, COMIC, BACK_TO_LEVEL, ITEM_ICON, WILDCAT_TUTORIAL_JUMP, ITEM,
        // duel result
        YES_BTN, FINISH_STEAL_MONEY, GOT_IT_BTN, ONWARD, COLLECT_REWARD, FINISH_RECEIVE_REWARD, FINISH_LOSE_COLLECT_REWARD,
        // saloon, missions, wildcat
        WILDCAT, WILDCAT_ARROW, SALOON_MISSION_LIST, FUTURE_SALOON_MISSION, CALLOUT, GOT_IT, FINE, NORMAL,
        TAP_ON_ANY_EMPTY_MISSION, NEXT_ORANGE_BTN, MISSION_COLLECT_BTN_NO_TAG, BUTTON_CLICK, NEGATIVE, POSITIVE,
        // store, purchase, exhausted, level up
        BUY_BUTTON, WAMPUM_ICON, EXIT_BUTTON, DYNAMITE_SHOWN, CLOSE_BUTTON, CLOCK, TAP,
        _18_purchase_wampums, _4_cancel, _NULL, DE_JUST_WAIT, DE_BUY_CHICKEN, SUBMIT, _41_continue_after_level_up,

        /// <summary>
        /// These aliases share values with PRACTICE_MORE and FORGET_PASSWORD. Enum.ToString returns
        /// one name for a shared value, so the logged text does not depend on which name the caller
        /// wrote.
        /// </summary>
        PracticeMore = PRACTICE_MORE,
        FORGOT_PASSWORD = FORGET_PASSWORD
    }
    
    // pay log
    public enum PURCHASE_STAGE
    {
        /// <summary>
        /// Numbering starts at 1. LogPurchaseStage logs the name lowercased as "stage1", for
        /// example "buy_product".
        /// </summary>
        DISPLAY=1,
        BUY_PRODUCT,
        CONSUME_PRODUCTS,
        BACK,    
        PURCHASE,
        _1_BROWSE_WAMPUMS_PAGE,
        _4_PURCHASE_CONFIRMED,
    }
    /// <summary>
    /// START is 0 and is the default action in LogPurchaseStage. Names are logged lowercased as
    /// "action".
    /// </summary>
    public enum PURCHASE_ACTION
    {
        START,
        SUCCESS,
        FAIL,
        CANCEL,
        CLICK,
        IMPRESSION,
        _1_get_sku_ok,
        _2_get_sku_failed,
        _4_user_canceled,
    }
    public const string PURCHASE_TAG = "PURCHASE";

    /// <summary>
    /// Pending records for the next send. SendLogToServer clears this list only after
    /// SendPackedLogs reports success, so failed records pile up and are resent together.
    /// </summary>
    public static List<TLog> activityLogs = new List<TLog>();
    /// <summary>
    /// Receives records sent with delayed set to true, which includes every REGULARLY generic
    /// event. SendLogToServer only appends here and does not send this list itself.
    /// </summary>
    public static List<TLog> delayedLogs = new List<TLog>();
    
    /// <summary>
    /// First-level keys into the LogSettings ignore and immediate tables.
    /// </summary>
    public static string ENTER_EVENT = "enter_event";
    public static string CLICK_EVENT = "click_event";
    
    /// <summary>
    /// Second-level keys in those tables: scene names are matched under "scenes" and popup names
    /// under "popups".
    /// </summary>
    public static string SCENES_LIST = "scenes";
    public static string POPUPS_LIST = "popups";
    
    public static string COMMON_LOG_TAG = "COMMON";
    
    /// <summary>
    /// Records the notification type's name under the COMMON tag and sends it at once.
    /// </summary>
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
        // This is the key SaveUnsentActivityLogs writes. The stored value is Base64 text of a
        // Thrift-serialized TLogsList.
        string saveKey = "USER_ACTIVITY_LOG";
        if (PlayerPrefs.HasKey(saveKey)) {
            TLogsList list = (TLogsList)ThriftUtils.ObjectFromThriftData(typeof(TLogsList),
                                                                     Convert.FromBase64String(PlayerPrefs.GetString(saveKey)));
            // Replaces rather than merges, so any records already in activityLogs are dropped.
            activityLogs = list.Logs;
            // Removing the key right after loading keeps the same records from being restored, and
            // so resent, a second time.
            PlayerPrefs.DeleteKey(saveKey);
            PlayerPrefs.Save();
        }
    }

    //save the unsent logs to local
    public static void SaveUnsentActivityLogs() {
        // With nothing queued, nothing is written, and any earlier entry under the key is left in
        // place.
        if (activityLogs.Count == 0)
            return;
        
        string saveKey = "USER_ACTIVITY_LOG";
        TLogsList list = new TLogsList();
        list.Logs = activityLogs;
        
        // The Thrift bytes are Base64-encoded because PlayerPrefs stores strings.
        // LoadUnsentActivityLogs reverses both steps.
        PlayerPrefs.SetString(saveKey, Convert.ToBase64String(ThriftUtils.ThriftData(list))); 
        PlayerPrefs.Save();
    }
    
    public static void LogParseProductPriceInfo(bool succeed, string info) {
        Hashtable ht = new Hashtable();
        // bool.ToString stores "True" or "False". The price list key is omitted when info is null.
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
        // A delayed record is only stored and triggers no network call.
        if (delayed)
        {
            if (log != null)
                delayedLogs.Add(log);
        }
        else 
        {
            // A null log is skipped, but the batch below is still sent, so SendLogToServer(null,
            // false) flushes whatever activityLogs holds.
            if (log != null)
                activityLogs.Add(log);

            // The whole list goes out each time, including earlier failures. If the call returns
            // false, the records stay for the next attempt or for SaveUnsentActivityLogs.
            bool ret = HNMessageHandler.instance.SendPackedLogs(activityLogs);
            if (ret)
                activityLogs.Clear();
        }
    }
    
    // open_client:stage1, substage2
    public static void LogOpenClientStage(OPEN_CLIENT_STAGE stage, OPEN_CLIENT_SUB_STAGE substage)
    {
        // Enum.ToObject on a value that already has this enum type just yields the member name,
        // for example "DVA_LOAD".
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
        
        // Debug text and the stack trace are filed under the OPEN_CLIENT tag and sent immediately.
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
        // Shortest form: a DISPLAY action with no click type, with the stage taken from the fixed
        // tutorial step.
        LogTutorialStage(substage, TUTORIAL_ACTION.DISPLAY, TUTORIAL_CLICK_TYPE.NONE);
    }
    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        TUTORIAL_CLICK_TYPE clickType = TUTORIAL_CLICK_TYPE.NONE)
    {
        LogTutorialStage(substage, action, clickType, false);
    }
    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        TUTORIAL_CLICK_TYPE clickType, bool isFirst)
    {
        // NONE maps to an empty string, so the final overload writes no click_type key.
        string clickTypeStr = clickType == TUTORIAL_CLICK_TYPE.NONE ? 
            string.Empty : Enum.ToObject(typeof(TUTORIAL_CLICK_TYPE), clickType).ToString().ToLower();
        
        LogTutorialStage(substage, action, clickTypeStr, isFirst);
    }

    public static void LogTutorialStage(TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action, string clickTypeStr, bool isFirst)
    {
        // A step of 0 is treated as step 1, so logging before any step is fixed still names step
        // 1.
        int stepNo = TutorialUtils.CurrentFixedStep;
        if (stepNo == 0) stepNo = 1;

        // A comic click whose text ends in "_npc_killed" is credited to the previous step. For
        // example, step 4 logs step 3's name with the T2 prefix, while step 2 drops to 1 and loses
        // the prefix.
        if (substage == TUTORIAL_SUBSTAGE.COMIC && 
            action == TUTORIAL_ACTION.CLICK && clickTypeStr.EndsWith("_npc_killed"))
        {
            stepNo--;
        }
        // The step number becomes its TUTORIAL_FIXED_STEPS name. A number with no matching member
        // yields its digits as text.
        string stage = Enum.ToObject(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS), stepNo).ToString();
        // Every step after the first is prefixed with "T2". If step 3 is named X it is logged as
        // "T2X", and step 1 is logged bare.
        if (stepNo > 1)
        {
            stage = "T2" + stage;
        }
            
        LogTutorialStage(stage, substage, action, clickTypeStr, isFirst);
    }

    public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE substage)
    {
        // Overloads with an explicit TUTORIAL_STAGE use its name as stage1 instead of the
        // fixed-step name.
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
        
        // The stage name keeps its original case here, while action and click type are lowercased.
        LogTutorialStage(stageStr, substage, action, clickTypeStr, isFirst);
    }
    
    public static void LogTutorialStage(string stage, TUTORIAL_SUBSTAGE substage, TUTORIAL_ACTION action,
                                        string clickTypeStr, bool isFirst)                                     
    {
        // Every tutorial overload ends here, with stage1 already resolved to a string.
        Hashtable ht = new Hashtable();
        ht["stage1"] = stage;
        ht["stage2"] = Enum.ToObject(typeof(TUTORIAL_SUBSTAGE), substage).ToString();
        ht["action"] = Enum.ToObject(typeof(TUTORIAL_ACTION), action).ToString().ToLower();
        
        // Empty click text stands for NONE, so the key is left out entirely rather than written
        // empty.
        if (!string.IsNullOrEmpty(clickTypeStr))
        {
            ht["click_type"] = clickTypeStr;
        }
        
        // is_first is written only for DUEL_PLAY, as "1" or "0". Other substages ignore isFirst.
        if (substage == TUTORIAL_SUBSTAGE.DUEL_PLAY)
        {
            ht["is_first"] = isFirst ? "1" : "0";
        }

        // Without a UserContext instance the record is tagged LAUNCH_APP instead of TUTORIAL, so
        // early tutorial steps land in the launch stream.
        TLog log = GenServerLog(UserContext.instance==null?LAUNCH_APP_LOG_TAG:TUTORIAL_LOG_TAG, ht);
        SendLogToServer(log, false);   
        
        // The local debug line uses raw enum names, not the lowercased action.
        HNDebug.Log ("--Tutorial--Log:-- " + stage+ " " + substage + " " + action+ " " + clickTypeStr);
    }
    
    public static void LogPurchaseStage(PURCHASE_STAGE stage, PURCHASE_ACTION action = PURCHASE_ACTION.START, string pid = null)
    {
        Hashtable ht = new Hashtable();
        ht["stage1"] = Enum.ToObject(typeof(PURCHASE_STAGE), stage).ToString().ToLower();
        ht["action"] = Enum.ToObject(typeof(PURCHASE_ACTION), action).ToString().ToLower();
        // The key is set even when pid is null, so every purchase record carries product_id.
        ht["product_id"] = pid;

        TLog log = GenServerLog(PURCHASE_TAG, ht);
        SendLogToServer(log, false);
    }
    
    //通用route
    public static void LogRouter(Dictionary<GamePlayState.SUBSCRIPTION_TYPE, string> gamePlayState)
    {
        // Generic interaction logging stays off until LogSettings enables it.
        if(!LogSettings.startToCommonLog)
            return;
        
        // The dictionary must contain ACTION. An empty value ends the call quietly.
        if (string.IsNullOrEmpty(gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION]))
            return;
        
        // The value is upper-cased before parsing, so "click" maps to CLICK. A name missing from
        // GamePlayState.ACTION makes Enum.Parse throw.
        GamePlayState.ACTION action = (GamePlayState.ACTION)Enum.Parse( typeof(GamePlayState.ACTION), 
                      gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION].ToUpper());
            
        // Only clicks and the two scene-entry actions are logged. Every other action returns
        // without a record.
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
        // The ignore table is checked first, so a name listed in both tables is ignored. Names in
        // neither table fall through to REGULARLY and are delayed.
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

        // POPUP_NAME, CUR_SCENE_NAME and ACTION_TRIGGER are read with the indexer, so all three
        // keys must be present.
        string popupName = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.POPUP_NAME];
        string sceneName = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.CUR_SCENE_NAME];
        
        COMMON_LOGS_TYPE type;
        string name;
        string list;
        
        // With no popup, the click is attributed to the scene and checked against the scenes list.
        // Otherwise the popup decides: a click in popup P over scene S is looked up as
        // (click_event, popups, P) and logged with both names.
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
        // clicked_button is always written from ACTION_TRIGGER, even when it is empty.
        ht["clicked_button"] = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION_TRIGGER];
        
        TLog log = GenServerLog(COMMON_LOG_TAG, ht);
        // REGULARLY maps to delayed set to true, so only IMMEDIATE names cause an upload now.
        SendLogToServer(log, strategy == LOG_STRATEGY.REGULARLY);  
    }
    
    private static void HandleEnterEvent(Dictionary<GamePlayState.SUBSCRIPTION_TYPE, string> gamePlayState)
    {
        string sceneName = gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.CUR_SCENE_NAME];
        
        // Without a scene name there is nothing to match against the settings, so the event is
        // dropped with a debug message.
        if (string.IsNullOrEmpty(sceneName))
        {
            HNDebug.Log("Can not get the current scene name!");
            return;
        }
                
        GamePlayState.ACTION action = (GamePlayState.ACTION)Enum.Parse( typeof(GamePlayState.ACTION), 
                                          gamePlayState[GamePlayState.SUBSCRIPTION_TYPE.ACTION].ToUpper());
        
        // Entry events are matched only against the scenes list.
        LOG_STRATEGY strategy = GetLogStrategy(ENTER_EVENT, SCENES_LIST, sceneName);
        
        if(strategy == LOG_STRATEGY.IGNORE)
            return;
           
        Hashtable ht = new Hashtable();
        ht["type"] = Enum.ToObject(typeof(COMMON_LOGS_TYPE), COMMON_LOGS_TYPE.ENTER_SCENE).ToString();
        ht["scene"] = sceneName;
        
        TLog log = GenServerLog(COMMON_LOG_TAG, ht);
        SendLogToServer(log, strategy == LOG_STRATEGY.REGULARLY);   
    }

    /// <summary>
    /// Adds the shared device and session fields into the caller's own Hashtable, overwriting any
    /// keys with the same names. It then JSON-encodes the table to bytes as the TLog payload under
    /// the given tag.
    /// </summary>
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
        // Latency defaults to 0 and is replaced by the current socket's average only when a socket
        // exists.
        payload["latency"] = 0;
        // latest latency
        if (SocketsManager.instance != null && SocketsManager.instance.curSocket != null)
        {
            payload["latency"] = SocketsManager.instance.curSocket.avgLatency;
        }
        payload["launched_key"] = HNLaunchedKey.LaunchedKey;
        
        // Any platform other than Android, including the editor, is reported as IOS.
        OS_TYPE os_type = Application.platform == RuntimePlatform.Android ? OS_TYPE.ANDROID : OS_TYPE.IOS;
        payload["os_type"] = Enum.ToObject(typeof(OS_TYPE), os_type).ToString();
        
        TLog res = new TLog(){System = system, Json_payload = MiniJSON.JsonEncodeToBinary(payload)};
        return res;
    }
    
    public static void HandleLogsConfMsg(GetLogsSystemConfigureMessage msg)
    {
        // A null message leaves settings and the send schedule unchanged.
        if (msg == null)
            return;
        
        // The binary Configure field is JSON-decoded. It reaches ResetLogsConf as null if the
        // decoded value is not a Hashtable.
        ResetLogsConf((float)msg.Period,MiniJSON.JsonDecodeFromBinary(msg.Configure) as Hashtable);
    }
    
    public static void ResetLogsConf(float period, Hashtable conf)
    {
        // Settings are replaced before the upload schedule is reset with the new period.
        LogSettings.UpdateSettings(conf);
        AppController.instance.ScheduleSendLogsMessage(period);
    }
}
