/*
 * Drives one row of the report: LoadData receives the building state, the owning window and the
 * row parity. It shows the building name and reads the JSON speed-up requirements to show a
 * diamond cost and enable or grey out the instant-finish button. For an active state it starts a
 * countdown; for a finished one (judged by Prev_state) it shows the row as done. TimerTick then
 * counts timeLeft down once a second until RefreshToReady shows the row as done. OnClick on the
 * instant-finish button either opens the purchase scene or sends a speed-up request, then stops
 * the timer and destroys the window's controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ExpansionsReportItemController : HNViewController
{
    public int playerId;
	private int level;
	
	private int ladderIndex;
    private string playerName = string.Empty;
	
	private string reward;
	
	/// <summary>
	/// Parity last applied by the IsEven setter; Awake forces it to false with evenBackground
	/// hidden.
	/// </summary>
	private bool isEven;
	private bool isPlayer;
	
	// UI widget
	public UILabel slugLabel;
	public UILabel stateLabel;
	public UISprite forgroundSprite;

	public UISprite iconCredSprite;
	public UISprite iconFollSprite;
	public UISprite iconProdSprite;


	public UILabel rewardLabel;
	public UISlider timeSlider;

    public GameObject timeObjSlider;

	// One of the below should display
    public GameObject speedupObjDiamand;
    public UILabel speedupNumDiamand;
    public UILabel timeLabelNum;


  	public GameObject evenBackground;

  	public GameObject oddBackground;
	public UISprite evenBackgroundSprite;
	public UISprite oddBackgroundSprite;

	public GameObject playerBackground;
	
	public UILabel levelLabel;
	public UILabel playerNameLabel;
	public UILabel rankLabel;
	public UIAnchor rankLabelAnchor;
	public UIAnchor arrowAnchor;

    /// <summary>
    /// Reset to true by LoadData and set false by any diamond requirement whose match? is false;
    /// OnClick uses it to choose between a speed-up request and the purchase scene.
    /// </summary>
    bool canClickInstant = false;
    public UISprite bgInstantBtn;
    public UISprite iconInstantDiamond;

    /// <summary>
    /// Whole seconds still to run; LoadData sets it and TimerTick counts it down.
    /// </summary>
    int timeLeft;

	private static readonly UnityEngine.Color DEFAULT_COLOR = new UnityEngine.Color(0.3647059f, 0.27058825f, 0.10980392f, 1f);
	private static readonly UnityEngine.Color OWN_COLOR = new UnityEngine.Color(0.5176471f, 0.2509804f, 0.12941177f, 1f);

	private const float updateTime = 0.1f;
	
	/// <summary>
	/// Filled in Awake; the Level and Reward setters look labels up here, so they rely on Awake
	/// having run.
	/// </summary>
	Dictionary<string, UILabel> labels = new Dictionary<string, UILabel>();

    private Transform transformCache;

    #region MonoBehaviour implementation
    /// <summary>
    /// Comes from the listController entry in LoadData; OnClick destroys this component, which runs
    /// its OnDestroy cleanup.
    /// </summary>
    public ExpansionsReportController theWholeWindow;
    void Start()
    {
        InitUIEventListener();
    }

    void InitUIEventListener()
    {
        HNDebug.Log("CLK CLK CLK INIT");
        // GetComponentsInChildren skips inactive objects by default, so buttons inactive at Start
        // get no handler.
        BoxCollider[] boxs = this.gameObject.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < boxs.Length; i++)
        {
            UIEventListener.Get(boxs[i].gameObject).onClick = OnClick;
        }
    }

    public void Awake()
    {
        transformCache = transform;
        
        labels.Add("levelLabel", levelLabel);
        labels.Add("playerNameLabel", playerNameLabel);
        labels.Add("rewardLabel", rewardLabel);
        labels.Add("rankLabel", rankLabel);

        isEven = false;
        NGUITools.SetActive(evenBackground, isEven);
    }
    #endregion

    /// <summary>
    /// Capitalises only the first letter and lowercases the rest, e.g. PROCESSING becomes
    /// Processing; null or empty input gives an empty string.
    /// </summary>
    public string UppercaseFirst(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        return char.ToUpper(s[0]) + s.Substring(1).ToLower();
    }

    BuildingCollectState buildingCollectInfo;
    CityBuildingState buildingStateInfo;

    public override void LoadData(Hashtable data)
    {
        HNDebug.Log("ITEM LOAD DATA COLLECTION LOAD DATA COLLECTION LOAD DATA COLLECTION LOAD DATA COLLECTION LOAD DATA COLLECTION ");
        if (data == null)
            return;

        String evenOrOdd = string.Empty;

        // Without EvenOrOdd the value stays empty, so neither parity changes the background.
        if (data.Contains("EvenOrOdd"))
        {
            evenOrOdd = data["EvenOrOdd"].ToString();
        }

        
        // Odd rows (index 1, 3, ...) activate evenBackground; Even rows keep it hidden as Awake
        // left it.
        if (evenOrOdd.Equals("Odd"))
        {
            NGUITools.SetActive(evenBackground, true);
        }

        if (data.Contains("listController"))
        {
            theWholeWindow = data["listController"] as ExpansionsReportController;
        }
       

        // Without buildingInfo only parity and the window reference are set, and no timer starts.
        if (!data.Contains("buildingInfo"))
                return;

        buildingStateInfo = data["buildingInfo"] as CityBuildingState;

        HNLocalizationUtils.SetUILabelText(slugLabel, HNStrings.Get(buildingStateInfo.Slug));


        HNDebug.Log(">>>>HAHA>>>ID>>>" + buildingStateInfo.Building_id);
        // Defaults to a clickable button with normal sprites, so a building with no diamond
        // requirement stays clickable.
        canClickInstant = true;
        bgInstantBtn.spriteName = "button_finish_instant_bg";
        iconInstantDiamond.spriteName = "diamond_icon";
        if (buildingStateInfo.Json_speedup_requirements != null && !buildingStateInfo.Json_speedup_requirements.Equals(string.Empty))
        {
            List<string> lstSpdReq = buildingStateInfo.Json_speedup_requirements;
            foreach (string reqJson in lstSpdReq)
            {
                HNDebug.Log("   Req:" + reqJson);
                // Entries that don't decode to a JSON object are skipped; e.g.
                // {"type":"diamonds","diamonds":5,"match?":false} shows 5 and greys the button.
                Hashtable reqMap = MiniJSON.JsonDecode(reqJson) as Hashtable;
                if (reqMap != null && reqMap.ContainsKey("type") && reqMap["type"].ToString().Equals("diamonds") && reqMap.ContainsKey("diamonds"))
                {
                    string strDiamonds = reqMap["diamonds"].ToString();
                    HNLocalizationUtils.SetUILabelText(speedupNumDiamand, strDiamonds);
                    NGUITools.SetActive(speedupObjDiamand, true);
                    // The comparison is case-insensitive; with several diamond entries the last
                    // count is shown, and a single false keeps the button disabled.
                    if ( reqMap["match?"].ToString().ToUpper().Equals("FALSE"))
                    {
                        bgInstantBtn.spriteName = "button_gray_bg";
                        iconInstantDiamond.spriteName = "diamond_gray_icon";
                        canClickInstant = false;
                    }
                }
            }
        }

        if (buildingStateInfo.State == CITYBUILDING_STATE.HARVESTABLE
            || buildingStateInfo.State == CITYBUILDING_STATE.READY_TO_HARVEST
            || buildingStateInfo.State == CITYBUILDING_STATE.PROCESSING
            )
        {

            HNLocalizationUtils.SetUILabelText(stateLabel, UppercaseFirst(buildingStateInfo.State.ToString()));

            // Truncates to whole seconds but raises any fraction between 0 and 1 to 1, so 0.4
            // becomes 1 and 12.7 becomes 12.
            timeLeft = (int)buildingStateInfo.Time_left;

            if (buildingStateInfo.Time_left > 0 && buildingStateInfo.Time_left < 1)
            {
                timeLeft = 1;
            }
            // Shows the remaining fraction: 30 seconds left of Time_all 120 gives 0.25; negative
            // results are clamped to 0.
            timeSlider.sliderValue = (timeLeft * 1.0f) / (buildingStateInfo.Time_all);
            if (timeSlider.sliderValue < 0)
            {
                timeSlider.sliderValue = 0;
            }
            HNLocalizationUtils.SetUILabelText(timeLabelNum, Misc.ProcedueSecToString(timeLeft));
        }
        else if (buildingStateInfo.Prev_state == CITYBUILDING_STATE.HARVESTABLE
                   || buildingStateInfo.Prev_state == CITYBUILDING_STATE.READY_TO_HARVEST
                   || buildingStateInfo.Prev_state == CITYBUILDING_STATE.PROCESSING
               			
            )
        {
            // Reached when the current state is none of the three but the previous one was; the
            // row shows that state name, Done, a full slider and the new foreground colour, and
            // hides the diamond cost.
            HNLocalizationUtils.SetUILabelText(stateLabel, UppercaseFirst(buildingStateInfo.Prev_state.ToString()));

            HNLocalizationUtils.SetUILabelText(timeLabelNum, "Done");

            NGUITools.SetActive(speedupObjDiamand, false);

            timeSlider.sliderValue = 1.0f;

            forgroundSprite.color = new Color( 0.39215686f , 1f , 0.4392157f );

        }

		if ( timeLeft > 0)
		{
			// Cancelling first keeps a repeated LoadData from stacking a second one-second timer.
			CancelInvoke ("TimerTick");
			InvokeRepeating ("TimerTick",1.0f, 1.0f);
		}
    }

    /// <summary>
    /// Each call removes one second; from 3 the label shows 2, then 1, and the third call reaches
    /// 0, stops the timer and shows the row as done.
    /// </summary>
    void TimerTick()
    {
        if ( buildingStateInfo == null )
            return;
        timeLeft--;
        HNDebug.Log(timeLeft + "--------- We minus 1111111111111111");
        if (timeLeft <= 0)
        {
            HNDebug.Log("WWWWWWWW We hit zeor 000000000000000"  );
            CancelInvoke("TimerTick");
            timeLeft = 0;
            RefreshToReady();
        }
        else
        {
        	timeSlider.sliderValue = (timeLeft * 1.0f) / (buildingStateInfo.Time_all);
            if (timeSlider.sliderValue < 0)
            {
                timeSlider.sliderValue = 0;
            }
            HNLocalizationUtils.SetUILabelText(timeLabelNum, Misc.ProcedueSecToString(timeLeft));
        }
    }

    /// <summary>
    /// Sets the same finished look as the Prev_state branch of LoadData but leaves stateLabel
    /// unchanged.
    /// </summary>
    public void RefreshToReady()
    {
        HNDebug.Log("YYY YYY YYY Y RefreshToReady");
        HNLocalizationUtils.SetUILabelText(timeLabelNum, "Done");

        NGUITools.SetActive(speedupObjDiamand, false);

        timeSlider.sliderValue = 1.0f;

        forgroundSprite.color = new Color(0.39215686f, 1f, 0.4392157f);

    }
    #region Public interface
    /// <summary>
    /// Write-only and skipped when unchanged; as level starts at 0, setting 0 first leaves the
    /// label untouched.
    /// </summary>
    public int Level
	{
		set
		{
			if (level == value)
				return;
			
			UILabel label = labels["levelLabel"];
			HNLocalizationUtils.SetUILabelText(label, string.Format(HNStrings.Get(HNString.RCR_Level_N), value.ToString()));
			level = value;
		}
	}

	/// <summary>
	/// The rank label is written only on change, so an initial value of 0 is never shown by this
	/// setter.
	/// </summary>
	public int LadderIndex
	{
		set
		{
			if (ladderIndex == value)
				return;
	
			ladderIndex = value;
			UpdatePlayerLabel();
		}
	}

	/// <summary>
	/// Starts as an empty string, so assigning an empty name first writes nothing.
	/// </summary>
	public string PlayerName
	{
		set
		{
			if (playerName == value)
				return;
			
			playerName = value;
			UpdatePlayerLabel();
		}
	}

	private void UpdatePlayerLabel()
	{
		HNLocalizationUtils.SetUILabelText(playerNameLabel, playerName);
		HNLocalizationUtils.SetUILabelText(rankLabel, ladderIndex.ToString());
	}

	

	/// <summary>
	/// Starts as null, so the first non-null value is always written to rewardLabel.
	/// </summary>
	public string Reward
	{
		set
		{
			if (reward == value)
				return;
			
			UILabel label = labels["rewardLabel"];
			HNLocalizationUtils.SetUILabelText(label, value);
			reward = value;
		}
	}

	// ------------------- Background mirroring
	public bool IsEven
	{
		// Shows one background, hides the other and points both anchors at the visible sprite.
		set
		{
			if (isEven == value)
				return;
			
			isEven = value;
			NGUITools.SetActive(evenBackground, isEven);
			NGUITools.SetActive(oddBackground, !isEven);
			SetAnchorContainer(isEven ? evenBackgroundSprite : oddBackgroundSprite);
		}
	}

	public void OnClick(GameObject src)
	{
		HNDebug.Log("ITEM ITEM ITEM ITEM");

        if (src.name == "UseDiamondFinishButton")
        {
            // A disabled button sends the player to the purchase scene and still closes the window
            // and unmasks the detail bar.
            if (!canClickInstant)
            {
                HNDebug.LogError("  >>>>goto diamond buy scene");
                Destroy( theWholeWindow );
                CityScene.instance.detBar.Mask(false);
                PurchaseScene.Open(true);
                CancelInvoke("TimerTick");

                CityScene.instance.hoverDialogName = string.Empty;
                return;
            }
            // Requests the speed-up for this row's building; the timer stops here, so the row no
            // longer counts down on its own.
            CityBuildingSpeedUpMessage speedupBuildingMessage = new CityBuildingSpeedUpMessage();
            speedupBuildingMessage.Building_id = buildingStateInfo.Building_id;
            SocketsManager.instance.Send(speedupBuildingMessage);
            CancelInvoke("TimerTick");
            CityScene.instance.hoverDialogName = string.Empty;
            Destroy(theWholeWindow);
            CityScene.instance.detBar.Mask(false);

            HNDebug.Log("ITEM ITEM ITEM ITEM UseDiamondFinishButton UseDiamondFinishButton");
        }
	}


	/// <summary>
	/// Both anchors follow the given sprite, so they stay aligned with whichever background is
	/// visible.
	/// </summary>
	private void SetAnchorContainer(UISprite activeBgSprite)
	{
		rankLabelAnchor.widgetContainer = activeBgSprite;
		arrowAnchor.widgetContainer = activeBgSprite;
	}
	#endregion
}
