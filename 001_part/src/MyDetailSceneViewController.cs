/*
 * Renders the own-profile data built by MyDetailScene.UpdatePlayerInfo. It shows labels for name,
 * level, bounty, money, wampum, rank and sign-up date, a safe-box countdown refreshed every
 * second, and a level-bounty progress bar. Unboxing casts such as (int)data["gold"] and
 * (double)data["safebox_timer"] need each value boxed as exactly that type; otherwise LoadData
 * throws.
 */
using UnityEngine;
using System.Collections;
using System;

public class MyDetailSceneViewController : HNViewController
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel rewardLabel;
	public UILabel goldLabel;
	public UILabel wampumLabel;
	public UILabel rankInfoLabel;
	public UILabel rankLevelLabel;
    public UILabel birthLabel;
	public CustomUIButton saveCharaterButton;
	
	public UIFilledSprite collectedRewardBar;
	public UILabel collectedRewardLabel;

    public UISprite getMoreWampumSprite;

	// safe box
	public UILabel safeboxTimerLabel;
	public UISprite safeboxSprite;
	public UISprite moneySprite;
	private double safeboxTimerValue;
	

    public override void LoadData(Hashtable data)
    {
        HNLocalizationUtils.SetUILabelText(nameLabel, data["name"].ToString());
        HNLocalizationUtils.SetUILabelText(levelLabel, data["level"].ToString());
		HNLocalizationUtils.SetUILabelText(rewardLabel, string.Format(HNStrings.Get(HNString.PLAYER_BOUNTY_PATTEN), data["reward"]));
        HNLocalizationUtils.SetUILabelText(goldLabel, Misc.NumberToMoneyFormat((int)data["gold"]));
        HNLocalizationUtils.SetUILabelText(wampumLabel, Misc.NumberToMoneyFormat((int)data["wampum"]));
        HNLocalizationUtils.SetUILabelText(rankInfoLabel, Convert.ToString(data["ranktitle"]));
		
		// The stored value is the input for UpdateSafeboxTimer, which starts at once (delay 0) and
		// then repeats every second.
		safeboxTimerValue = (double)data["safebox_timer"];
		InvokeRepeating("UpdateSafeboxTimer", 0f, 1f);
		
        HNLocalizationUtils.SetUILabelText(rankLevelLabel, string.Format(HNStrings.Get("PLAYERRANKLEVELFORMAT"), Convert.ToInt32(data["ranklevel"])));
        if ((bool)data["showSaveCharacter"] == true)
        {
            this.saveCharaterButton.gameObject.SetActiveRecursively(true);
        }
        else
        {
            this.saveCharaterButton.gameObject.SetActiveRecursively(false);
        }

        // The get-more-wampum hint is visible only while wampum is below the threshold.
        NGUITools.SetActive(getMoreWampumSprite.gameObject, (int)data["wampum"] < MyDetailTabViewController.HIDE_GET_MORE_WAMPUM_SPRITE_TH);
		
		RefreshRewardPart(data);

        HNLocalizationUtils.SetUILabelText(birthLabel, data["sign_up_time"].ToString());
	}

    /// <summary>
    /// A non-empty timer string shows the safe-box sprite in place of the money sprite; an empty
    /// string swaps them back. The label always shows the string, even when it is empty.
    /// </summary>
    void UpdateSafeboxTimer()
    {
		string str = SafeBoxController.GetStoreTimerString(safeboxTimerValue);
		if (str != "") {
			safeboxSprite.spriteName = "safe_box_1";
			safeboxSprite.enabled = true;
			moneySprite.enabled = false;
		} else {
			safeboxSprite.enabled = false;
			moneySprite.enabled = true;
		}
		HNLocalizationUtils.SetUILabelText(safeboxTimerLabel, str);
	}

    /// <summary>
    /// For the label, level 1 shows a fixed maximum of 2000, and levels below the maxLevel config
    /// (default 30) show level_bounty; higher levels leave the label unchanged. The bar always uses
    /// collected_level_bounty divided by level_bounty, clamped to the range 0..1. For example, 1500
    /// of 3000 fills half the bar.
    /// </summary>
    private void RefreshRewardPart(Hashtable data)
    {
        int currentRewardValue = (int)data["collected_level_bounty"];
        int maxRewardValue = (int)data["level_bounty"];
        int level = (int)data["level"];

        if (level == 1)
        {
            HNLocalizationUtils.SetUILabelText(collectedRewardLabel, string.Format(HNStrings.Get(HNString.COLLECTED_REWARD_INFO_PATTERN),
				currentRewardValue.ToString(), 2000));
        }else if (level < AppController.instance.GetIntConfig("maxLevel", 30)) { 
            HNLocalizationUtils.SetUILabelText(collectedRewardLabel, string.Format(HNStrings.Get(HNString.COLLECTED_REWARD_INFO_PATTERN),
				currentRewardValue.ToString(), maxRewardValue.ToString()));
        }
        
        float ratio = (currentRewardValue / (float)maxRewardValue);
        this.collectedRewardBar.fillAmount = Mathf.Clamp01(ratio);
    }

	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		UIEventListener.Get(collider.gameObject).onClick = this.OnClickWithObject;
		UIEventListener.Get(collider.gameObject).onPress = this.OnPressEvent;
	}
}
