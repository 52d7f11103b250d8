/*
 * Shows the reward screen that follows a duel, then sends the player on to the next scene. Open
 * instantiates the prefab, copies the credit and product rewards from the cached duel result into
 * static fields, resets the opened flag and pushes the scene. Start, and the first "OK" event,
 * pass those values to the view controller. A second "OK" runs OnYeeHaw, which logs tutorial
 * progress and picks the next scene in a fixed priority order. From Awake until OnDestroy the
 * player stays marked busy and resume navigation is suppressed; OnDestroy also clears the pending
 * level-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CityRewardScene : HNNGUIScene {
	private	const	string	PREFAB_PATH	= "NGUI/CityReward/";
	public	const	string	CITY_REWARD_PREFAB_PATH	= PREFAB_PATH + "CityRewardPrefab";
	
	public AudioClip levelUpSound;
	
	private Hashtable unlockedItemsData;
	private Hashtable unlockedDressesData;
	
	/// <summary>
	/// Open resets this to false and the first "OK" event sets it. The same button therefore first
	/// switches the view to its opened state, and only a second press leaves the scene. Because the
	/// field is static, every instance shares it.
	/// </summary>
	public	static	bool opened = false;
	/// <summary>
	/// These are static so Open can fill them before the new instance's Start reads them. When Open
	/// finds no cached duel result, they keep the values from the previous time.
	/// </summary>
	public static int creds;
	public static int products;
	
	private static List<TutorialUtils.LOCKED_BUTTONS> funcsToLocalize;

	private LevelUpMessage levelInfo;
	
	public enum YeeHawExit { PopSelf, OpenNewScene };
	private YeeHawExit exit;
	
	void PrepareStaticData() {
		// The list is built on the first Awake and then shared by every later instance.
		if (funcsToLocalize != null)	return;
		
		funcsToLocalize	= new List<TutorialUtils.LOCKED_BUTTONS>();
		funcsToLocalize.Add(TutorialUtils.LOCKED_BUTTONS.BUTTON_BACK);
		funcsToLocalize.Add(TutorialUtils.LOCKED_BUTTONS.BUTTON_YEEHAW);
	}
	
	public override void AddEventListener() {
		Messenger.MarkAsPermanent(MessengerEventType.UI_EVENT_WITH_PARAM);
		Messenger.AddListener<string, string>(MessengerEventType.UI_EVENT_WITH_PARAM,HandleUIEventWithParam);		
	}	
    
	public override void RemoveEventListener()
	{		
		Messenger.RemoveListener<string, string>(MessengerEventType.UI_EVENT_WITH_PARAM,HandleUIEventWithParam);		
	}
	
	public void HandleUIEventWithParam(string methodName, string param)
	{
		HNDebug.Log("CTY RWD ------ CTY RWD :" + methodName);
		switch(methodName)
		{
		case "OK":
			if (opened) {			
				OnYeeHaw();
				
			} else {
				opened = true;
				viewController.LoadData(PopulateData());
			}
			break;
		default:
			break;
		}
	}
	
	public override void Awake() {
		base.Awake();
		
		// Both this flag and the busy mark are undone in OnDestroy, so the two calls must stay
		// paired with that method.
		AppController.instance.dontNavigateWhenGameResumed	= true;
		PrepareStaticData();
		HNPlayerStateManager.MarkBusy();
		needMyDetailTab = false;
	}
	
	public void OnDestroy() {
		// After levelUpTo is cleared, NeedToGoToLevelUpScene reports false until something sets it
		// again.
		UserContext.instance.levelUpTo = 0;
		AppController.instance.dontNavigateWhenGameResumed	= false;
		HNPlayerStateManager.UnmarkBusy();
	}
	
	public void Start() {
		LogTutorial();
		viewController.LoadData(PopulateData());
		needMyDetailTab = false;
	}
	
	public override void SceneDidAppear() {
		base.SceneDidAppear ();
		HNSceneManager.instance.PopAllHiddenScenes();
		AppController.instance.DidReceiveMemoryWarning();
	}
	
	void LogTutorial() {
		// Logs only when the tutorial is exactly at the city-screen bubble step.
		if (TutorialUtils.CurrentFixedStep==TutorialViewDataAndUtils.BTN_STEP._24_bubble_for_city_screen) {
			LogSystem.LogTutorialStage(
				LogSystem.TUTORIAL_STAGE._14_ch7_xp_screen_to_city_screen_and_cancel_by_android_back_button,
				LogSystem.TUTORIAL_SUBSTAGE._32_wa_shows_up_then_androidback_btn
			);
		}
	}
	
	void PlaySound() {
		AudioController.PlaySoundClip(levelUpSound, AppController.instance.gameObject, true);
	}
	
	private void UpdateUserContext() {
		UserContext.instance.me.Level						= levelInfo.Level;
		UserContext.instance.me.Collected_level_bounty		= levelInfo.Collected_bounty;
		UserContext.instance.me.Energy						= levelInfo.Current_energy;
	}

	private Hashtable PopulateData() {
		// The view controller reads the keys "opened", "creds" and "products" from this table. It
		// holds the current static values, so it is only meaningful after Open has set them.
		Hashtable	dataToView		= new Hashtable();
		dataToView["opened"]		= opened;
		dataToView["creds"]			= creds;
		dataToView["products"]		= products;
		return dataToView;
	}
	
	private Hashtable InitUnlockedItemsData() {
		// create clothes/stuff unlocked collection
		Hashtable	unlockedData	= MiniJSON.JsonDecodeFromBinary(levelInfo.Equip_slugs) as Hashtable;
		// If decoding yields anything but a JSON object, the result is an empty table, and
		// OnStoreDuelItem then ignores every slug.
		if (unlockedData == null) {
			unlockedData = new Hashtable();
		}
		unlockedItemsData = unlockedData;
		return unlockedData;
	}
	
	private Hashtable InitUnlockedDressesData() {
		// create dresses unlocked collection
		Hashtable	unlockedData	= MiniJSON.JsonDecodeFromBinary(levelInfo.Wear_slugs) as Hashtable;
		if (unlockedData == null) {
			unlockedData = new Hashtable();
		}
		unlockedDressesData	= new Hashtable();
		// Drops slugs for the other gender by prefix. For a female player with keys "male_hat",
		// "female_hat" and "boots", "male_hat" is skipped and the other two are kept. "female_hat"
		// does not start with "male", so it survives the first test.
		foreach(string slug in unlockedData.Keys) {
			if (UserContext.instance.me.Is_female && slug.StartsWith("male")) {
				continue;
			}
			if (!UserContext.instance.me.Is_female && slug.StartsWith("female")) {
				continue;
			}
			unlockedDressesData.Add(slug, unlockedData[slug]);
		}
		return unlockedDressesData;
	}
	
	public void OnYeeHaw() {
		// Disabling first stops further taps while the next scene is opening.
		Enable	= false;
		if (TutorialUtils.CurrentFixedStep < TutorialViewDataAndUtils.BTN_STEP._23_Touch_Screen_To_Refill_Health) {
			LogSystem.LogTutorialStage(
				TutorialUtils.IsMissionWildcat ? LogSystem.TUTORIAL_STAGE._15_ch8_xp_screen_to_grave : LogSystem.TUTORIAL_STAGE._13_ch6_xp_screen_to_saloon_screen,
				LogSystem.TUTORIAL_SUBSTAGE._32_wa_shows_up_then_androidback_btn,
				LogSystem.TUTORIAL_ACTION._2_ui_impression,
				LogSystem.TUTORIAL_CLICK_TYPE._41_continue_after_level_up
			);
		}
		if (exit == YeeHawExit.PopSelf) {
			OpenNextScene();
		} else {
			OpenNextScene();
		}
	}

	private	bool	NeedToGoToLevelUpScene()
	{
		if (UserContext.instance == null) return false;
		return UserContext.instance.levelUpTo > 0;
	}
	
	/// <summary>
	/// Checks run in priority order: pending level-up, then missions, then the daily surprise, then
	/// the account notice, and finally the saloon. Only the first match opens.
	/// </summary>
	private	void	OpenNextScene() {
		if (NeedToGoToLevelUpScene()) {
			// A pending level-up with no cached duel result falls back to the saloon.
			if (UserContext.instance == null || UserContext.instance.cachedDuelResultMessage == null) {
				SaloonScene.Open();
				return;
			}
			// When the duel result has no level-up message, one is built and stored on it, so
			// later calls reuse it. Slugs and HP increase come from the last level-up message, or
			// otherwise from the duel result with a fixed HP increase of 40.
			if ( UserContext.instance.cachedDuelResultMessage.NewLevel == null ) {
				LevelUpMessage	cachedLevelUpMsg	= new LevelUpMessage();
				cachedLevelUpMsg.Level	= (short)UserContext.instance.levelUpTo;
				if (UserContext.instance.lastLevelUpMessage != null) {
					cachedLevelUpMsg.Equip_slugs	= UserContext.instance.lastLevelUpMessage.Equip_slugs;
					cachedLevelUpMsg.Wear_slugs		= UserContext.instance.lastLevelUpMessage.Wear_slugs;
					cachedLevelUpMsg.Hp_increase	= UserContext.instance.lastLevelUpMessage.Hp_increase;
				} else {
					cachedLevelUpMsg.Equip_slugs	= UserContext.instance.cachedDuelResultMessage.Equip_slugs;
					cachedLevelUpMsg.Wear_slugs		= UserContext.instance.cachedDuelResultMessage.Wear_slugs;
					cachedLevelUpMsg.Hp_increase	= 40;
				}
				UserContext.instance.cachedDuelResultMessage.NewLevel 
					= cachedLevelUpMsg;
			}
			LevelUpScene.Open(UserContext.instance.cachedDuelResultMessage.NewLevel, LevelUpScene.YeeHawExit.OpenNewScene );
		} else if (NeedToGoToMissionScene()) {
			MissionScene.Open(false);
		} else if (NeedToGoToDailySurprise()) {
			DailySurpriseScene.OpenScene(HNSceneManager.SCENE_TRANSITION.RIGHT_TO_LEFT, true);
			// ForceBusy is set only on the daily-surprise path, after that scene has been opened.
			HNPlayerStateManager.ForceBusy	= true;
		} else if (DuelResult.NeedToGoToAccountManageScene()) {
			AccountManageScene.Open(AccountUtils.SITUATION.CROSS_PLATFORM_NOTICE_AFTER_DUEL_RESULTS);
		} else {
			SaloonScene.Open();
		}
	}

	private bool NeedToGoToDailySurprise() {
		if (UserContext.instance.afterOnePlay && UserContext.instance.dailySurpriseItem != null) {
			return true;
		}
		return false;
	}

	private	bool	NeedToGoToMissionScene() {
		// Only the two contexts are null-checked; missionManager is used without a check.
		if (UserContext.instance == null || DuelContext.instance == null) {
			return false;
		}
		var missionManager = UserContext.instance.missionManager;
		// Any one of the four pending conditions is enough to open the mission scene.
		return (missionManager.hasOldMissionData || missionManager.pendingMissionRewardInfo != null || missionManager.pendingMissionRankUpInfo != null || MissionScene.needAskForNewMissions);
	}
	
	public void OnStoreDress(string slug) {
		// Slugs missing from the collection are ignored. So is everything while the collection has
		// not been built.
		if (unlockedDressesData == null || !unlockedDressesData.ContainsKey(slug)) {
			return;
		}
		string fileName = unlockedDressesData[slug].ToString();
		// A slug whose file name is empty shows an alert and leaves the scene enabled.
		if (fileName.ToString() == string.Empty) {
			AlertDialogModule.Alert(
				cancelButton:HNStrings.Get(HNString._0_ok),
				title:HNStrings.Get(HNString._30_unavailable),
				message:HNStrings.Get(HNString._31_its_on_final_steps)
			);
			return;
		}
		Enable	= false;
		GoToStorePopup(slug, fileName);
	}
	
	public void OnStoreDuelItem(string slug) {
		if (unlockedItemsData == null || !unlockedItemsData.ContainsKey(slug)) {
			return;
		}
		string fileName = unlockedItemsData[slug].ToString();
		if (fileName.ToString() == string.Empty) {
			AlertDialogModule.Alert(
				cancelButton:HNStrings.Get(HNString._0_ok),
				title:HNStrings.Get(HNString._30_unavailable),
				message:HNStrings.Get(HNString._31_its_on_final_steps)
			);
			return;
		}
		Enable	= false;
		GoToStorePopup(slug, fileName);
	}
	
	void GoToStorePopup(string slug, string fileName) {
		string popupView = null;
		if (slug != null && fileName != null) {
			// For example, fileName "abc" and slug "x" give "abc-popup?slug=x".
			popupView = string.Format("{0}-popup?slug={1}", fileName, slug);
		}
		if (popupView == null) {
			// This fixed popup path is used whenever either argument is null.
			popupView	= "western-wear-popup?slug=male_hat_hat03_leatheryellow";
		}
		
		// Raises the stored level to the pending level-up before the store opens. The level never
		// drops here.
		if (UserContext.instance.levelUpTo > UserContext.instance.me.Level) {
			UserContext.instance.me.Level = UserContext.instance.levelUpTo;
		}
		StoreScene.Open(popupView, false, true);
	}
	
	public static void Open(
		CityRewardScene.YeeHawExit exit = CityRewardScene.YeeHawExit.OpenNewScene) {
		GameObject go			= Instantiate(Resources.Load(CITY_REWARD_PREFAB_PATH)) as GameObject;
		CityRewardScene	cityrewardscene	= go.GetComponent<CityRewardScene>();
		
		opened			= false;
		
		// The rewards are copied only when a cached duel result exists; otherwise the previous
		// static values remain.
		if (DuelContext.instance != null && DuelContext.instance.cachedDuelResultMessage != null) {
			creds			= DuelContext.instance.cachedDuelResultMessage.Reward_creds;
			products		= DuelContext.instance.cachedDuelResultMessage.Reward_products;
		}

		HNSceneManager.instance.PushScene(cityrewardscene, HNSceneManager.SCENE_TRANSITION.RIGHT_TO_LEFT);
	}
}
