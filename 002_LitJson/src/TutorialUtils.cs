/*
 * Holds the client's tutorial state and the rules built on it. The fixed-step position lives in
 * two static ints, currentFixedStep and fixedStepsFinished. The static constructor loads them from
 * PlayerPrefs unless progress is synced with the server. They advance through the CurrentFixedStep
 * setter, normally via GoToNextFixedStep, and a family of Is... properties reads them by comparing
 * the step number against TUTORIAL_FIXED_STEPS values, so the enum's numeric order carries
 * meaning. Tables keyed by LOCKED_BUTTONS give each gated feature its unlock level, prompt format,
 * name and description, and the locked-feature alerts are built from them. The Wildcat section
 * fabricates opponent, duel-start and duel-result messages for the scripted duels, choosing their
 * data by the current step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class TutorialUtils {
  public static int LEVEL_NO_TUTORIAL = 4;

  public enum LOCKED_BUTTONS {
    STORE,
    ENERGY,
    WILDCAT,
    SHITLIST,
    BLOCK_OPP,
    STEAL_GOLD,
    SEND_GIFT,
    VIEW_OPP_RANK,
    VIEW_OPP_SHITLIST,
    VIEW_LADDER,
    GENERAL_STORE,
    GUN_SHOP,
    INDIAN_TRADING,
    GANGS,
    EXPRESSION_SHOP,
    // icons the level-up and city-reward screens localize
    Race,
    StoreControl,
    BUTTON_BACK,
    BUTTON_YEEHAW,

    /// <summary>
    /// Each alias takes the value of the name it equals, so as a Hashtable key or in a comparison
    /// STORE_BUTTON is the same as STORE; Enum.GetNames still lists every alias as a separate name.
    /// </summary>
    STORE_BUTTON = STORE,
    ENERGY_BUTTON = ENERGY,
    FEATURES = SHITLIST,
    LOCKED_BUTTON_MISSION_BOARD_SHITLIST = SHITLIST,
    BLOCK_OPPONENT = BLOCK_OPP,
    MONEY = STEAL_GOLD,
    VIEW_OPPONENT_RANK = VIEW_OPP_RANK,
    GUN = GUN_SHOP,
    INDIAN = INDIAN_TRADING,
    INDIAN_TRADING_POST = INDIAN_TRADING,
    EXPRESSION = EXPRESSION_SHOP,
    EXPRESSITOIN_SCHOOL = EXPRESSION_SHOP,
  };

  /// <summary>
  /// Steps are numbered consecutively from INTRO = 1 to END = 30; the Is... properties and duel
  /// mocks test ranges with &lt; and &gt;, so inserting or reordering a step shifts every such
  /// range.
  /// </summary>
  public enum TUTORIAL_FIXED_STEPS {
    INTRO = 1,
    PRACTICE,
    AIM_1,
    AIM_2,
    AIM_3,
    EMPTY_CLIP,
    RELOAD_1_FIRST,
    RELOAD_1_SECOND,
    RELOAD_1_THIRD,
    RELOAD_1_MORE,
    RELOAD_2,
    SIGN_UP,
    MISSION_1,
    MISSION_2,
    WILDCAT,
    STORE_MAIN,
    STORE_WAREHOUSE,
    STORE_DYNAMITE,
    STORE_BUY,
    AFTERSTORE_CLOSE,
    AFTERSTORE_BACKFROMCATEGORY,
    AFTERSTORE_BACKTOSALOON,
    MISSION_3_WILDCAT,
    MESSAGE_1,
    MESSAGE_2,
    GUY_AT_TOP1,
    GUY_AT_TOP2,
    FIRST_WIN,
    FIRST_LOSE,
    END,

    // A new player starts at the first step; at PICK_MALE_URL the character is created.
    INIT = INTRO,
    PICK_MALE_URL = SIGN_UP,
    // The debug panel's first step of a level 2 player (level 1 players stay before it).
    EAT = SIGN_UP,
    // The two tutorial duels that end in DuelResult.
    DUEL1_WIN_RESULT = WILDCAT,
    DUEL2_RESULT = MISSION_3_WILDCAT,
    // The step before END: going to the next one finishes the tutorial.
    LAST = FIRST_LOSE,
    // Players who need no tutorial (level >= LEVEL_NO_TUTORIAL) are past all steps.
    EXPERT_SET_COMPLETE = END,
    HNU_TUTORIAL_COMPLETED = END,
    DUMMY_TUTORIAL_FIRST_STEP = END
  }

  // The store tutorial's steps as StoreScene names them; STORE_0 is the store without tutorial.
  public enum FixedStep {
    /// <summary>
    /// Each value is the TUTORIAL_FIXED_STEPS number of the same step, so CurrentFixedStep cast to
    /// FixedStep compares directly against these.
    /// </summary>
    STORE_TUTORIAL_CLICK_KNIFE_STORE = TUTORIAL_FIXED_STEPS.STORE_WAREHOUSE,
    STORE_TUTORIAL_CLICK_PRICE_DYNAMITE = TUTORIAL_FIXED_STEPS.STORE_DYNAMITE,
    STORE_TUTORIAL_CLICK_BUY_DYNAMITE = TUTORIAL_FIXED_STEPS.STORE_BUY,
    STORE_TUTORIAL_CLICK_EXIT_SMALL_POPUP = TUTORIAL_FIXED_STEPS.AFTERSTORE_CLOSE,
    STORE_TUTORIAL_CLICK_BACK_BUTTON = TUTORIAL_FIXED_STEPS.AFTERSTORE_BACKFROMCATEGORY,
    STORE_TUTORIAL_CLICK_BACK_BUTTON_AGAIN = TUTORIAL_FIXED_STEPS.AFTERSTORE_BACKTOSALOON,
    STORE_0 = TUTORIAL_FIXED_STEPS.END
  }
  
  /// <summary>
  /// PlayerPrefs keys used by LoadPrefs, SavePrefs and ResetPrefs.
  /// </summary>
  public const string TUT_FIXED_STEPS_FINISHED = "TUTORIAL_FIXED_STEPS_FINISHED";
  public const string TUT_CURRENT_FIXED_STEP = "TUTORIAL_CURRENT_STEP";

  /// <summary>
  /// Key under which the JSON-encoded triggeredEvents table is stored; the TUT_EVENT names below
  /// are the keys inside that table.
  /// </summary>
  public const string TUT_TRIGGERED_EVENTS = "TUTORIAL_TRIGGERED_EVENTS";
  public const string TUT_EVENT_OUT_OF_ENERGY = "OUT_OF_ENERGY";
  public const string TUT_EVENT_OUT_OF_WAMPUM = "OUT_OF_WAMPUM";
  public const string TUT_EVENT_WIN = "WIN";
  public const string TUT_EVENT_LOSE = "LOSE";
  public const string TUT_EVENT_BLOCK = "BLOCK";
  public const string TUT_EVENT_REVIEW = "REVIEW";
  public const string TUT_EVENT_LEVEL_UP_TO_4 = "LEVEL_UP_TO_4";

  public const float TUT_WILDCAT_OPPONENT_MV = 100;
  public const int TUT_WILDCAT_OPPONENT_BOUNTY = 2000;

  public const int MIN_NPC_ID = 1000000000;

  public const int POPUP_SAVE_CHARACTER_WINS = 1;

  /// <summary>
  /// Flag: 0 while the fixed steps run, 1 once the CurrentFixedStep setter reaches END; any value
  /// above 0 counts as finished.
  /// </summary>
  public static int fixedStepsFinished = 0;
  /// <summary>
  /// Raw step number, where 0 means no step yet; the CurrentFixedStep getter turns that 0 into
  /// INTRO for locally stored progress. TutorialHeadMessage and the persistence methods read this
  /// field directly, bypassing that getter.
  /// </summary>
  public static int currentFixedStep = 0;

  /// <summary>
  /// Map from TUT_EVENT name to a value that starts at 0; it is non-null once the static
  /// constructor has run.
  /// </summary>
  public static Hashtable triggeredEvents = null;

  /// <summary>
  /// Store items whose asset bundles PopulateTutorialAssets adds.
  /// </summary>
  public static readonly string[] TUT_STORE_ITEM_SLUGS = {
    "male_top_turndown01_linenblue",
    "male_top_turndown01_linenpurple",
    "male_top_turndown01_linenwhite",
    "female_dress_turndown01_cottonblue",
    "female_dress_turndown01_cottonred",
    "female_dress_turndown01_cottonyellow"
  };

  /// <summary>
  /// Minimum player level per feature, read by ButtonCanBeUnlocked; 0 means open from the start,
  /// and 9999 keeps EXPRESSION_SHOP out of reach. Being a key here also makes IsLocked true.
  /// </summary>
  public static Hashtable NEW_FUNC_UNLOCKED_LEVELS = new Hashtable() {
    { LOCKED_BUTTONS.STORE,       2 },
    { LOCKED_BUTTONS.WILDCAT,     0 },
    { LOCKED_BUTTONS.SHITLIST,    0 },
    { LOCKED_BUTTONS.STEAL_GOLD,  2 },
    { LOCKED_BUTTONS.SEND_GIFT,   2 },
    { LOCKED_BUTTONS.VIEW_OPP_SHITLIST, 2 },
    { LOCKED_BUTTONS.GUN_SHOP,    0 },
    { LOCKED_BUTTONS.GENERAL_STORE, 0 },
    { LOCKED_BUTTONS.BLOCK_OPP, 0 },
    { LOCKED_BUTTONS.VIEW_LADDER, 0 },
    { LOCKED_BUTTONS.VIEW_OPP_RANK, 2 },
    { LOCKED_BUTTONS.INDIAN_TRADING, 0 },
    { LOCKED_BUTTONS.GANGS, 6 },
    { LOCKED_BUTTONS.EXPRESSION_SHOP, 9999 },
  };

  /// <summary>
  /// Picks the prompt format per feature, and with it the message shape in
  /// MessageForLockedtFeature. Every TEMP or LEVEL entry needs a NEW_FUNC_NAMES entry, because a
  /// missing name unboxes null there and throws.
  /// </summary>
  static Hashtable NEW_FUNC_LOCKED_PROMPTS = new Hashtable() {
    { LOCKED_BUTTONS.STORE,       HNString.TEMP_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.BLOCK_OPP,   HNString.LEVEL_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.STEAL_GOLD,  HNString.TEMP_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.VIEW_OPP_SHITLIST, HNString.LEVEL_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.VIEW_OPP_RANK, HNString.LEVEL_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.SHITLIST,    HNString.TEMP_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.GUN_SHOP,  HNString.LEVEL_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.INDIAN_TRADING,  HNString.LEVEL_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.VIEW_LADDER,  HNString.LEVEL_LOCKED_PROMPT_FORMAT },
    { LOCKED_BUTTONS.EXPRESSION_SHOP, HNString.COMING_SOON_PROMPT },
  };

  /// <summary>
  /// Localized display names filled into the prompt formats.
  /// </summary>
  static Hashtable NEW_FUNC_NAMES = new Hashtable() {
    { LOCKED_BUTTONS.STORE,       HNString.LOCKED_BUTTONS_STORE },
    { LOCKED_BUTTONS.BLOCK_OPP,   HNString.LOCKED_BUTTONS_BLOCK_OPP },
    { LOCKED_BUTTONS.STEAL_GOLD,  HNString.LOCKED_BUTTONS_STEAL_GOLD },
    { LOCKED_BUTTONS.VIEW_OPP_SHITLIST, HNString.LOCKED_BUTTONS_VIEW_OPP_SHITLIST },
    { LOCKED_BUTTONS.VIEW_OPP_RANK, HNString.LOCKED_BUTTONS_VIEW_OPP_RANK },
    { LOCKED_BUTTONS.SHITLIST,    HNString.LOCKED_BUTTONS_SHITLIST },
    { LOCKED_BUTTONS.GUN_SHOP,  HNString.LOCKED_BUTTONS_GUN_SHOP },
    { LOCKED_BUTTONS.INDIAN_TRADING,  HNString.LOCKED_BUTTONS_INDIAN_TRADING },
    { LOCKED_BUTTONS.VIEW_LADDER,  HNString.LOCKED_BUTTONS_VIEW_LADDER },
    { LOCKED_BUTTONS.EXPRESSION_SHOP,  HNString.LOCKED_BUTTONS_EXPRESSION_SHOP },
  };

  /// <summary>
  /// Used as a set: only the keys matter, every value is null.
  /// </summary>
  public static Hashtable NEW_FUNC_NEED_TO_SHOW_IN_LEVEL_UP = new Hashtable() {
    { LOCKED_BUTTONS.WILDCAT, null},
    { LOCKED_BUTTONS.SHITLIST, null},
    { LOCKED_BUTTONS.VIEW_LADDER, null},
    { LOCKED_BUTTONS.GENERAL_STORE, null},
    { LOCKED_BUTTONS.GUN_SHOP, null},
    { LOCKED_BUTTONS.INDIAN_TRADING, null},
  };

  /// <summary>
  /// Speech shown for a step via TutorialHeadMessage; steps missing here, such as RELOAD_1_SECOND,
  /// have no head message.
  /// </summary>
  private static Dictionary<TUTORIAL_FIXED_STEPS, HNString> TUTORIAL_HEAD_MESSAGES = new
    Dictionary<TUTORIAL_FIXED_STEPS, HNString> {
    { TUTORIAL_FIXED_STEPS.PRACTICE,  HNString.TUTORIAL_BEFORE_PRACTICE },
    { TUTORIAL_FIXED_STEPS.AIM_1,  HNString.TUTORIAL_GUY_AIM_1 },
    { TUTORIAL_FIXED_STEPS.AIM_2,  HNString.TUTORIAL_GUY_AIM_2 },
    { TUTORIAL_FIXED_STEPS.AIM_3,  HNString.TUTORIAL_GUY_AIM_3 },
    { TUTORIAL_FIXED_STEPS.EMPTY_CLIP,  HNString.TUTORIAL_EMPTY_CLIP },
    { TUTORIAL_FIXED_STEPS.RELOAD_1_FIRST,  HNString.TUTORIAL_GUY_RELOAD_1 },
    { TUTORIAL_FIXED_STEPS.RELOAD_2,  HNString.TUTORIAL_GUY_RELOAD_2 },
    { TUTORIAL_FIXED_STEPS.SIGN_UP,  HNString.TUTORIAL_GUY_SIGN_UP },
    { TUTORIAL_FIXED_STEPS.WILDCAT,  HNString.TUTORIAL_GUY_WILDCAT },
    { TUTORIAL_FIXED_STEPS.MESSAGE_1,  HNString.TUTORIAL_GUY_MESSAGE_1 },
    { TUTORIAL_FIXED_STEPS.MESSAGE_2,  HNString.TUTORIAL_GUY_MESSAGE_2 },
    { TUTORIAL_FIXED_STEPS.MISSION_1,  HNString.TUTORIAL_MISSION_1 },
    { TUTORIAL_FIXED_STEPS.MISSION_2,  HNString.TUTORIAL_MISSION_2 },
    { TUTORIAL_FIXED_STEPS.MISSION_3_WILDCAT,  HNString.TUTORIAL_MISSION_3_WILDCAT },
    { TUTORIAL_FIXED_STEPS.GUY_AT_TOP1,  HNString.TUTORIAL_GUY_AT_TOP_1 },
    { TUTORIAL_FIXED_STEPS.GUY_AT_TOP2,  HNString.TUTORIAL_GUY_AT_TOP_2 },
    { TUTORIAL_FIXED_STEPS.STORE_MAIN,  HNString.TUTORIAL_STORE_MAIN },
    { TUTORIAL_FIXED_STEPS.FIRST_WIN,  HNString.TUTORIAL_FIRST_WIN },
    { TUTORIAL_FIXED_STEPS.FIRST_LOSE,  HNString.TUTORIAL_FIRST_LOSE },
  };


  /// <summary>
  /// Feature descriptions; GetNewFuncDesc returns empty text for features not listed, such as
  /// STORE.
  /// </summary>
  static Hashtable NEW_FUNC_DESC = new Hashtable() {
    { LOCKED_BUTTONS.SHITLIST,  HNString.LOCKED_BUTTONS_DESC_SHITLIST },
    { LOCKED_BUTTONS.STEAL_GOLD,  HNString.LOCKED_BUTTONS_DESC_STEAL_GOLD },
    { LOCKED_BUTTONS.SEND_GIFT,  HNString.LOCKED_BUTTONS_DESC_SEND_GIFT },
    { LOCKED_BUTTONS.VIEW_OPP_SHITLIST,  HNString.LOCKED_BUTTONS_DESC_VIEW_OPP_SHITLIST },
    { LOCKED_BUTTONS.GUN_SHOP,  HNString.LOCKED_BUTTONS_DESC_GUN_SHOP },
    { LOCKED_BUTTONS.BLOCK_OPP,  HNString.LOCKED_BUTTONS_DESC_BLOCK_OPP },
    { LOCKED_BUTTONS.VIEW_LADDER,  HNString.LOCKED_BUTTONS_DESC_VIEW_LADDER },
    { LOCKED_BUTTONS.VIEW_OPP_RANK,  HNString.LOCKED_BUTTONS_DESC_VIEW_OPP_RANK },
    { LOCKED_BUTTONS.INDIAN_TRADING,  HNString.LOCKED_BUTTONS_DESC_INDIAN_TRADING },
    { LOCKED_BUTTONS.GANGS,  HNString.LOCKED_BUTTONS_DESC_GANGS },
    { LOCKED_BUTTONS.WILDCAT,  HNString.LOCKED_BUTTONS_DESC_WILDCAT },
    { LOCKED_BUTTONS.GENERAL_STORE,  HNString.LOCKED_BUTTONS_DESC_GENERAL_STORE },
  };

  public static string GetNewFuncDesc(LOCKED_BUTTONS newFuncKey) {
    if (!NEW_FUNC_DESC.ContainsKey(newFuncKey)) {return string.Empty;}
    return HNStrings.Get((HNString) NEW_FUNC_DESC[newFuncKey]);
  }

  /// <summary>
  /// Runs once before the class is first used. Local progress is read from PlayerPrefs only when
  /// the server does not hold it. If loading left the event table null or empty, it is then filled
  /// with defaults, so the other methods can index it without null checks.
  /// </summary>
  static TutorialUtils() {
    if (!Settings.needSyncTUTProgressWithServer) {
      LoadPrefs();
    }
    if (triggeredEvents == null || triggeredEvents.Count == 0) {
      SetDefaultTriggeredEvents();
    }
  }

  /// <summary>
  /// Store variant: unlike PromptLockedFeature, it does not mark the player busy, and it hands the
  /// caller's callback to the alert instead of LockedFeatureCallback.
  /// </summary>
  public static void PromptLockedFeatureInStore(LOCKED_BUTTONS lockedFeature,
   AlertDialogModule.DialogPopOffCallback dialogPopOffCallback) {
    // IsLocked only says the feature is gated at all; the player's level is not checked here.
    if (!IsLocked(lockedFeature)) {return;}

    string message = MessageForLockedtFeature(lockedFeature);
    // Skips when no message can be built or another alert is on screen, so alerts never stack.
    if (string.IsNullOrEmpty(message) || AlertDialogModule.CurrentAlerting) {return;}

    AlertDialogModule.Alert(null, message, null, HNStrings.Get(HNString.OK), null, null, dialogPopOffCallback);
  }

  public static void PromptLockedFeature(LOCKED_BUTTONS lockedFeature) {
    if (!IsLocked(lockedFeature)) {return;}

    string message = MessageForLockedtFeature(lockedFeature);
    if (string.IsNullOrEmpty(message) || AlertDialogModule.CurrentAlerting) {return;}

    // Each MarkBusy here is paired with the UnmarkBusy in LockedFeatureCallback when the alert
    // closes; showing the alert without that callback would leave the busy count raised.
    HNPlayerStateManager.MarkBusy();
    AlertDialogModule.Alert(null, message, null, HNStrings.Get(HNString.OK), LockedFeatureCallback);
  }

  /// <summary>
  /// True when the feature appears in any of the three tables; ENERGY is in none, so prompting for
  /// it does nothing.
  /// </summary>
  static bool IsLocked(LOCKED_BUTTONS lockedFeature) {
    return    NEW_FUNC_LOCKED_PROMPTS.ContainsKey(lockedFeature) // is in Locked Prompts
      || NEW_FUNC_NAMES.ContainsKey(lockedFeature)
      || NEW_FUNC_UNLOCKED_LEVELS.ContainsKey(lockedFeature);
  }

  /// <summary>
  /// Chooses the message shape by comparing the localized prompt text with the localized text of
  /// each known format. Example: VIEW_OPP_RANK uses the level format, so the result is that format
  /// filled with 2 from NEW_FUNC_UNLOCKED_LEVELS and the feature's localized name. STORE uses the
  /// temporary format and gets only its title-cased name.
  /// </summary>
  static string MessageForLockedtFeature(LOCKED_BUTTONS lockedFeature) {
    if (!NEW_FUNC_LOCKED_PROMPTS.ContainsKey(lockedFeature)) {return string.Empty;}
    string message = HNStrings.Get((HNString) NEW_FUNC_LOCKED_PROMPTS[lockedFeature]);
    // Temp locked
    if (message == HNStrings.Get(HNString.TEMP_LOCKED_PROMPT_FORMAT)) {
      return string.Format(message, Misc.ToTitleCase(HNStrings.Get((HNString) NEW_FUNC_NAMES[lockedFeature])));
    }
    // Will be unlocked in certain level
    if (message == HNStrings.Get(HNString.LEVEL_LOCKED_PROMPT_FORMAT)) {
      return string.Format(message, NEW_FUNC_UNLOCKED_LEVELS[lockedFeature], 
        HNStrings.Get((HNString) NEW_FUNC_NAMES[lockedFeature]));
    }
    // Coming soon
    if (message == HNStrings.Get(HNString.COMING_SOON_PROMPT)) {
      return message;
    }
    // A format text matching none of the three yields no message, and the prompt methods then show
    // nothing.
    return string.Empty;
  }

  /// <summary>
  /// Reads the raw field, so a step of 0 gives empty text even where the CurrentFixedStep getter
  /// would report INTRO.
  /// </summary>
  public static string TutorialHeadMessage {
    get {
      if (TUTORIAL_HEAD_MESSAGES.ContainsKey((TUTORIAL_FIXED_STEPS) currentFixedStep)) {
        return HNStrings.Get(TUTORIAL_HEAD_MESSAGES[(TUTORIAL_FIXED_STEPS) currentFixedStep]);
      }
      return string.Empty;
    }
  }

  /// <summary>
  /// Alert callback for PromptLockedFeature; its parameters are ignored. When the busy count drops
  /// to zero, the player is set free.
  /// </summary>
  public static void LockedFeatureCallback(string identifier, string inputText, object obj) {
    int busyCount = HNPlayerStateManager.UnmarkBusy();
    if (busyCount == 0) {
      HNDebug.Log("Busy Count is zero!!!!!");
      HNPlayerStateManager.SetPlayerFree();
    }
  }

  /// <summary>
  /// The current step is only read while the fixed steps are unfinished, matching SavePrefs, which
  /// deletes that key once they finish; a finished player keeps currentFixedStep at 0 and relies on
  /// the flag.
  /// </summary>
  private static void LoadPrefs() {
    // With skipTutorial set, nothing is read or written, and the properties report the tutorial as
    // done instead.
    if (Settings.skipTutorial) {return;}

    // Load Fixed Steps Finished
    fixedStepsFinished = PlayerPrefs.GetInt(TUT_FIXED_STEPS_FINISHED, 0);

    // Load Current Fixed Step
    if ( fixedStepsFinished <= 0 ) {
      currentFixedStep = PlayerPrefs.GetInt(TUT_CURRENT_FIXED_STEP, 0);
    }

    // Replaces the table wholesale; if the result is null or empty, the static constructor that
    // calls this fills in the defaults.
    triggeredEvents = (Hashtable) MiniJSON.JsonDecode(
      PlayerPrefs.GetString(TUT_TRIGGERED_EVENTS, string.Empty)
    );
  }

  /// <summary>
  /// Writes the in-memory state back and flushes it with PlayerPrefs.Save; GoToNextFixedStep calls
  /// this when progress is kept locally.
  /// </summary>
  public static void SavePrefs() {
    if (Settings.skipTutorial) {return;}

    // Save Fixed Steps Finished
    PlayerPrefs.SetInt(TUT_FIXED_STEPS_FINISHED, fixedStepsFinished);

    // Save Current Fixed Step
    if (fixedStepsFinished > 0) {
      PlayerPrefs.DeleteKey(TUT_CURRENT_FIXED_STEP);
    }
    else {
      PlayerPrefs.SetInt(TUT_CURRENT_FIXED_STEP, currentFixedStep);
    }

    // Save Tutorial Triggered Events
    string triggeredEventsJson = MiniJSON.JsonEncode(triggeredEvents);
    // A null encoding is stored as empty text.
    if (triggeredEventsJson == null) {triggeredEventsJson = string.Empty;}
    PlayerPrefs.SetString(TUT_TRIGGERED_EVENTS, triggeredEventsJson);

    PlayerPrefs.Save();
  }

  /// <summary>
  /// Clears both the stored keys and the in-memory fields, then restores the zeroed events so later
  /// lookups still find every event name.
  /// </summary>
  public static void ResetPrefs() {
    if (Settings.skipTutorial) {return;}

    PlayerPrefs.DeleteKey(TUT_CURRENT_FIXED_STEP);
    currentFixedStep = 0;
    PlayerPrefs.DeleteKey(TUT_FIXED_STEPS_FINISHED);
    fixedStepsFinished = 0;

    PlayerPrefs.DeleteKey(TUT_TRIGGERED_EVENTS);
    SetDefaultTriggeredEvents();

    PlayerPrefs.Save();
  }

  /// <summary>
  /// Builds one character per LOCKED_BUTTONS name, aliases included, ordered by value as
  /// Enum.GetNames returns them: '0' when the player's level reaches the feature's unlock level,
  /// '1' otherwise. A level 1 player gets '1' for STORE (needs 2) and '0' for ENERGY, which has no
  /// level entry.
  /// </summary>
  public static string LockedBtnsStatus() {
    string status = string.Empty;
    foreach (string name in Enum.GetNames(typeof(LOCKED_BUTTONS))) {
      status += ButtonCanBeUnlocked((LOCKED_BUTTONS) Enum.Parse(typeof(LOCKED_BUTTONS), name))
        ? "0" : "1";
    }
    return status;
  }

  /// <summary>
  /// Seven events, each starting at 0; a fresh table is built each time, so Add never meets a
  /// duplicate key.
  /// </summary>
  private static void SetDefaultTriggeredEvents() {
    triggeredEvents = new Hashtable();
    triggeredEvents.Add(TUT_EVENT_OUT_OF_ENERGY, 0);
    triggeredEvents.Add(TUT_EVENT_OUT_OF_WAMPUM, 0);
    triggeredEvents.Add(TUT_EVENT_WIN, 0);
    triggeredEvents.Add(TUT_EVENT_LOSE, 0);
    triggeredEvents.Add(TUT_EVENT_BLOCK, 0);
    triggeredEvents.Add(TUT_EVENT_REVIEW, 0);
    triggeredEvents.Add(TUT_EVENT_LEVEL_UP_TO_4, 0);
  }
    

  /// <summary>
  /// True from GUY_AT_TOP2 (27) on, before END is reached: the last steps count as finished for
  /// most checks, while AllStepsFinished stays false until END (30).
  /// </summary>
  public static bool FixedStepsFinished {
    get {
      if (Settings.skipTutorial) {
        return true;
      }
      else {
        return currentFixedStep >= (int) TUTORIAL_FIXED_STEPS.GUY_AT_TOP2 || fixedStepsFinished > 0;
      }
    }
  }

  public static bool AllStepsFinished {
    get { return Settings.skipTutorial || currentFixedStep >= (int) TUTORIAL_FIXED_STEPS.END || fixedStepsFinished > 0; }
  }

  /// <summary>
  /// The getter has side effects: skipTutorial forces the field to END, and for local progress a
  /// step of 0 becomes the first enum value, INTRO (1), because Enum.GetValues sorts by value.
  /// </summary>
  public static int CurrentFixedStep {
    get {
      if (Settings.skipTutorial) {currentFixedStep = (int) TUTORIAL_FIXED_STEPS.END;}

      if (!Settings.needSyncTUTProgressWithServer &&
        currentFixedStep == 0 && !FixedStepsFinished) {
        currentFixedStep = (int) System.Enum.GetValues(typeof(TUTORIAL_FIXED_STEPS)).GetValue(0);
      }
      return currentFixedStep;
    }
    // Every set to END or beyond marks the tutorial finished, notifies the Tapjoy controller if
    // one exists and broadcasts TUTORIAL_COMPLETE_EVENT; any lower value clears the finished flag,
    // so stepping back reopens the tutorial.
    set {
      currentFixedStep = value;

      if (currentFixedStep >= (int) TUTORIAL_FIXED_STEPS.END) {
        fixedStepsFinished = 1;
        if (HNTapjoyController.instance) {HNTapjoyController.instance.FinishTutorial();}
        Messenger.Broadcast(MessengerEventType.TUTORIAL_COMPLETE_EVENT);
      }
      else {
        fixedStepsFinished = 0;
      }
    }
  }

  /// <summary>
  /// Maps a step name, case-insensitively through ToUpper, to its number; an empty name means
  /// finished. Enum.Parse throws for a name not in the enum, and it also accepts aliases such as
  /// EAT (12) or numeric text.
  /// </summary>
  public static void SetCurrentFixedStepByName(string stepName) {
    if (string.IsNullOrEmpty(stepName)) {
      CurrentFixedStep = (int) TUTORIAL_FIXED_STEPS.END;
    }
    else {
      CurrentFixedStep = (int) Enum.Parse(typeof(TUTORIAL_FIXED_STEPS), stepName.ToUpper());
    }
    // Raises anything below 1, such as a parsed "0", to INTRO.
    if (CurrentFixedStep < (int) TUTORIAL_FIXED_STEPS.INTRO) {
      CurrentFixedStep = (int) TUTORIAL_FIXED_STEPS.INTRO;
    }
  }

  /// <summary>
  /// Advances one step and persists it. With local progress, the socket must be connected; if it is
  /// not, the reload alert is shown and the step stays put. Example: from FIRST_LOSE (29) the step
  /// becomes END (30), which runs the completion logic in the setter.
  /// </summary>
  public static int GoToNextFixedStep() {
    if (!Settings.needSyncTUTProgressWithServer && !AppController.instance.socketsManager.IsConnected()) {
      AppController.instance.ShowDisconnectAlertAndReload();
      return CurrentFixedStep;
    }

    // Goes through both getter and setter, so the getter's 0-to-INTRO rule applies before the
    // increment.
    CurrentFixedStep++;

    if (Settings.needSyncTUTProgressWithServer) {
      HNMessageHandler.instance.SendSetHNUTutorialFixedStepMessage();
    } else {
      SavePrefs();
    }

    return CurrentFixedStep;
  }

  /// <summary>
  /// Returns -1 when skipping the tutorial or for an unknown event name, which callers can tell
  /// apart from the stored 0 default.
  /// </summary>
  public static int GetTriggeredEventValue(string eventName) {
    if ( Settings.skipTutorial ) {return -1;}

    if (!triggeredEvents.Contains(eventName)) {
      HNDebug.LogWarning("Can not find tutorial triggered event " + eventName);
      return -1;
    }

    return (int) triggeredEvents[eventName];
  }

  /// <summary>
  /// Looks up the unlock level; a feature without an entry gives null, which Convert.ToInt32 turns
  /// into 0, so it is open at every level. Example: GANGS needs 6, so a level 5 player gets false.
  /// </summary>
  public static bool ButtonCanBeUnlocked(LOCKED_BUTTONS button) {
    int userLevel = UserContext.instance.me.Level;
    bool canBeUnlocked = userLevel >= Convert.ToInt32(NEW_FUNC_UNLOCKED_LEVELS[button]);
    return canBeUnlocked;
  }

  /// <summary>
  /// SIGN_UP (12) itself is neither level 1 nor level 2: level 1 covers steps 1 to 11, and level 2
  /// covers 13 up to GUY_AT_TOP1 (26).
  /// </summary>
  public static bool IsLevel1 {
    get {return !FixedStepsFinished && CurrentFixedStep < (int) TUTORIAL_FIXED_STEPS.SIGN_UP;}
  }
  public static bool IsLevel2 {
    get {return !FixedStepsFinished && CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.SIGN_UP;}
  }

  public static bool IsWildcat {
    get {
      return !FixedStepsFinished && (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.WILDCAT
        || CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MISSION_3_WILDCAT);
    }
  }

  public static bool IsMissionWildcat {
    get {
      return !FixedStepsFinished && CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MISSION_3_WILDCAT;
    }
  }

  /// <summary>
  /// Unlike IsLevel2, this stays true after the fixed steps finish.
  /// </summary>
  public static bool IsAfterPractice {
    get { return FixedStepsFinished || CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.SIGN_UP; }
  }

  /// <summary>
  /// With the fixed steps unfinished, the STORE_BUY test makes steps AFTERSTORE_CLOSE (20) to
  /// GUY_AT_TOP1 (26) count as saloon messages.
  /// </summary>
  public static bool IsSaloonMessages {
    get {
      if (FixedStepsFinished) {return false;}
      if (CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.WILDCAT
        && CurrentFixedStep < (int) TUTORIAL_FIXED_STEPS.STORE_MAIN) {return true;}
      if (CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.STORE_BUY) {return true;}
      return false;
    }
  }

  public static bool IsSaloonMissionMessages {
    get {return !FixedStepsFinished && (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MISSION_1
      || CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MISSION_2
      || CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MISSION_3_WILDCAT);}
  }

  public static bool IsSaloonPopupMessage {
    get {return !FixedStepsFinished && (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MESSAGE_1
      || CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.MESSAGE_2);}
  }

  /// <summary>
  /// Uses AllStepsFinished rather than FixedStepsFinished because the latter is already true at
  /// GUY_AT_TOP2, which would hide that step's message.
  /// </summary>
  public static bool IsSaloonGuyAtTopMessage {
    get {return !AllStepsFinished && (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.GUY_AT_TOP1
      || CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.GUY_AT_TOP2);}
  }

  /// <summary>
  /// STORE_MAIN to STORE_BUY, steps 16 to 19.
  /// </summary>
  public static bool IsStoreTutorial {
    get {
      return !FixedStepsFinished && CurrentFixedStep >= (int) TUTORIAL_FIXED_STEPS.STORE_MAIN
        && CurrentFixedStep <= (int) TUTORIAL_FIXED_STEPS.STORE_BUY;
    }
  }

  /// <summary>
  /// Steps 1 to 5, before EMPTY_CLIP.
  /// </summary>
  public static bool IsBeforeReload {
    get {return !FixedStepsFinished && CurrentFixedStep < (int) TUTORIAL_FIXED_STEPS.EMPTY_CLIP;}
  }

  public static bool IsSettings {
    get {
      return false;
    }
  }

  /// <summary>
  /// No finished check here: GUY_AT_TOP2 is the step at which ProcessWaitingDuel expects a duel
  /// outcome.
  /// </summary>
  public static bool IsWaitingDuel {
    get {return CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.GUY_AT_TOP2;}
  }

  /// <summary>
  /// The duel outcome moves the step only at GUY_AT_TOP2, to FIRST_WIN (28) or FIRST_LOSE (29); at
  /// any other step this does nothing. The change goes through the setter and is not saved here.
  /// </summary>
  public static void ProcessWaitingDuel(bool isWin) {
    if (isWin) {
      if (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.GUY_AT_TOP2) {
        CurrentFixedStep = (int) TUTORIAL_FIXED_STEPS.FIRST_WIN;
      }
    }
    else {
      if (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.GUY_AT_TOP2) {
        CurrentFixedStep = (int) TUTORIAL_FIXED_STEPS.FIRST_LOSE;
      }
    }
  }

  /// <summary>
  /// RELOAD_1_FIRST to RELOAD_1_MORE, steps 7 to 10.
  /// </summary>
  public static bool IsWaitingReload {
    get {return CurrentFixedStep >= (int) TUTORIAL_FIXED_STEPS.RELOAD_1_FIRST
      && CurrentFixedStep <= (int) TUTORIAL_FIXED_STEPS.RELOAD_1_MORE;}
  }

  // -------------------------------- Wildcat -------------------------------- //

  private static TPlayer MockPlayerForWildcat() {
    // Fake opponent for a scripted duel: at WILDCAT a level 1 opponent in the first NPC outfit, at
    // any other step a level 2 one in the second. The dressing is stored as binary JSON, and the
    // bounty of 2000 is what MockDuelResultMessage later pays the winner.
    TPlayer newPlayer = new TPlayer();
    newPlayer.Id = 1;
    if (CurrentFixedStep == (int) TUTORIAL_FIXED_STEPS.WILDCAT) {
      newPlayer.Name = "D-Red";
      newPlayer.Level = 1;
      newPlayer.Dressing = MiniJSON.JsonEncodeToBinary(GetNpcDressing());
    }
    else {
      newPlayer.Name = "Tony Ferioni";
      newPlayer.Level = 2;
      newPlayer.Dressing = MiniJSON.JsonEncodeToBinary(GetNpcDressing2());
    }
    newPlayer.Bounty = TUT_WILDCAT_OPPONENT_BOUNTY;
    newPlayer.State = PLAYER_STATE.FREE;
    return newPlayer;
  }

  /// <summary>
  /// Also the outfit whose bundles PopulateTutorialAssets adds.
  /// </summary>
  private static Hashtable GetNpcDressing() {
    Hashtable dressing = new Hashtable();
    dressing["head"] = "male_head_normal_008";
    dressing["top"] = "male_top_hiphop_001_preset02";
    dressing["bottom"] = "male_bottom_hiphop_001_preset02";
    dressing["boots"] = "male_boots_hiphop_001_preset02";
    dressing["hat"] = "male_hat_la002_01_preset01";
    return dressing;
  }

  private static Hashtable GetNpcDressing2() {
    Hashtable dressing = new Hashtable();
    dressing["hair"] = "male_hair_1920s01_01_preset05";
    dressing["head"] = "male_head_normal_001";
    dressing["top"] = "male_top_chicagomob_01_preset01";
    dressing["bottom"] = "male_bottom_chicagomob_01_preset01";
    dressing["boots"] = "male_boots_chicagomob_01_preset01";
    return dressing;
  }

  public static Hashtable GetNpcDressing3() {
    Hashtable dressing = new Hashtable();
    dressing["hair"] = "male_hair_1920s01_01_preset05";
    dressing["head"] = "male_head_normal_001";
    dressing["top"] = "male_top_mercfinal_01_preset02";
    dressing["bottom"] = "male_bottom_mercenary_01_preset02";
    dressing["hat"] = "male_hat_biker002_01_preset01";
    dressing["boots"] = "male_boots_mercfinal_01_preset02";
    dressing["glasses"] = "male_glasses_bikers02_01_preset02";
    return dressing;
  }

  /// <summary>
  /// Values are boxed floats. GetTutRobotInfo unboxes them with (float), which throws for any other
  /// boxed type, so each entry must stay a float expression (35f/100 gives 0.35f).
  /// </summary>
  private static Hashtable GetTutRobotSkill() {
    Hashtable robotSkill = new Hashtable();
    robotSkill["minDamage"] = 90f;
    robotSkill["maxDamage"] = 130f;
    robotSkill["minFireInterval"] = 1f;
    robotSkill["maxFireInterval"] = 2f;
    robotSkill["shootRatio"] = 35f/100;
    return robotSkill;
  }

  public static RobotInfo GetTutRobotInfo() {
    RobotInfo robotInfo = new RobotInfo(true);
    Hashtable robotSkill = GetTutRobotSkill();
    robotInfo.minDamage = (float) robotSkill["minDamage"];
    robotInfo.maxDamage = (float) robotSkill["maxDamage"];
    robotInfo.minFireInterval = (float) robotSkill["minFireInterval"];
    robotInfo.maxFireInterval = (float) robotSkill["maxFireInterval"];
    robotInfo.shootRatio = (float) robotSkill["shootRatio"];
    return robotInfo;
  }

  /// <summary>
  /// Level 1 opponents, from the WILDCAT step, get challenge reason 3; others get reason 2.
  /// </summary>
  public static ChallengedMessage MockChallengedMessage() {
    HNPlayer opponent = new HNPlayer(MockPlayerForWildcat());
    var msg = new ChallengedMessage {
      Opponent = opponent,
      Challenge_reason = GetChallengeReason(opponent.Level)
    };
    return msg;
  }

  private static string GetChallengeReason(int level) {
    if (level == 1) {
      return HNStrings.Get(HNString.TUT_CHALLENGE_REASON_3);
    }
    return HNStrings.Get(HNString.TUT_CHALLENGE_REASON_2);
  }

  /// <summary>
  /// Builds both sides of a scripted duel; the player side always has 1000 HP and the revolver.
  /// </summary>
  public static DuelStartMessage MockDuelStartMessage(HNPlayer opponent) {
    var msg = new DuelStartMessage();
    MockPlayerDataInDuelStartMessage(msg);
    MockOpponentDataInDuelStartMessage(msg, opponent);
    return msg;
  }

  private static void MockPlayerDataInDuelStartMessage(DuelStartMessage msg) {
    msg.My_data = new TPlayerData();
    msg.My_data.Max_hp = 1000;
    msg.My_data.Hp = 1000;
    msg.My_data.Base_hp = 1000;

    // Dynamite is given only after WILDCAT up to MISSION_3_WILDCAT, steps 16 to 23.
    if (CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.WILDCAT
      && CurrentFixedStep <= (int) TUTORIAL_FIXED_STEPS.MISSION_3_WILDCAT) {
      msg.My_data.Secondary_item = MockDynamiteDesc();
    }

    msg.My_data.Weapon = MockRevolverDesc();
  }
  
  /// <summary>
  /// A null gun falls back to the tutorial revolver.
  /// </summary>
  public static TPlayerData MockPlayerData(Gun gun){
    return new TPlayerData() {
      Max_hp = 1000,
      Hp = 1000,
      Base_hp = 1000,
      Weapon = gun == null ? MockRevolverDesc() : gun
    };
  }

  private static void MockOpponentDataInDuelStartMessage(DuelStartMessage msg, TPlayer opponent) {
    msg.Opponent_data = new TPlayerData();
    msg.Opponent_data.Weapon = MockRevolverDesc();

    // Same step range as the dynamite, where the opponent has 700 HP instead of 500. With the
    // revolver's 160 body and 272 head damage applied unchanged, 500 HP takes 4 body shots (640)
    // or 2 head shots (544). 700 HP takes 5 body shots (800), a full clip, or 3 head shots.
    if (CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.WILDCAT
      && CurrentFixedStep <= (int) TUTORIAL_FIXED_STEPS.MISSION_3_WILDCAT) {
      msg.Opponent_data.Base_hp = 700;
      msg.Opponent_data.Max_hp = 700;
      msg.Opponent_data.Hp = 700;
    }
    else {
      msg.Opponent_data.Base_hp = 500;
      msg.Opponent_data.Max_hp = 500;
      msg.Opponent_data.Hp = 500;
    }

    msg.Opponent_data.Protection = 0;
    msg.Opponent_data.Player_id = opponent.Id;
    msg.Opponent_data.State = 1;
    msg.Opponent_data.Mv = 100;
    msg.Opponent_data.Stand_state_duration_min = 3;
    msg.Opponent_data.Stand_state_duration_max = 5;
  }

  /// <summary>
  /// One non-passive dynamite whose effect list holds a single DynamiteEffect of 300 points,
  /// encoded as binary JSON like the other mocked payloads.
  /// </summary>
  private static TItemDesc MockDynamiteDesc() {
    TItemDesc dynamiteDesc = new TItemDesc();
    dynamiteDesc.Slug = "dynamite_1";
    dynamiteDesc.Qty = 1;
    dynamiteDesc.Is_passive = false;
    Hashtable dynamiteEffect = new Hashtable();
    dynamiteEffect["quantity"] = 1;
    dynamiteEffect["effect"] = "DynamiteEffect";
    dynamiteEffect["points"] = 300;
    ArrayList effects = new ArrayList() {dynamiteEffect};
    dynamiteDesc.Effects = MiniJSON.JsonEncodeToBinary(effects);
    return dynamiteDesc;
  }
  
  /// <summary>
  /// Five rounds of single bullets with no spread; these damage figures are the ones used in the HP
  /// example above.
  /// </summary>
  private static Gun MockRevolverDesc(){
    return new Gun() {
      Weapon_type = WEAPON_TYPE.REVOLVER,
      Slug = "rusty-revolver",
      Bullet_count = 5,
      Bullets_per_shoot = 1,
      Pellets_per_bullet = 1,
      Pellet_spread_radius = 0,
      Damage_shoot = 160,
      Damage_head_shoot = 272
    };
  }
  
  private static Gun MockShotgunDesc(){
    return new Gun() {
      Weapon_type = WEAPON_TYPE.SHOTGUN,
      Default_slug = "shotgun",
      Slug = "rusty-revolver",
      Bullet_count = 2,
      Bullets_per_shoot = 1,
      Pellets_per_bullet = 20,
      Pellet_spread_radius = 55,
      Damage_shoot = 240,
      Damage_head_shoot = 240
    };
  }

  /// <summary>
  /// Always reports the player as winner, collecting the opponent's bounty. Every current mission
  /// is cloned into OldMissions before the first mission's progress text is edited, so old and new
  /// progress can differ. Missions must not be empty, or the [0] index throws.
  /// </summary>
  public static DuelResult2Message MockDuelResultMessage(DuelContext duelContext) {
    DuelResult2Message msg = new DuelResult2Message();
    msg.Winner = duelContext.me;
    msg.Loser = duelContext.opponent;
    msg.Winner_collected_bounty = duelContext.opponent.Bounty;
    msg.Result = DUEL_RESULT_CODE.DUEL_FINISHED;
    msg.Desc = HNStrings.Get(HNString.TUTORIAL_WIN_DUEL_TITLE);

    // Later duel, after WILDCAT: each "0" in the progress text becomes "1" in the old copy and "2"
    // in the current one, so "0/2" shows as 1/2 before and 2/2 after.
    if (CurrentFixedStep > (int) TUTORIAL_FIXED_STEPS.WILDCAT) {
      foreach (Mission mission in UserContext.instance.missionManager.Missions) {
        UserContext.instance.missionManager.OldMissions.Add(mission.Clone());
      }
      UserContext.instance.missionManager.OldMissions[0].MissionStepProgressDesc = 
        UserContext.instance.missionManager.OldMissions[0].MissionStepProgressDesc.Replace("0", "1");
      UserContext.instance.missionManager.Missions[0].MissionStepProgressDesc = 
        UserContext.instance.missionManager.Missions[0].MissionStepProgressDesc.Replace("0", "2");
    }
    else {
      // First duel: a progress text of "0/2" becomes "1/2", and a level-up to 2 with 40 extra HP
      // is attached.
      foreach (Mission mission in UserContext.instance.missionManager.Missions) {
        UserContext.instance.missionManager.OldMissions.Add(mission.Clone());
      }
      UserContext.instance.missionManager.Missions[0].MissionStepProgressDesc = 
        UserContext.instance.missionManager.Missions[0].MissionStepProgressDesc.Replace("0", "1");
      msg.NewLevel = new LevelUpMessage ();
      msg.NewLevel.Level = 2;
      msg.NewLevel.Hp_increase = 40;

      // Unlocked equipment mapped to a store name, plus gender-specific wear, each set encoded as
      // binary JSON.
      Hashtable equipSlugs = new Hashtable();
      equipSlugs.Add("lasso_1", "general-store");
      equipSlugs.Add("rusty-shotgun", "gun-shop");
      Hashtable wearslugs = new Hashtable();
      if (UserContext.instance.me.Is_female) {
        wearslugs.Add("female_boots_pt_001_preset01", "western-wear");
        wearslugs.Add("female_bottom_pt_001_preset01", "western-wear");
        wearslugs.Add("female_glasses_la01_01_preset01", "western-wear");
        wearslugs.Add("female_hat_la001_1_preset01", "western-wear");
        wearslugs.Add("female_top_larazafalls_001_preset01", "western-wear");
      }
      else {
        wearslugs.Add("male_boots_stealth_001_preset01", "western-wear");
        wearslugs.Add("male_bottom_houger_blue_preset01", "western-wear");
        wearslugs.Add("male_glasses_la01_01_preset01", "western-wear");
        wearslugs.Add("male_hat_la001_01_preset01", "western-wear");
        wearslugs.Add("male_top_houger_green_preset01", "western-wear");
      }
      msg.NewLevel.Equip_slugs = MiniJSON.JsonEncodeToBinary(equipSlugs);
      msg.NewLevel.Wear_slugs = MiniJSON.JsonEncodeToBinary(wearslugs);
    }
    return msg;
  }

  /// <summary>
  /// Adds bundle names to the caller's set; the local HashSet first merges the store slugs and NPC
  /// outfit slugs without duplicates.
  /// </summary>
  public static void PopulateTutorialAssets(HashSet<string> assets) {
    HashSet<string> stuffSet = new HashSet<string>();

    foreach (string slug in TUT_STORE_ITEM_SLUGS) {
      stuffSet.Add(slug);
    }

    Hashtable dressing = GetNpcDressing();
    foreach (string slug in dressing.Values) {
      stuffSet.Add(slug);
    }

    foreach (string slug in stuffSet) {
      assets.Add(slug + ".assetbundle");

      // Head slugs only get the full-name bundle added above.
      if (slug.Contains("_head_")) {
        continue;
      }

      // Because \w also matches '_', the greedy groups strip only the last underscore-separated
      // part: male_top_turndown01_linenblue gives male_top_turndown01, and
      // male_hat_la002_01_preset01 gives male_hat_la002_01. Slugs with fewer than four parts do
      // not match and stay whole, so their name repeats the one above and the set ignores it.
      string stuff = Regex.Replace(slug, @"(\w+_\w+_\w+)_\w+", "$1");
      assets.Add(stuff + ".assetbundle");
    }
  }
  
}
