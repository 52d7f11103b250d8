/*
 * Fills the player stats screen from the Hashtable built by DebugGuiPlayer.currentData, so the
 * keys read here must match the ones written there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugGuiPlayerStatsViewController : HNViewController {

	public UILabel helpMessage;
	
	public UILabel playerName;
	public UILabel playerLevel;
	public UILabel playerGold;
	public UILabel playerWampum;
	public UILabel playerReward;

	public UIPopupList itemOptions;
	public UIPopupList genderOptions;
	
	public UITexture playerCover;
	public UITexture level1PlayerCover;

	public UIPopupList tutorialStartOptions;
	public UITexture tutorialCover;

	public override void LoadData(Hashtable data) {

		List<string> itemOptionsData = data["itemOptions"] as List<string>;
		// Both popup lists are cleared and refilled on every call, so they always show the latest
		// options.
		itemOptions.items.Clear();
		foreach(string i in itemOptionsData) {
			itemOptions.items.Add(i);
		}
		itemOptions.selection = data["itemSelection"] as string;
		genderOptions.selection = data["genderSelection"] as string;

		string nameValue = data["name"] as string;
		// Names longer than 18 characters show their first 15 plus "...": a 20-character name is
		// shown as 18 characters. A null name would throw here.
		playerName.text = nameValue.Length > 18 ? nameValue.Substring(0, 15) + "..." : nameValue;

		playerLevel.text = "Lvl:" + data["level"];
		playerReward.text = "Reward:" + data["reward"];
		playerGold.text = "Silver:" + data["gold"];
		playerWampum.text = "Wampum:" + data["wampum"];

		// The reset cover hides the fields while reset is on, and the level cover blocks editing
		// below level 2.
		playerCover.gameObject.active = Convert.ToBoolean(data["resetPlayer"]);

		int levelValue = Convert.ToInt32(data["level"]);
		level1PlayerCover.gameObject.active = levelValue < 2;
			
		List<string> tutorialStartOptionsData = data["tutorialOptions"] as List<string>;
		tutorialStartOptions.items.Clear();
		foreach(string option in tutorialStartOptionsData) {
			tutorialStartOptions.items.Add(option);
		}
		tutorialStartOptions.selection = data["tutorialSelection"] as string;
		// The tutorial list is covered when showTutorialOptions is false.
		tutorialCover.gameObject.active = !Convert.ToBoolean(data["showTutorialOptions"]);

		string helpText = data["helpString"] as string;
		if (helpText == null) {
			helpMessage.gameObject.active = false;
		} else {
			helpMessage.gameObject.active = true;
			helpMessage.text = helpText;
		}
	}
}
