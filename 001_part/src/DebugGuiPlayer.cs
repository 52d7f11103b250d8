/*
 * Lets a debug screen edit a player's name, level, reward, wampum, silver, gender, starting items
 * and tutorial step, then sends the result through socketManager. The Player setter keeps a copy
 * of the starting values in oldPlayer. Popup handlers and list selections then change player and
 * the tutorial fields. Popup confirms and the reset toggle end with UpdateView, which rebuilds the
 * currentData table for the stats view. FinalizeDebug runs last: it sets the tutorial step, then
 * picks a per-level finalize method that turns untouched fields into marker values before calling
 * FinalizeConnection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DebugGuiPlayer : HNNGUIiHud, GameManagerDelegate {
	/// <summary>
	/// Starting values for a player finalized through FinalizeLvl2Player; they are cast to int when
	/// used.
	/// </summary>
	static float DEFAULT_INITIAL_GOLD = 1000f;
	static float DEFAULT_INITIAL_WAMPUM = 50f;
	static float DEFAULT_INITIAL_BOUNTY = 120f;

	/// <summary>
	/// Step value meaning the player starts before the tutorial. It is also the additionalSteps key
	/// for that option's label, so additionalSteps must hold it or the lookups throw
	/// KeyNotFoundException.
	/// </summary>
	static int BEFORE_TUTORIAL = -1;
	DebugGuiPlayerStatsViewController playerController;
	Dictionary<int, string> additionalSteps = new Dictionary<int, string>();

	/// <summary>
	/// Steps offered in the tutorial list: lvl1Steps for a level 1 player, lvl2Steps for every
	/// other level.
	/// </summary>
	List<TutorialUtils.TUTORIAL_FIXED_STEPS> lvl1Steps = new List<TutorialUtils.TUTORIAL_FIXED_STEPS>();
	List<TutorialUtils.TUTORIAL_FIXED_STEPS> lvl2Steps = new List<TutorialUtils.TUTORIAL_FIXED_STEPS>();
	/// <summary>
	/// Selected tutorial step as its list label and as its number; FinalizeTutorial writes the
	/// number to TutorialUtils.CurrentFixedStep.
	/// </summary>
	string currentTutorialStep;
	int currentTutorialStepValue;
	int originalTutorialStep;

	[HideInInspector]
	public DebugGui debugGui;
	
	HNPlayer player = null;
	/// <summary>
	/// Copy of the values player had when assigned through Player; the finalize methods compare
	/// against it to tell edited fields from untouched ones.
	/// </summary>
	HNPlayer oldPlayer = null;
	/// <summary>
	/// Gender last chosen in the list; the finalize methods set Is_female from it, so "Female"
	/// means female and any other value means male.
	/// </summary>
	string gender;
	bool resetPlayer;
	public bool showTutorialOptions = true;
	
	DEBUG_SET_ITEMS_CODE itemOption;
	EDITED_FIELD currentlyEditedValue;
	DebugGuiSocketManager socketManager;

	#region GameManagerDelegate implementation	
	/// <summary>
	/// The delegate callbacks are empty, and IsLoggedIn always reports false.
	/// </summary>
	public void OnConnected(BaseSocketGameManager sm, bool b){}
	public void OnConnectedFailed(BaseSocketGameManager sm,Exception	e){}
	public void OnDisconnected(BaseSocketGameManager sm, Exception e, bool b){}
	public bool IsLoggedIn(){ return false; }
	#endregion

	public void InitConnection() {	
		socketManager.InitConnection();
	}

	public void FinalizeDebug() {
		if (player == null) {
			HNDebug.Log("[Debug] No player? Fail silently");
			return;
		}
		
		// A reset overrides the edits with level 1 before the tutorial, which also makes the level
		// check below return early.
		if (resetPlayer) {
			currentTutorialStepValue = BEFORE_TUTORIAL;
			player.Level = 1;
		}
		FinalizeTutorial();
		// && binds tighter than ||, so this returns for level 1 before the tutorial, or when level
		// 1 stayed level 1. Only a player lowered to level 1 with a tutorial step goes on to
		// FinalizeLvl1Player.
		if(currentTutorialStepValue == BEFORE_TUTORIAL && player.Level==1 || player.Level==1 && oldPlayer.Level==1) {
			return;
		}

		switch (player.Level) {
		case 1:
			FinalizeLvl1Player();
			break;
		case 2:
			FinalizeLvl2Player();
			break;
		default:
			FinalizeAdvancedPlayer();
			break;
		}
	}

	/// <summary>
	/// Sets name, bounty, wampum and money to the marker values that PlayerHasChanged treats as
	/// unchanged. It then gives the gender's default dressing with the rusty-revolver weapon; the
	/// second FinalizeConnection argument says whether gender changed.
	/// </summary>
	void FinalizeLvl1Player() {
		player.Name = null;
		player.Bounty = 0;
		player.Wampum = -1;
		player.Money = -1;
		
		Hashtable defaultDressing = GameUtils.GetDefaultDressing(player.Is_female);
		defaultDressing["weapon"] = "rusty-revolver";
		player.Dressing = MiniJSON.JsonEncodeToBinary(defaultDressing);

		socketManager.FinalizeConnection(player,  oldPlayer.Is_female!=player.Is_female, DEBUG_SET_ITEMS_CODE.USE_DEFAULT_ITEMS);
	}

	/// <summary>
	/// The dummy first step is finalized like a higher-level player and EAT like level 1. Any other
	/// step gets a fresh level 2 start with the fixed starting values and default dressing.
	/// </summary>
	void FinalizeLvl2Player() {
		if (currentTutorialStepValue == (int) TutorialUtils.TUTORIAL_FIXED_STEPS.DUMMY_TUTORIAL_FIRST_STEP) {
			FinalizeAdvancedPlayer();
			return;
		}
		if (currentTutorialStepValue == (int) TutorialUtils.TUTORIAL_FIXED_STEPS.EAT) {
			FinalizeLvl1Player();
			return;
			
		}
		player.Is_female = gender == "Female";
		// An empty name is replaced by "Player " plus the hash of the Unix time joined to a random
		// number from 1 to 999.
		if (player.Name == string.Empty) {
			string uniqueName = Misc.UnixEpoch(System.DateTime.Now) + "-" + UnityEngine.Random.Range(1, 1000);
			player.Name = "Player " + uniqueName.GetHashCode();
		}	
		// A name equal to the old one becomes null, the marker for an unchanged name.
		if (oldPlayer.Name == player.Name) {
			player.Name = null;
		}

		player.Bounty = (int)DEFAULT_INITIAL_BOUNTY;
		player.Wampum = (int) DEFAULT_INITIAL_WAMPUM;
		player.Money = (int)DEFAULT_INITIAL_GOLD;

		Hashtable defaultDressing = GameUtils.GetDefaultDressing(player.Is_female);
		defaultDressing["weapon"] = "rusty-revolver";
		player.Dressing = MiniJSON.JsonEncodeToBinary(defaultDressing);

		socketManager.FinalizeConnection(player , oldPlayer.Is_female!=player.Is_female, DEBUG_SET_ITEMS_CODE.USE_DEFAULT_ITEMS);
	}
	
	/// <summary>
	/// Each field still equal to oldPlayer is set to its marker (name null, level 0, bounty 0,
	/// wampum and money -1), so FinalizeConnection gets only edited fields. Dressing stays null
	/// unless gender changed or default items were chosen.
	/// </summary>
	void FinalizeAdvancedPlayer() {
		HNDebug.Log("[Debug Finalize] FinalizeAdvancedPlayer");	

		
		player.Is_female = gender == "Female";
		player.Dressing = null;

		if (player.Name == string.Empty) {
			string uniqueName = Misc.UnixEpoch(System.DateTime.Now) + "-" + UnityEngine.Random.Range(1, 1000);
			player.Name = "Player " + uniqueName.GetHashCode();
		}
		if (oldPlayer.Name == player.Name) {
			player.Name = null;
		}
		
		if (oldPlayer.Level == player.Level) {
			player.Level = 0;
		}
		if (oldPlayer.Bounty == player.Bounty) {
			player.Bounty = 0;
		}
		if (oldPlayer.Wampum == player.Wampum) {
			player.Wampum = -1;
		}

		if (oldPlayer.Is_female != player.Is_female) {
			// use same weapon in case one is available
			Hashtable defaultDressing = GameUtils.GetDefaultDressing(player.Is_female);
			// A null weapon in DressDict falls back to rusty-revolver.
			defaultDressing["weapon"] = player.DressDict["weapon"]==null ? "rusty-revolver" : player.DressDict["weapon"];
			player.Dressing = MiniJSON.JsonEncodeToBinary(defaultDressing);
		}

		if (oldPlayer.Money == player.Money) {
			player.Money = -1;
		}
		
		// Default items replace any dressing set above, including the one built for a gender
		// change.
		if (itemOption == DEBUG_SET_ITEMS_CODE.USE_DEFAULT_ITEMS) {
			Hashtable defaultDressing = GameUtils.GetDefaultDressing(player.Is_female);
			defaultDressing["weapon"] = "rusty-revolver";
			player.Dressing = MiniJSON.JsonEncodeToBinary(defaultDressing);
		}
		
		// Avoid player reload, but only if gender is same
		if (!PlayerHasChanged(player) && itemOption == DEBUG_SET_ITEMS_CODE.RUN_WITH_CURRENT_ITEMS && oldPlayer.Is_female == player.Is_female) {
			return;
		}
		
		socketManager.FinalizeConnection(player,  oldPlayer.Is_female!=player.Is_female, itemOption);
	}
	
	/// <summary>
	/// Reads the markers written by FinalizeAdvancedPlayer, and any field off its marker counts as
	/// changed. For example, a level 5 player with only silver edited from 300 to 500 keeps Money
	/// at 500, so this returns true.
	/// </summary>
	bool PlayerHasChanged(HNPlayer player) {
		if (player.Name != null) { return true; }
		if (player.Level != 0) { return true; }
		if (player.Bounty != 0) { return true; }
		if (player.Wampum != -1) { return true; }
		if (player.Money != -1) { return true; }
		
		return false;
	}
	
	/// <summary>
	/// Sets tutorial progress before the per-level finalize runs. An ended tutorial stores the step
	/// after LAST. Before-tutorial resets the stored tutorial prefs and sends a reset. Any other
	/// choice stores the chosen step (set one lower, then incremented) and sends the tutorial
	/// steps.
	/// </summary>
	void FinalizeTutorial() {
		if (ShouldEndTutorial()) {
			TutorialUtils.CurrentFixedStep = (int) TutorialUtils.TUTORIAL_FIXED_STEPS.LAST;
			TutorialUtils.CurrentFixedStep++;
			return;
		}

		if (currentTutorialStepValue == BEFORE_TUTORIAL) {
			TutorialUtils.ResetPrefs();
			socketManager.FinalizeConnectionForReset();
			return;
		}

		TutorialUtils.CurrentFixedStep = currentTutorialStepValue-1;
		TutorialUtils.CurrentFixedStep++;

		if (player.Level == 2
			&& currentTutorialStepValue == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.DUMMY_TUTORIAL_FIRST_STEP)
			return;
		
		socketManager.FinalizeConnectionForTutorialSteps();
	}
	
	/// <summary>
	/// Ends the tutorial for levels at or above TutorialUtils.LEVEL_NO_TUTORIAL unless the dummy
	/// first step is chosen, and for level 2 with the dummy first step. It never ends the tutorial
	/// during a reset.
	/// </summary>
	bool ShouldEndTutorial() {
		if (resetPlayer) {
			return false;
		}

		if (player.Level >= TutorialUtils.LEVEL_NO_TUTORIAL && currentTutorialStepValue != (int) TutorialUtils.TUTORIAL_FIXED_STEPS.DUMMY_TUTORIAL_FIRST_STEP) {
			return true;
		}
		
		if (player.Level == 2 
			&& currentTutorialStepValue == (int) TutorialUtils.TUTORIAL_FIXED_STEPS.DUMMY_TUTORIAL_FIRST_STEP) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True once socketManager has no finalize in progress.
	/// </summary>
	public bool IsFinalized() {
		return !socketManager.isFinalizing;
	}
	/// <summary>
	/// Does nothing until Player has been assigned, since currentData reads player's fields.
	/// </summary>
	public void UpdateView() {
		if (player == null) {
			return;
		}

		viewController.LoadData(currentData);
	}

	/// <summary>
	/// Write-only: copies name, level, bounty, wampum, gender and money into oldPlayer, but not
	/// dressing. A level 1 player for whom TutorialUtils.IsLevel1 is false starts on the
	/// before-tutorial option.
	/// </summary>
	public HNPlayer Player {
		set { 
			player = value;
			oldPlayer = new HNPlayer();
			oldPlayer.Name = player.Name;
			oldPlayer.Level = player.Level;
			oldPlayer.Bounty = player.Bounty;
			oldPlayer.Wampum = player.Wampum;
			oldPlayer.Is_female = player.Is_female;
			oldPlayer.Money = player.Money;
			if (player.Level == 1 && TutorialUtils.IsLevel1==false) {
				currentTutorialStep = additionalSteps[BEFORE_TUTORIAL];
				currentTutorialStepValue = BEFORE_TUTORIAL;
			}
		}
	}

	/// <summary>
	/// Level 1 lists the before-tutorial label, then lvl1Steps by enum name; other levels list
	/// lvl2Steps only. These names must parse back through Enum.Parse in OnSelectionChange.
	/// </summary>
	public List<string> currentTutorialData {
		get {
			var tutorialsList = new List<string>();
			List<TutorialUtils.TUTORIAL_FIXED_STEPS> stepsToAdd = lvl2Steps;
			if (player.Level == 1) {
				tutorialsList.Add(additionalSteps[BEFORE_TUTORIAL]);
				stepsToAdd = lvl1Steps;
			}
			foreach(TutorialUtils.TUTORIAL_FIXED_STEPS step in stepsToAdd) {
				string name = "" + Enum.ToObject(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS), step);
				tutorialsList.Add(name);
			}
			return tutorialsList;
		}
	}
	
	/// <summary>
	/// Null for levels above 1 unless reset is on; LoadData hides the help label on null.
	/// </summary>
	public string currentHelpMessage { 
		get {
			if (resetPlayer) {
				return "When \"Reset account\",\n\n you can't modify\n\naccount information";
			}
			if (player.Level > 1) {
				return null;	
			}
			return "You are \"Level 1\"\n\nTo edit account information\n\nchange \"Level\" to higher";
		}
	}
	
	// What DebugGuiPlayerStatsViewController.LoadData shows: the player's fields, the item and
	// gender choices, the tutorial steps and the help text.
	Hashtable currentData {
		get {
			List<string> itemOptions = new List<string>();
			foreach (DEBUG_SET_ITEMS_CODE eVal in Enum.GetValues(typeof(DEBUG_SET_ITEMS_CODE))) {
				itemOptions.Add("" + Enum.ToObject(typeof(DEBUG_SET_ITEMS_CODE), eVal));
			}

			Hashtable data = new Hashtable();
			data["itemOptions"] = itemOptions;
			data["itemSelection"] = "" + Enum.ToObject(typeof(DEBUG_SET_ITEMS_CODE), itemOption);
			data["genderSelection"] = player.Is_female ? "Female" : "Male";
			// Never null here, because LoadData reads the name's Length.
			data["name"] = player.Name ?? string.Empty;
			data["level"] = player.Level;
			data["reward"] = player.Bounty;
			data["gold"] = player.Money;
			data["wampum"] = player.Wampum;
			data["resetPlayer"] = resetPlayer;
			data["tutorialOptions"] = currentTutorialData;
			data["tutorialSelection"] = currentTutorialStep;
			data["showTutorialOptions"] = showTutorialOptions;
			data["helpString"] = currentHelpMessage;
			return data;
		}
	}
	
	public void ShowPopup(string varName, string currentValue) {
		debugGui.debugGuiPopup.ShowPopup(varName, currentValue);
	}
	
	/// <summary>
	/// Each of these handlers records which field the popup edits, so OnConfirmPopup knows where to
	/// write the value; money is shown as "Silver".
	/// </summary>
	public void OnPlayerName() {		
		currentlyEditedValue = EDITED_FIELD.PLAYER_NAME;
		ShowPopup("Player Name", player.Name);
	}
	public void OnLevel() {
		currentlyEditedValue = EDITED_FIELD.PLAYER_LEVEL;
		ShowPopup("Level", player.Level.ToString());
	}
	public void OnReward() {		
		currentlyEditedValue = EDITED_FIELD.PLAYER_REWARD;
		ShowPopup("Reward", player.Bounty.ToString());
	}
	public void OnWampum() {		
		currentlyEditedValue = EDITED_FIELD.PLAYER_WAMPUM;
		ShowPopup("Wampum", player.Wampum.ToString());
	}

	public void OnGold() {
		currentlyEditedValue = EDITED_FIELD.PLAYER_GOLD;
		ShowPopup("Silver", player.Money.ToString());
	}
	
	/*
	 * Button events
	 */
	public void OnResetPlayer() {
		// While reset is on, the stats view covers the fields, and FinalizeDebug ignores the
		// edits.
		resetPlayer = !resetPlayer;
		UpdateView();
	}
	
	public void OnCancelPopup() {
		currentlyEditedValue = EDITED_FIELD.NONE;
	}
	public void OnConfirmPopup() {
		
		string popupValue = debugGui.debugGuiPopup.latestValue;
		float numberValue;
		// A failed parse leaves numberValue 0, so text such as "abc" writes 0 to silver and
		// wampum, and 1 to level and reward, which are clamped to at least 1. Fractions truncate:
		// "2.7" sets level 2.
		float.TryParse(popupValue, out numberValue);
		
		switch (currentlyEditedValue) {
		case EDITED_FIELD.PLAYER_GOLD:
			player.Money = (int) numberValue;
			break;
		case EDITED_FIELD.PLAYER_LEVEL:
			player.Level = (int) Mathf.Max(numberValue, 1f);
			// Levels above 2 keep the tutorial step. Dropping to level 1 from EAT or later moves
			// to before the tutorial; going to level 2 from a step before EAT moves to the dummy
			// first step.
			if (player.Level > 2) {
				break;
			}
			if (player.Level == 1 && currentTutorialStepValue >= (int)TutorialUtils.TUTORIAL_FIXED_STEPS.EAT) {
				currentTutorialStep = additionalSteps[BEFORE_TUTORIAL];
				currentTutorialStepValue = BEFORE_TUTORIAL;

			} else if (player.Level == 2 
				&& currentTutorialStepValue < (int) TutorialUtils.TUTORIAL_FIXED_STEPS.EAT) {
				currentTutorialStep = "" + Enum.ToObject(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS), TutorialUtils.TUTORIAL_FIXED_STEPS.DUMMY_TUTORIAL_FIRST_STEP);
				currentTutorialStepValue = (int) TutorialUtils.TUTORIAL_FIXED_STEPS.DUMMY_TUTORIAL_FIRST_STEP;
			}
			break;
		case EDITED_FIELD.PLAYER_NAME:
			player.Name = popupValue;
			break;
		case EDITED_FIELD.PLAYER_REWARD:
			player.Bounty = (int) Mathf.Max(numberValue, 1f);
			break;
		case EDITED_FIELD.PLAYER_WAMPUM:
			player.Wampum = (int) numberValue;
			break;
		default:
			break;
		}
		currentlyEditedValue = EDITED_FIELD.NONE;
		UpdateView();
	}
	
	public void OnSelectionChange(string item) {
		if (!Enable) { 
			return;
		}
		// UIPopupList.current tells which list fired, and each list writes its own field.
		if (UIPopupList.current == playerController.itemOptions) {
			// Matches by substring of the enum name; any item matching neither default nor
			// no-items selects RUN_WITH_CURRENT_ITEMS.
			if (item.Contains("" + Enum.ToObject(typeof(DEBUG_SET_ITEMS_CODE), (int) DEBUG_SET_ITEMS_CODE.USE_DEFAULT_ITEMS))) {
				itemOption = DEBUG_SET_ITEMS_CODE.USE_DEFAULT_ITEMS;
			} else if (item.Contains("" + Enum.ToObject(typeof(DEBUG_SET_ITEMS_CODE), (int) DEBUG_SET_ITEMS_CODE.USE_NO_ITEMS))) {
				itemOption = DEBUG_SET_ITEMS_CODE.USE_NO_ITEMS;
			} else {
				itemOption = DEBUG_SET_ITEMS_CODE.RUN_WITH_CURRENT_ITEMS;
			}
		} else if (UIPopupList.current == playerController.genderOptions) {
			gender = item;
			player.Is_female = gender == "Female";
		} else if (UIPopupList.current == playerController.tutorialStartOptions) {
			currentTutorialStep = item;
			if (item == additionalSteps[BEFORE_TUTORIAL]) {
				currentTutorialStepValue = BEFORE_TUTORIAL;
			} else {
				// Enum.Parse throws ArgumentException for a label that is not a
				// TUTORIAL_FIXED_STEPS name.
				currentTutorialStepValue = (int) (TutorialUtils.TUTORIAL_FIXED_STEPS) Enum.Parse(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS), currentTutorialStep);
			}
		}
	}
}
