/*
 * Writes player values into NGUI labels for the detail tab and runs the reward-counting animation.
 * Refresh updates the store badge, name, bounty, level, wampum hint and energy text and restamps
 * the countdown base time. Its reward part is either redrawn at once or, after the first refresh
 * and when UserContext asks for it, handed to a RewardAnimController that animates from the
 * displaying* values to the new ones. While that controller exists Refresh leaves the reward
 * labels alone; Update waits for it to finish, fires the collect callback once and destroys it. A
 * repeating invoke every 0.1 s writes the energy countdown as mm:ss.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MyDetailTabViewController : HNViewController {

	/// <summary>
	/// The "get more wampum" hint sprite shows only while wampum is below this, e.g. 999 shows it
	/// and 1000 hides it.
	/// </summary>
	public static readonly int HIDE_GET_MORE_WAMPUM_SPRITE_TH = 1000;

	private static readonly float ENERGY_BAR_WIDTH = 174;
	private static readonly float ENERGY_BAR_SPACE = 1;
	private static readonly float ENERGY_BAR_HEIGHT = 20;
	/// <summary>
	/// Seconds between calls of UpdateEnergyCountDown.
	/// </summary>
	private static readonly float ENERGY_COUNTDOWN_INTERVAL = 0.1f;
	private static readonly string REWARD_ANIM_CONTROLLER_PREFAB = "Saloon/Reward/CollectingPrefab";

	public UILabel nameLabel;
	public UILabel rewardLabel;
	public UILabel levelLabel;

	public UILabel goldLabel;
	public UILabel wampumLabel;
	public UIFilledSprite collectedRewardBar;
	public UILabel collectedRewardLabel;
	public UIButton getMoreWampumButton;
	public UISprite getMoreWampumSprite;

	public UILabel energyCountDownLabel;
	public UILabel energyNumLabel;

	public Transform energyBar;
	public Transform topBar;
	public UIButton storeButton;
	public UIButton energyButton;

	public GUIAddNumPopup fameUpdateEffect;
	public GUIAddNumPopup levelUpdateEffect;
	public GUITape levelUpdateTape;

	public UILabel storeBadgeLabel;

	public Animation moneyIconAnim;
	public Animation bountyIconAnim;
	public Animation wampumIconAnim;

	public GameObject energyBlockPrefab;

	List<UISlicedSprite> energyBlocks = new List<UISlicedSprite>();

	int cachedEnergy = 0, cachedMaxEnergy = 0;
	/// <summary>
	/// Time of the last Refresh; the countdown combines the player's Energy_count_down with the
	/// interval since this moment.
	/// </summary>
	DateTime countDownUpdateTimeStamp;
	RewardAnimController rewardAnimController;

	/// <summary>
	/// Values currently shown in the reward labels; they are the start values of the next
	/// animation.
	/// </summary>
	int displayingMoney;
	int displayingCollectedLevelBounty;
	int displayingWampum;
	int displayingFame;
	int displayingLevelBounty;
	/// <summary>
	/// False until the first Refresh, so the first refresh never animates.
	/// </summary>
	bool inited = false;
	bool mInSaloon;

    RewardAnimController.OnAnimFinished mOnCollectAnimFinished;

	int guiEnergy;
	int guiMaxEnergy = 10;

	[HideInInspector]
	public bool inSaloon {
		get {
			return mInSaloon;
		}
		set {
			mInSaloon = value;
		}
	}

	[HideInInspector]
	public RewardAnimController.OnAnimFinished collectAnimCallback{
		get{
			return mOnCollectAnimFinished;
		}
		set{
			mOnCollectAnimFinished = value;
		}
	}
		
	public void RemoveTopBar(){
		if(topBar != null){
			Destroy(topBar.gameObject);
		}
	}

	public void Refresh(HNPlayer me)
    {
		// The badge is only touched outside StoreScene and from fixed step 15; otherwise it keeps
		// its previous state.
		if(Application.loadedLevelName != "StoreScene" && TutorialUtils.CurrentFixedStep >= 15){
			int storeNotSeen = UserContext.storeInfo.GetStoreNotSeen();
			if(storeNotSeen > 0){
				HNLocalizationUtils.SetUILabelText(storeBadgeLabel, "" + storeNotSeen);
				storeBadgeLabel.transform.parent.gameObject.SetActive(true);
			}else{
				storeBadgeLabel.transform.parent.gameObject.SetActive(false);
			}
		}

        HNLocalizationUtils.SetUILabelText(nameLabel, me.Name);
		HNLocalizationUtils.SetUILabelText(rewardLabel, String.Format(HNStrings.Get(HNString.MY_DETAIL_TAB_BOUNTY), me.Bounty));
		HNLocalizationUtils.SetUILabelText(levelLabel, me.Level.ToString());
		NGUITools.SetActive(getMoreWampumSprite.gameObject, me.Wampum < HIDE_GET_MORE_WAMPUM_SPRITE_TH);

        DrawEnergyBar(me.Energy, me.Max_energy);
        countDownUpdateTimeStamp = DateTime.Now;

		// A running animation owns the reward labels, so they are not redrawn until Update has
		// destroyed it.
		if(rewardAnimController){
			return;
		}

		if(inited){ //Skip the first frame to avoid playing animation after first refresh.
			if(UserContext.instance.needToPlayRewardAnim){
				if(CouldPlayRewardAnimation(me)){
					// DoRewardAnimation reads the old displaying values as start points, so they
					// must be updated only after it; the flag is cleared so one request plays one
					// animation.
					DoRewardAnimation(me);
					displayingCollectedLevelBounty = me.Collected_level_bounty;
					displayingMoney = me.Money;
					displayingWampum = me.Wampum;
					displayingFame = me.Bounty;
					displayingLevelBounty = me.Level_bounty;
					UserContext.instance.needToPlayRewardAnim = false;
				}
			}else{
				RefreshRewardPart(me);
			}
		}else{
			RefreshRewardPart(me);
			inited = true;
		}
	}

	/// <summary>
	/// Copies the player's values into the displaying fields and writes them straight to the labels
	/// with no animation.
	/// </summary>
	void RefreshRewardPart(HNPlayer me){
		if(me == null) return;

		displayingCollectedLevelBounty = me.Collected_level_bounty;
		displayingMoney = me.Money;
		displayingWampum = me.Wampum;
		displayingFame = me.Bounty;
		displayingLevelBounty = me.Level_bounty;

        HNLocalizationUtils.SetUILabelText(goldLabel, Misc.NumberToMoneyFormat(displayingMoney));
        
        HNLocalizationUtils.SetUILabelText(wampumLabel, Misc.NumberToMoneyFormat(displayingWampum));

		// Level 1 shows progress against a fixed 2000, levels below the maxLevel config (default
		// 30) against Level_bounty, and at or above that level the label is left unchanged.
		if(me.Level == 1)
		{ 
			HNLocalizationUtils.SetUILabelText(collectedRewardLabel, String.Format(HNStrings.Get(HNString.MY_DETAIL_TAB_EXP), displayingCollectedLevelBounty, 2000));
		}
		else if (me.Level < AppController.instance.GetIntConfig("maxLevel", 30))
		{
			HNLocalizationUtils.SetUILabelText(collectedRewardLabel, String.Format(HNStrings.Get(HNString.MY_DETAIL_TAB_EXP), displayingCollectedLevelBounty, me.Level_bounty));
		}

		// Fill is collected over Level_bounty clamped to 0..1, e.g. 750/1000 gives 0.75 and
		// 1200/1000 gives 1.
		float rewardBarRate  = displayingCollectedLevelBounty * 1.0f / me.Level_bounty;
        collectedRewardBar.fillAmount = Mathf.Clamp01(rewardBarRate);
	}
	
	/// <summary>
	/// Updates only the gold and wampum labels; the displaying fields are left as they were.
	/// </summary>
	public void RefreshMoneyAndWampum(int nMoney, int nWampum)
	{
        HNLocalizationUtils.SetUILabelText(goldLabel, Misc.NumberToMoneyFormat(nMoney));

        HNLocalizationUtils.SetUILabelText(wampumLabel, Misc.NumberToMoneyFormat(nWampum));
	}
	
	bool CouldPlayRewardAnimation(HNPlayer me){
        return true;
	}
	
	void DoRewardAnimation(HNPlayer me){
		ShouldResponse = false;
		// The animation object is placed under this view's parent and given the labels, bars and
		// effects to drive.
		GameObject animPrefab = Instantiate(Resources.Load(REWARD_ANIM_CONTROLLER_PREFAB)) as GameObject;
		animPrefab.transform.parent = transform.parent;
        animPrefab.transform.localPosition = animPrefab.transform.position;
		rewardAnimController = animPrefab.GetComponent<RewardAnimController>();
        rewardAnimController.Init(goldLabel, collectedRewardLabel, wampumLabel, levelLabel, collectedRewardBar, moneyIconAnim, bountyIconAnim, wampumIconAnim, me.Level_bounty, fameUpdateEffect, levelUpdateEffect, levelUpdateTape);
		int targetCollectedLevelBounty = me.Collected_level_bounty;
		// On a level-up the bar is animated to full Level_bounty instead of the new collected
		// value.
		if(UserContext.instance != null && UserContext.instance.levelUpTo > 0){
			targetCollectedLevelBounty = me.Level_bounty;
		}
		// Passes start and end values for level bounty, money and wampum, plus the bounty gain as
		// new bounty minus the displayed one.
		StartCoroutine(rewardAnimController.Play(displayingCollectedLevelBounty, targetCollectedLevelBounty, displayingMoney, me.Money, displayingWampum, me.Wampum, me.Bounty - displayingFame));
	}
	
	// Use this for initialization
	void Start () {
		// Starts at once and repeats every ENERGY_COUNTDOWN_INTERVAL until OnDestroy cancels it.
		InvokeRepeating("UpdateEnergyCountDown", 0, ENERGY_COUNTDOWN_INTERVAL);
        // The first child's anchor uses the "NGUI2DCamera" object in the saloon and the scene
        // manager's NGUI camera elsewhere, which relies on inSaloon being set before Start.
        transform.GetChild(0).GetComponent<UIAnchor>().uiCamera = inSaloon ? GameObject.Find("NGUI2DCamera").camera : HNSceneManager.instance.nguiSceneCamera;
	}

	void UpdateEnergyCountDown(){
		string curr = energyCountDownLabel.text;

		// Without user data or at full energy the countdown is blanked.
		if(UserContext.instance == null || UserContext.instance.me.Energy == UserContext.instance.me.Max_energy){
			if(curr != String.Empty){
				HNLocalizationUtils.SetUILabelText(energyCountDownLabel, String.Empty);
			}
			return;
		}
		double countDown = UserContext.instance.me.Energy_count_down + Misc.TimeIntervalBetween(DateTime.Now, countDownUpdateTimeStamp);
		// Convert.ToInt32 throws outside the Int32 range, so such values leave the label
		// unchanged.
		if(countDown > Int32.MaxValue || countDown < Int32.MinValue){
			return;
		}

        int icountDown = Convert.ToInt32(countDown);
		if(icountDown <= 0){
			if(curr != String.Empty){
				HNLocalizationUtils.SetUILabelText(energyCountDownLabel, string.Empty);
			}
			return;
		}

		// Splits seconds into minutes and seconds, e.g. 125 gives "02:05"; the label is written
		// only when the text changes.
		int m = icountDown/60;
		icountDown %= 60;
        string str = string.Format("{0:00}:{1:00}", m, icountDown);
		if(curr != str){
			HNLocalizationUtils.SetUILabelText(energyCountDownLabel, str);
		}
	}

	void OnDestroy(){
		CancelInvoke ("UpdateEnergyCountDown");
	}
	

	void OnGUI() {
	}

	void DrawEnergyBar(int energy, int maxEnergy){

        // Shows plain text such as "7/10".
        HNLocalizationUtils.SetUILabelText(energyNumLabel,string.Format("{0}/{1}", energy, maxEnergy));

	}

	/// <summary>
	/// Destroys every cached energy block and empties the list.
	/// </summary>
	void ClearEnergyBar(){
		foreach(UISlicedSprite block in energyBlocks){
			NGUITools.Destroy(block.gameObject);
		}
		energyBlocks.Clear();
	}
	
	public void Update() {

		if(rewardAnimController == null){
			return;
		}
		if(!rewardAnimController.isFinished){
			return;
		}

		// The callback runs once and is cleared so later animations do not repeat it unless a new
		// one is set.
		if(mOnCollectAnimFinished != null)
		{
			mOnCollectAnimFinished();
			mOnCollectAnimFinished = null;
		}

		// Once the object is destroyed the reference compares equal to null, so Refresh resumes
		// redrawing the reward part.
		Destroy(rewardAnimController.gameObject);
	}
	
	public void RefreshAppearance()
	{
        // Marks each assigned label as changed so it is redrawn; labels that are not assigned are
        // skipped.
        if (nameLabel != null)
        {
            nameLabel.MarkAsChangedLite();
        }
        if (rewardLabel != null)
        {
            rewardLabel.MarkAsChangedLite();
        }
        if (levelLabel != null)
        {
            levelLabel.MarkAsChangedLite();
        }
        if (goldLabel != null)
        {
            goldLabel.MarkAsChangedLite();
        }
        if (wampumLabel != null)
        {
            wampumLabel.MarkAsChangedLite();
        }
        if (collectedRewardLabel != null)
        {
            collectedRewardLabel.MarkAsChangedLite();
        }
        if (energyCountDownLabel != null)
        {
            energyCountDownLabel.MarkAsChangedLite();
        }
        
		storeButton.OnHover(false);
	}

    public void SetRewardAnimCallback(RewardAnimController.OnAnimFinished onAnimFinished)
    {
        mOnCollectAnimFinished = onAnimFinished;
    }

    public void LockStoreButton(bool needLock){
		if(needLock){
			LockButton(storeButton);
		}else{
			UnlockButton(storeButton);
			// Unlocking also resets every child sprite's tint to white.
			foreach(UISprite sprite in storeButton.GetComponentsInChildren<UISprite>())
			{
				if(sprite != null)
				{
					sprite.color = Color.white;
				}
			}
		}
	}

	public void LockEnergyButton(bool needLock){
		if(needLock){
			LockButton(energyButton);
		}else{
			UnlockButton(energyButton);
		}
	}

	protected override void AddUIEventListenerForCollider(BoxCollider collider)
	{
		// Assigning onClick replaces any click handler already set on the collider's listener.
		UIEventListener.Get(collider.gameObject).onClick = OnClickWithObject;
	}
}
