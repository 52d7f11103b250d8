/*
 * Runs the level-up screen. Open instantiates the prefab, hands it the LevelUpMessage and exit
 * choice, and pushes it onto the scene stack. In Start, the scene turns the message into a table
 * (level, HP increase, unlocked items, dresses and functions) for LevelUpViewController.LoadData,
 * then copies the new level, bounty and energy into UserContext.instance.me. Button clicks come
 * back through the Messenger UI_EVENT_WITH_PARAM event and either leave for the next scene or open
 * the store popup for an unlocked item. When gifts are attached, SceneDidAppear adds them to the
 * inventory and shows a gift dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public partial class LevelUpScene : HNNGUIScene
{
	/// <summary>
	/// Exit choice stored by Open; NONE and LOBBY are aliases of the same two values.
	/// </summary>
	public enum YeeHawExit
	{
		PopSelf,
		OpenNewScene,
		NONE = PopSelf,
		LOBBY = OpenNewScene
	}
	
	/// <summary>
	/// Static, so PrepareStaticData builds it once and every instance of the scene shares it. It
	/// reaches the view under "funcs_to_localize".
	/// </summary>
	private static List<TutorialUtils.LOCKED_BUTTONS> funcsToLocalize;
	private LevelUpMessage levelInfo;
	/// <summary>
	/// While this is false and the last level-up message has gifts, the OK and store buttons are
	/// ignored by HandleUIEventWithParam.
	/// </summary>
	public bool canClickOK = false;
	private YeeHawExit exit;
	private GiftController giftDialog;
	/// <summary>
	/// Kept after PopulateData so the store buttons can look up the file name for a clicked slug.
	/// </summary>
	private Hashtable unlockedItemsData;
	private Hashtable unlockedDressesData;
	public AudioClip levelUpSound;
	
	private void PrepareStaticData()
	{
		if (funcsToLocalize != null)
			return;
		funcsToLocalize = new List<TutorialUtils.LOCKED_BUTTONS> ();
		funcsToLocalize.Add(TutorialUtils.LOCKED_BUTTONS.Race);
		funcsToLocalize.Add(TutorialUtils.LOCKED_BUTTONS.StoreControl);
	}
	
	#region AddEventListener & RemoveEventListener
	public override void AddEventListener()
	{
		Messenger.MarkAsPermanent(MessengerEventType.UI_EVENT_WITH_PARAM);
		Messenger.AddListener<string, string>(MessengerEventType.UI_EVENT_WITH_PARAM, HandleUIEventWithParam);
	}
	
	public override void RemoveEventListener()
	{
		Messenger.RemoveListener<string, string>(MessengerEventType.UI_EVENT_WITH_PARAM, HandleUIEventWithParam);
	}
	#endregion
	
	//a function that can handle events that have 1 or more params,like "Race - 1",means the event "Race",with the param 1
	public void HandleUIEventWithParam(string methodName, string param)
	{
		// methodName is the middle part of the clicked object's name and param is the third part,
		// or empty, as split by LevelUpViewController.OnClickWithParam.
		switch (methodName)
		{
		case "OK":
			// Every case applies the same gate: the click goes through if canClickOK is set, or if
			// there is no level-up message or it has no gifts.
			if (canClickOK || 
			    UserContext.instance.lastLevelUpMessage == null || 
			    UserContext.instance.lastLevelUpMessage.Gifts == null)
				OnYeeHaw();
			break;
		case "StoreDuelItem":
			if (canClickOK || 
			    UserContext.instance.lastLevelUpMessage == null || 
			    UserContext.instance.lastLevelUpMessage.Gifts == null)
				OnStoreDuelItem(param);
			break;
		case "StoreDress":
			if (canClickOK || 
			    UserContext.instance.lastLevelUpMessage == null || 
			    UserContext.instance.lastLevelUpMessage.Gifts == null)
				OnStoreDress(param);
			break;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		
		// Set here and cleared in OnDestroy, so it covers the whole life of the scene.
		AppController.instance.dontNavigateWhenGameResumed = true;
		
		PrepareStaticData();
		// Paired with UnmarkBusy in OnDestroy.
		HNPlayerStateManager.MarkBusy();
		needMyDetailTab = false;
	}
	
	public void OnDestroy()
	{
		UserContext.instance.levelUpTo = 0;
		
		AppController.instance.dontNavigateWhenGameResumed = false;
		HNPlayerStateManager.UnmarkBusy();
	}
	
	public void Start()
	{
		LogTutorial();
		PlaySound();
		
		// Open assigns levelInfo right after Instantiate, so it is available here in Start.
		// PopulateData and UpdateUserContext both read it.
		viewController.LoadData(PopulateData());
		UpdateUserContext();
		needMyDetailTab = false;
	}
	
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		HNSceneManager.instance.PopAllHiddenScenes();
		AppController.instance.DidReceiveMemoryWarning();

		// Gifts on the level-up message come first. Otherwise, gifts waiting in the mission
		// manager are copied into lastLevelUpMessage, which is created if absent, so ShowGiftPopUp
		// reads them from one place.
		if(levelInfo != null && 
		   UserContext.instance.lastLevelUpMessage != null && 
		   UserContext.instance.lastLevelUpMessage.Gifts != null)
		{
			ShowGiftPopUp();
		}
		else if (UserContext.instance.missionManager.pendingMissionLevelUpInfo != null && 
		         UserContext.instance.missionManager.pendingMissionLevelUpInfo.levelUpInfo != null && 
		         UserContext.instance.missionManager.pendingMissionLevelUpInfo.levelUpInfo.Gifts != null)
		{
			if(UserContext.instance.lastLevelUpMessage == null)
			{
				UserContext.instance.lastLevelUpMessage = new LevelUpMessage();
				UserContext.instance.lastLevelUpMessage.Gifts = UserContext.instance.missionManager.pendingMissionLevelUpInfo.levelUpInfo.Gifts;
			}
			else
			{
				UserContext.instance.lastLevelUpMessage.Gifts = UserContext.instance.missionManager.pendingMissionLevelUpInfo.levelUpInfo.Gifts;
			}
			ShowGiftPopUp();
		}
	}
	
	/// <summary>
	/// Each gift adds its Qty to the matching user item unless that item is consumed instantly. It
	/// is then merged into secondaryItems by slug: an existing entry's Qty grows, otherwise the
	/// gift entry itself is added. UserContext is saved once per gift.
	/// </summary>
	private void ShowGiftPopUp()
	{
		GameObject go = Instantiate(Resources.Load("NGUI/LevelUp/Gift")) as GameObject;
		giftDialog = go.GetComponent<GiftController>();
			
		// After the loop, slug holds the last gift's slug, and only that one goes to the dialog;
		// with no gifts it stays empty.
		string slug = "";
		foreach(TItemDesc item in UserContext.instance.lastLevelUpMessage.Gifts)
		{
			HNDebug.Log("    item->>>>>>" + item.Slug);
			slug=item.Slug;
			if (UserContext.instance.itemDict != null && 
			    UserContext.instance.itemDict[slug] != null) 
			{
				TItem userItem = UserContext.instance.itemDict[slug];
				if (userItem.Consume_type != ITEM_CONSUME_TYPE.INSTANT)
					userItem.Owned_qty += item.Qty; //if it's an instant use item then no need to increment the inventory.
			}
			
			if (item!= null)
			{
				UserContext.instance.Save();

				bool find=false;
				foreach(TItemDesc titem in UserContext.instance.secondaryItems )
				{
					if( titem.Slug == item.Slug)
					{
						find = true; 
						titem.Qty = titem.Qty + item.Qty;						
						break;
					}
				}
				if(!find)
					UserContext.instance.secondaryItems.Add(item);
			}
		}
		
		if (giftDialog != null)
		{
			Hashtable gift_item = new Hashtable();
			gift_item["slug"] = slug;
			gift_item["desc"] = "";
			gift_item["item_name"] = "";
			gift_item["levelupscene"] = this;
			
			giftDialog.LoadData(gift_item);
		}
		
	}
	#region Initialization

	private void LogTutorial()
	{
		// The tutorial stage is logged only when the fixed step is exactly 24.
		if(TutorialUtils.CurrentFixedStep == 24)
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ELEVEN_TO_LVL_6, LogSystem.TUTORIAL_SUBSTAGE.POPUP);
	}
	
	private void PlaySound()
	{
		AudioController.PlaySoundClip(levelUpSound, AppController.instance.gameObject, true);
	}

	private void UpdateUserContext()
	{
		UserContext.instance.me.Level = levelInfo.Level;
		UserContext.instance.me.Collected_level_bounty = levelInfo.Collected_bounty;
		UserContext.instance.me.Energy = levelInfo.Current_energy;
	}

	private Hashtable PopulateData()
	{
        // LevelUpViewController.LoadData reads "level" and "hp_key" for its labels and the three
        // "unlocked_" tables for groups. InitUnlockedFuncsData reads "level" back from this table,
        // so it must be set first.
        Hashtable data = new Hashtable() { { "level", levelInfo.Level } };
		
		data["unlocked_items"] = InitUnlockedItemsData();
		
		data["unlocked_dresses"] = InitUnlockedDressesData();
		
		data["unlocked_funcs"] = InitUnlockedFuncsData(data);
		
		data["funcs_to_localize"] = funcsToLocalize;

        data["hp_key"] = levelInfo.Hp_increase;

        return data;
	}

   	private Hashtable InitUnlockedItemsData()
	{
		// A missing or non-object JSON value becomes an empty table, which CreateGroup skips.
		Hashtable originalData=MiniJSON.JsonDecodeFromBinary(levelInfo.Equip_slugs) as Hashtable;
		if (originalData == null)
			originalData = new Hashtable();
		unlockedItemsData = originalData;
		return originalData;
	}
	
	private Hashtable InitUnlockedDressesData()
	{
		Hashtable originalData=MiniJSON.JsonDecodeFromBinary(levelInfo.Wear_slugs) as Hashtable;
		if (originalData == null)
			originalData = new Hashtable();
		unlockedDressesData = new Hashtable();
		// Keys with the other gender's prefix are dropped, and keys with neither prefix are kept
		// for both. Example: for a male player "female_hat_x" is skipped and "male_hat_x" is kept.
		foreach (string key in originalData.Keys)
		{
			if (UserContext.instance.me.Is_female && key.StartsWith("male"))
			{
				continue;
			}
			if (!UserContext.instance.me.Is_female && key.StartsWith("female"))
			{
				continue;
			}
			unlockedDressesData.Add(key, originalData[key]);
		}

		return unlockedDressesData;
	}

	// The functions whose unlock level (TutorialUtils.NEW_FUNC_UNLOCKED_LEVELS) is the level just
	// reached, each with the text LevelUpFuncGroup shows for it.
	private Hashtable InitUnlockedFuncsData(Hashtable data)
	{
		Hashtable unlockedFuncsData = new Hashtable();
		// Convert.ToInt32 reads the boxed level whatever numeric type it was stored as.
		int level = Convert.ToInt32(data["level"]);
		foreach (TutorialUtils.LOCKED_BUTTONS func in TutorialUtils.NEW_FUNC_UNLOCKED_LEVELS.Keys)
		{
			if (Convert.ToInt32(TutorialUtils.NEW_FUNC_UNLOCKED_LEVELS[func]) == level)
			{
				unlockedFuncsData.Add(func, TutorialUtils.GetNewFuncDesc(func));
			}
		}
		return unlockedFuncsData;
	}
	#endregion Initialization

	#region YesHaw Button

	public void OnYeeHaw()
	{
		Enable = false;
		UserContext.instance.levelUpTo = 0;
		// The click is logged only before fixed step 23, and IsMissionWildcat picks which stage is
		// logged.
		if (TutorialUtils.CurrentFixedStep < 23)
		{
			LogSystem.LogTutorialStage(TutorialUtils.IsMissionWildcat? LogSystem.TUTORIAL_STAGE.DUEL_LEVELUP_SCENE : LogSystem.TUTORIAL_STAGE.ELEVEN_LEVELUP_SCENE,
			                          LogSystem.TUTORIAL_SUBSTAGE.POPUP, 
			                          LogSystem.TUTORIAL_ACTION.BUTTON_CLICK, 
			                          LogSystem.TUTORIAL_CLICK_TYPE.SUBMIT);
        }
        if (exit == YeeHawExit.PopSelf)
            OpenNextScene();
        else
            OpenNextScene();
	}

	private void OpenNextScene()
	{
		// The order decides the destination: pending mission work wins over account management,
		// and the saloon is the fallback.
		if (NeedToGoToMissionScene())
		{
			MissionScene.Open(false);
		}
		else if (DuelResult.NeedToGoToAccountManageScene())
		{
			AccountManageScene.Open(AccountUtils.SITUATION.REWARD);
		}
		else
		{
			SaloonScene.Open();
		}
	}
	
	private bool NeedToGoToMissionScene()
	{
		// Both contexts must exist; otherwise the mission scene is not chosen.
		if(UserContext.instance == null || DuelContext.instance == null)
			return false;
		
		MissionManager missionManager = UserContext.instance.missionManager;
		
		return missionManager.hasOldMissionData || 
                missionManager.pendingMissionRewardInfo != null ||
                missionManager.pendingMissionRankUpInfo != null ||
                MissionScene.needAskForNewMissions;
	}
	#endregion YesHaw Button

	#region Buttons

	public void OnStoreDress(string slug)
	{
        // Store buttons do nothing before fixed tutorial step 26; GoToStorePopup repeats the same
        // check.
        if (TutorialUtils.currentFixedStep < 26)
            return;
		
		// Only slugs shown as unlocked dresses are accepted. The stored value is the store file
		// name, and an empty one shows the can't-buy alert instead of the store.
		if (unlockedDressesData == null || !unlockedDressesData.ContainsKey(slug))
			return;
		string file=unlockedDressesData[slug].ToString();
		
		if (file.ToString() == string.Empty)
		{
			AlertDialogModule.Alert (
				HNStrings.Get(HNString.SORRY__Title),
                HNStrings.Get(HNString.YOU_CANT_BUY_THIS_FOR_NOW__desc),
                HNStrings.Get(HNString.OK),
				string.Empty
				);
		}
		else
		{
			Enable = false;
			GoToStorePopup(slug,file);
		}
	}

	public void OnStoreDuelItem(string slug)
	{
        if (TutorialUtils.currentFixedStep < 26)
            return;
		
		// Same flow as OnStoreDress, but looked up in the unlocked weapons table.
		if (unlockedItemsData == null || !unlockedItemsData.ContainsKey(slug))
			return;
		
		string file=unlockedItemsData[slug].ToString();
		if (file.ToString() == string.Empty)
		{
			AlertDialogModule.Alert (
                HNStrings.Get(HNString.SORRY__Title),
                HNStrings.Get(HNString.YOU_CANT_BUY_THIS_FOR_NOW__desc),
                HNStrings.Get(HNString.OK),
                string.Empty
				);
		}
		else
		{
			Enable = false;
			GoToStorePopup(slug,file);
		}
	}
	#endregion Buttons
	
	private void GoToStorePopup(string slug,string fileName)
	{
        if (TutorialUtils.currentFixedStep < 26)
            return;
		
		string location = null;
		if(slug != null && fileName != null)
		{
			// Example: file "western-wear" with slug "x" gives "western-wear-popup?slug=x". The
			// fixed location below is used only when slug or fileName is null.
			location = fileName + "-popup?slug=" + slug;
		}
		if(location == null)
			location = "western-wear-popup?slug=male_hat_hat03_leatheryellow";
		
		// Raises the player's level to levelUpTo before the store opens; it never lowers it.
		if ( UserContext.instance.levelUpTo > UserContext.instance.me.Level)
			UserContext.instance.me.Level = UserContext.instance.levelUpTo;
		StoreScene.Open(location, false, true);
	}

	public static void Open(LevelUpMessage levelInfo, YeeHawExit exit = YeeHawExit.OpenNewScene)
	{
		// The fields are set right after Instantiate and before the push, so they are in place
		// when Start builds the view data.
		GameObject sceneObject = Instantiate(Resources.Load("NGUI/LevelUp/LevelUpPrefab")) as GameObject;
		LevelUpScene scene = sceneObject.GetComponent< LevelUpScene >();
		scene.levelInfo = levelInfo;
		scene.exit = exit;
		HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.SLIDE_FROM_LEFT);
		
		//if new level reached requires new items to be bought in the store scene
		//when yeehaw button clicked the player will be redirected into store scene with new item visible
		//instead of the items that was bought before
		if (StoreScene.instance != null)
		{
			StoreScene.instance.InitIndexPage();
		}
	}
}
