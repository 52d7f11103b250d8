/*
 * View for the opponent detail screen. LoadData takes the hashtable built by OpponentDetailScene
 * and fills labels, checkboxes and button locks. It then starts a once-per-second refresh of the
 * safebox timer. The other public methods are called by the scene as server responses and state
 * changes arrive. They keep the checkboxes, the challenge button, the silver label and the energy
 * effect in step with the scene's flags.
 */
using UnityEngine;
using System.Collections;

public class OpponentDetailSceneViewController : HNViewController
{
	public UILabel nameLabel;
    public UILabel levelLabel;
	public UILabel RewardLabel;
	public UILabel goldLabel;

	public UILabel rankInfoLabel;
	public UILabel rankLevelLabel;
    public UILabel stealNeedEnergyLabel;
	public GameObject pickpocket;
	public GameObject safebox;
	public UILabel safeboxTimerLabel;
    public UICheckbox shitlistCheckbox;
	public UICheckbox blockCheckbox;
	public CustomUIButton challengeButton;
    public CustomUIButton stealGoldButton;
	public CustomUIButton sendTelegramButton;
	public CustomUIButton viewRankingButton;
	public CustomUIButton viewShitistButton;
	public GameObject busyLabel;
	
	double safeboxTimerValue;
	
	/// <summary>
	/// Values are unboxed by direct cast: "gold" must hold an int, "safebox_timer" a double and the
	/// flag keys bools. A missing key or another type throws.
	/// </summary>
	public override void LoadData(Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(nameLabel, data["name"].ToString());
		HNLocalizationUtils.SetUILabelText(levelLabel, data["level"].ToString());
		HNLocalizationUtils.SetUILabelText(RewardLabel, 
		                                   string.Format(HNStrings.Get(190), data["reward"]));
		HNLocalizationUtils.SetUILabelText(goldLabel, "$" + Misc.NumberToMoneyFormat((int)data["gold"]));

        HNLocalizationUtils.SetUILabelText(rankInfoLabel, System.Convert.ToString(data["ranktitle"]));

		//safebox timer
		safeboxTimerValue = (double)data["safebox_timer"];
		// Calls UpdateSafeboxTimer immediately and then every second, so the countdown text
		// refreshes without further calls.
		this.InvokeRepeating("UpdateSafeboxTimer", 0, 1);

		//display player rank
		HNLocalizationUtils.SetUILabelText(rankLevelLabel,
		                                   string.Format(HNStrings.Get("PLAYERRANKLEVELFORMAT"),
		                                                 System.Convert.ToInt32(data["ranklevel"])));


        HNLocalizationUtils.SetUILabelText(stealNeedEnergyLabel, "-1");
		
		shitlistCheckbox.isChecked = (bool)data["shitlisted"];
		blockCheckbox.isChecked = (bool)data["blocked"];
        
        // Each true lock flag locks its control; a false flag leaves the control as it is.
        if ((bool)data["blockOppLocked"])
            LockButton(blockCheckbox);
        if ((bool)data["shitlistLocked"])
            LockButton(shitlistCheckbox);
        if ((bool)data ["stealLocked"])
			LockButton(stealGoldButton); 
        if ((bool)data ["viewOppRankLocked"])
			LockButton(viewRankingButton);
        if ((bool)data ["viewOppShitlistLocked"])
			LockButton(viewShitistButton);
	}
	
	//////////////////safebox code///////////////
	void UpdateSafeboxTimer()
	{
                
        // The timer string chooses the icon: text shows the safebox, and an empty string shows the
        // pickpocket.
        string storeTimerString = SafeBoxController.GetStoreTimerString (safeboxTimerValue);
	        
        if ( storeTimerString != string.Empty) { // suspecial condition for robbing player without safebox
            pickpocket.SetActive (false);
            safebox.SetActive (true);
        } else {
            pickpocket.SetActive (true);
            safebox.SetActive (false);
        }
        
        Debug.Log(storeTimerString);
        HNLocalizationUtils.SetUILabelText(safeboxTimerLabel, storeTimerString);
    }
	//////////////////safebox end////////////////

	public void SetShitlistStatus(bool status)
	{
        shitlistCheckbox.isChecked = status;
	}

    public void SetBlockStatus(bool status)
    {
        blockCheckbox.isChecked = status;
    }

	public void EnableChallenge(bool enabled)
	{
		// Enabled state, colour and busy label change together, so the busy label is shown exactly
		// when the button is disabled.
		challengeButton.isEnabled = enabled;
		if (enabled) {
			challengeButton.UpdateColor(true, true);
			busyLabel.SetActive(false);
		} else {
			challengeButton.UpdateColor(false, true);
			busyLabel.SetActive(true);
		}
	}

	public void ShowLoseEnergyEffect()
	{
		// Does nothing when no steal button is assigned.
		if (stealGoldButton == null)
			return;
		
		LoseEnergyEffectController.Show(stealGoldButton.gameObject, new Vector3(270, -432, -20));
    }

	public void UpdateSilverLabel(int money)
	{
		HNLocalizationUtils.SetUILabelText(goldLabel, "$" + Misc.NumberToMoneyFormat(money));
	}

    protected override void AddUIEventListenerForCollider(BoxCollider collider) {
        // Both click and press events of each collider go to the base controller's handlers.
        UIEventListener.Get(collider.gameObject).onClick = OnClickWithObject;
        UIEventListener.Get(collider.gameObject).onPress = OnPressEvent;
    }
}
