/*
 * Drives the building-upgrade dialog. LoadData takes a Hashtable carrying a CityBuildingState and
 * fills the window with the current, next and maximum production and storage figures, the upgrade
 * time, the instant-finish diamond cost and one row per requirement. Start routes every child
 * collider's click to OnClick. OnClick sends an upgrade or instant-finish action through
 * SocketsManager, opens a resource or worker window when a requirement carries a buy_out entry, or
 * closes the dialog. Awake disables the active FingerGestures and OnDestroy re-enables them, stops
 * the repeating BuildingTimer and unblocks the current scene; the static instance lets
 * DestroyInstance close the dialog from elsewhere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 升级建筑的控制器。
/// 升级建筑前的信息（前后信息比较）,还有升级建筑时的信息。
/// </summary>
public class UpgradeBuidingController : CityViewController {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy and DestroyInstance; a second dialog's Awake
	/// overwrites it, so it refers to the most recently woken one.
	/// </summary>
	public static UpgradeBuidingController instance;
	
	public GameObject bottomGameObject; //bottomGameObject, 用在升级建筑特定物品时显示。
	public UITexture bgTexture;
	public UILabel labelWindowTitle;
	public UILabel labelTime;
	public UISlider sliderTime;

	public UISprite credSprite;
	public UISprite follSprite;
	public UISprite prodSprite;
    
	public UILabel currLevel;
	public UILabel nextLevel;

	public UILabel currGenerate;
	public UILabel nextGenerate;

    public UISprite currGenSprite;
    public UISprite nextGenSprite;
    
	public CustomUIButton btnUpgrade;
	
	/// <summary>
	/// LoadData gives it one fixed RGB color per resource type the building currently produces:
	/// creds, followers or products.
	/// </summary>
	public UISprite bgProdFillRed; //用作填充进度的.
	
	// ShowBar
	public UILabel upgradeTimeLabel;
	public UILabel labelExpansions;
	public UILabel labelBuildingReady;
	public UILabel labelCreds;
	public UILabel labelProducts;	
	public UILabel labelFollowers;	
	public UILabel labelBtnCollect;


    public UIPanel clippingPanel;
    public GameObject leftBG;
    /// <summary>
    /// Awake replaces whatever the Inspector assigned with the NGUI/LadderItem resource.
    /// </summary>
    public UnityEngine.Object rowPrefab;

    public UISprite bgUpgradeBtn;

    public UISprite sldProdFillRed;
    public UISprite sldProdFillYelo;
    public UISlider sldProd;

    public UISprite sldStorageFillRed;
    public UISprite sldStorageFillYelo;
    public UISlider sldStorage;

    public GameObject ojMaxLevel;
    public GameObject ojNoxMaxLevel;

    /// <summary>
    /// Loaded from Resources both in LoadPrefabs and again in LoadData, so requirement rows can be
    /// built whether or not Start has already run.
    /// </summary>
    private GameObject itemPrefab;///Resources/NGUI/MyCity/TakingBuildingsItem
    /// <summary>
    /// Countdown in seconds, copied from cbs.Time_left in LoadData and lowered by one on each
    /// BuildingTimer tick.
    /// </summary>
    private long timeLeft;
    /// <summary>
    /// When false, the instant button opens the purchase scene instead of sending the
    /// instant-finish action.
    /// </summary>
    private bool canClickInstant;
    public UISprite bgInstantBtn;
    public UISprite iconInstantDiamond;
    public UILabel labelNumInstantDiamond;

    private List<string> requirements;
    private CityBuildingState cbs;
    private FingerGestures[] gestures;

	private int nShowCred;
	private int nShowProd;
	private int nShowFoll;

    /// <summary>
    /// Set from IfNeedBuyOut in LoadData; when true, the upgrade button opens a resource or worker
    /// window instead of sending the upgrade action.
    /// </summary>
    private bool ifWeNeedToShowBuyOutWindow = false;
    private bool alreadyResendBuildingCollectReadyMessage = false; //防止访问太多回收消息。
    /// <summary>
    /// Holds the first requirement JSON that carries buy_out, and the next field holds its "type"
    /// value; both stay empty when no requirement has buy_out.
    /// </summary>
    private string reqItemOfTheBuyOutWindowToShow = string.Empty;
    private string typeOfTheBuyOutWindowToShow = string.Empty;
    private static readonly int ITEMS_PER_FRAME = 20;
    /// <summary>
    /// Requirement rows are laid out from these: row n sits at x 320, y = -252 - 70n, so row 2
    /// lands at y -392.
    /// </summary>
    private static readonly float ITEM_X = 320;
    private static readonly float FIRST_ITEM_Y = -252;
    private static readonly float ITEM_DISTANCE_Y = 70;
    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30;
    private static readonly float TAB_LABEL_ALPHA_SELECTED = 1f;
    private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 165f / 255f;
    private Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();
	
    /// <summary>
    /// Looks up the scene building for cbs as it stands at this point and places a visual clone of
    /// it inside leftBG's collider bounds; if the scene instance or the building is absent, no
    /// clone is drawn.
    /// </summary>
    public override void Start()
    {
        base.Start();
        InitUIEventListener();
        LoadPrefabs();
        if (CityScene.instance != null)
        {
            Building building = CityScene.instance.GetBuildingFromCBS(cbs);
            if (building != null)
	            building.CreateVisualClone(leftBG.transform, leftBG.collider.bounds);
        }     
    }

    /// <summary>
    /// Runs once a second via StartTimer. It does nothing while the building is upgrading,
    /// producing, ready or building; otherwise it lowers timeLeft by one and redraws the label and
    /// the slider as timeLeft / Time_all, e.g. 30 left of 120 gives 0.25. The repeat is cancelled
    /// only once cbs.Time_left is zero or less, which also clears the label and slider and pins
    /// Time_left to 0.
    /// </summary>
    private void BuildingTimer()
    {
        if (this.cbs == null)
           return;
        if (this.cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_UPGRADING)
            return;
        if (this.cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_PRODUCING)
            return;
        if (this.cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_READY)
            return;
        if (this.cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_BUILDING)
            return;

        if (timeLeft > 0)
        {
            timeLeft--;
	        HNLocalizationUtils.SetUILabelText(labelTime, string.Empty + timeLeft + "s");
            // The float cast keeps the ratio fractional; dividing the two whole numbers directly
            // would give 0 until the very end.
            sliderTime.sliderValue = (float)timeLeft / this.cbs.Time_all;
            if (cbs.Time_left <= 0)//计时完毕的情况
            {
                this.CancelInvoke("BuildingTimer");
                cbs.Time_left = 0;     
		        HNLocalizationUtils.SetUILabelText(labelTime, string.Empty);
                sliderTime.sliderValue = 0;
            }
        }
    }

    void LoadPrefabs()
    {
        this.itemPrefab = Resources.Load("NGUI/MyCity/TakingBuildingsItem") as GameObject;
        HNDebug.Log("NULL?NULL?NULL?NULL?" + itemPrefab);
    }

    /// <summary>
    /// Cancelling first keeps a repeated LoadData from stacking two one-second timers.
    /// </summary>
    void StartTimer()
    {
        CancelInvoke("BuildingTimer");
        InvokeRepeating("BuildingTimer", 1.0f, 1.0f);
    }

    /// <summary>
    /// Shows or hides bottomGameObject and sets the background's y scale to match: 600 without the
    /// bottom block, 673 with it. LoadData always starts with it hidden.
    /// </summary>
    void HideSpecialReq(bool hide)
    {
        if (hide)
        {
            bottomGameObject.SetActive(false);
            bgTexture.transform.localScale = new Vector3(bgTexture.transform.localScale.x, 600, bgTexture.transform.localScale.z);
        }
        else
        {
            bottomGameObject.SetActive(true);
            bgTexture.transform.localScale = new Vector3(bgTexture.transform.localScale.x, 673, bgTexture.transform.localScale.z);
        }
    }

    /// <summary>
    /// Passing true shows ojMaxLevel and hides ojNoxMaxLevel; false does the reverse.
    /// </summary>
    void ShowMaxLevelMark(bool hide)
    {
        if (hide)
        {
            ojMaxLevel.SetActive(true);
            ojNoxMaxLevel.SetActive(false);
        }
        else
        {
            ojMaxLevel.SetActive(false);
            ojNoxMaxLevel.SetActive(true);
        }
    }

    /// <summary>
    /// A null or empty table is ignored. Later steps read cbs directly, so "buidingStates" (spelled
    /// as it stands) must hold a CityBuildingState on the first call.
    /// </summary>
    public override void LoadData(Hashtable data)
    {
        if (data == null || data.Count == 0)
            return;
       HideSpecialReq(true);
       HNDebug.Log("TKING itemPrefab load");
       this.itemPrefab = Resources.Load("NGUI/MyCity/TakingBuildingsItem") as GameObject;     

        if (data.ContainsKey("req") && data["req"] != null)
            requirements = (List<string>)data["req"];

        if (data.ContainsKey("buidingStates") && data["buidingStates"] != null)
        {
            cbs = (CityBuildingState)data["buidingStates"];
        }

        // The instant button is reset to its clickable look before the scan, so only a failing
        // instant requirement grays it.
        this.canClickInstant = true;
        this.bgInstantBtn.spriteName = "button_finish_instant_bg";
        this.iconInstantDiamond.spriteName = "diamond_icon";
        if (cbs.Json_instant_requirements != null)
        foreach (string i in cbs.Json_instant_requirements)
        {
            HNDebug.Log("     inst   " + i);
            //每个需求并列关系。
            if (!Misc.GetKeyValueFromAJsonString(i, "diamonds").Equals(string.Empty))
            {
                string diamond = Misc.GetKeyValueFromAJsonString(i, "diamonds");
                HNLocalizationUtils.SetUILabelText(this.labelNumInstantDiamond, diamond);
                if (Misc.GetKeyValueFromAJsonString(i, "match?").ToUpper().Equals("FALSE"))
                {
                    canClickInstant = false;
                    this.bgInstantBtn.spriteName = "button_gray_bg";
                    this.iconInstantDiamond.spriteName = "diamond_gray_icon";
                    HNDebug.Log("   >>" + i);
                }
            }
        }
        // The initial label and slider are drawn here only when time remains; after that the timer
        // keeps them current.
        timeLeft = cbs.Time_left;
        if (timeLeft > 0)
        {
	        HNLocalizationUtils.SetUILabelText(labelTime, string.Empty + timeLeft + "s");
            sliderTime.sliderValue = (float)timeLeft / this.cbs.Time_all;
        }
        StartTimer();
        // Group 03 requirements are compared against the exact string "False"; any such entry
        // turns the max-level mark on.
        List<string> maxRequirements = Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_03);
        foreach (string i in maxRequirements)
        {
            HNDebug.Log("MatchMaxLEVEL Reverse:" + Misc.GetKeyValueFromAJsonString(i, "match?"));
            if (Misc.GetKeyValueFromAJsonString(i, "match?").Equals("False"))
            {
                ShowMaxLevelMark(true);
            }
        }
        // Example: an Upgrading_time of 5400 seconds is shown as "1h30m".
        string timeofproduce = ProcedueSecToString(cbs.Upgrading_time);
        HNDebug.Log("----Button time----" + timeofproduce);
           HNLocalizationUtils.SetUILabelText(this.upgradeTimeLabel, timeofproduce);

        string cur = string.Empty, next = string.Empty,
            max = string.Empty;
        // Only the first entry of each product list is used. cur, next and max stay empty when the
        // list is null or its first entry is empty.
        if(cbs.Json_products!= null && cbs.Json_products[0] != null && !cbs.Json_products[0].ToString().Equals(string.Empty))
            cur = cbs.Json_products[0];
        if (cbs.Json_products_next != null && cbs.Json_products_next[0] != null && !cbs.Json_products_next[0].ToString().Equals(string.Empty))
            next = cbs.Json_products_next[0];
        if (cbs.Json_products_max != null && cbs.Json_products_max[0] != null && !cbs.Json_products_max[0].ToString().Equals(string.Empty))
            max = cbs.Json_products_max[0];
        HNDebug.Log("---produce-----" + cur);
        HNDebug.Log("---in-----" + cbs.Producing_time);
        HNDebug.Log("---next-----" + next);
        HNDebug.Log("---in-----" + cbs.Producing_time_next);

        string cur_type = string.Empty;
        int cur_val = 0;       
        if (cur != string.Empty)
        {
        // Each product string is a JSON object with creds, followers and products. The first of
        // these, in that order, whose value is not "0" sets the type, icon, fill color and amount,
        // so a building yielding both creds and products is shown as creds.
        if (!(((Hashtable)(MiniJSON.JsonDecode(cur)))["creds"].ToString()).Equals("0"))
        {
            this.ShowIcon("creds");
            cur_type += "creds";
            bgProdFillRed.color = new Color(248f / 255f, 100f / 255f, 255f / 255f);
            cur_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(cur)))["creds"]));
        }
        else if (!(((Hashtable)(MiniJSON.JsonDecode(cur)))["followers"].ToString()).Equals("0"))
        {
            this.ShowIcon("followers");
            cur_type += "followers";
            bgProdFillRed.color = new Color(255f / 255f, 24f / 255f, 0);
            cur_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(cur)))["followers"]));
        }
        else if (!(((Hashtable)(MiniJSON.JsonDecode(cur)))["products"].ToString()).Equals("0"))
        {

            this.ShowIcon("products");
            cur_type += "products";
            HNDebug.Log(" we set the color ");
            bgProdFillRed.color = new Color(248f / 255f, 255f / 255f, 12f / 255f);
            cur_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(cur)))["products"]));
        }
        }

        string next_type = string.Empty;
        int next_val = 0;
        if (next != string.Empty)
        {
        // Same detection for the next level. ShowIcon runs again here and in the max block, so the
        // icon left visible is the one picked by the last call.
        if (!(((Hashtable)(MiniJSON.JsonDecode(next)))["creds"].ToString()).Equals("0"))
        {
            this.ShowIcon("creds");
            next_type += "creds";

            next_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(next)))["creds"]));
        }
        else if (!(((Hashtable)(MiniJSON.JsonDecode(next)))["followers"].ToString()).Equals("0"))
        {

            this.ShowIcon("followers");
            next_type += "followers";

            next_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(next)))["followers"]));
        }
        else if (!(((Hashtable)(MiniJSON.JsonDecode(next)))["products"].ToString()).Equals("0"))
        {
            this.ShowIcon("products");
            next_type += "products";

            next_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(next)))["products"]));
        }
        }
        
        string max_type = string.Empty;
        int max_val = 0;
        // Same detection for the maximum level, whose amount is the scale both sliders measure
        // against.
        if (!(((Hashtable)(MiniJSON.JsonDecode(max)))["creds"].ToString()).Equals("0"))
        {
            this.ShowIcon("creds");
            max_type += "creds";
            max_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(max)))["creds"]));
        }
        else if (!(((Hashtable)(MiniJSON.JsonDecode(max)))["followers"].ToString()).Equals("0"))
        {
            this.ShowIcon("followers");
            max_type += "followers";
            max_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(max)))["followers"]));
        }
        else if (!(((Hashtable)(MiniJSON.JsonDecode(max)))["products"].ToString()).Equals("0"))
        {
            this.ShowIcon("products");
            max_type += "products";
            max_val = int.Parse(string.Format("{0}", ((Hashtable)(MiniJSON.JsonDecode(max)))["products"]));
        }
        
        SetCurrentGenSprite(cur_type);

        HNDebug.Log("GEN:" + cur_val + " " + cbs.Producing_time + " " + cur_type);
        HNDebug.Log("GEN:" + next_val + " " + cbs.Producing_time_next + " " + next_type);
        // Rates are amount × 3600 / producing seconds in whole numbers. Example: cur_val 50 every
        // 600 s gives 300/hour and next_val 80 every 600 s gives 480, so the label reads
        // "Production:300+180/hour".
        HNLocalizationUtils.SetUILabelText(currGenerate, "Production:" + (cur_val * 3600 / cbs.Producing_time) + "+" + (next_val * 3600 / cbs.Producing_time_next - cur_val * 3600 / cbs.Producing_time) + "/hour");

        HNDebug.Log("GEN:" + max_val + " " + cbs.Producing_time_max + " " + max_type);
        HNDebug.Log(cur_val * 3600 / cbs.Producing_time );
        HNDebug.Log(next_val * 3600 / cbs.Producing_time_next);
        HNDebug.Log(max_val * 3600 / cbs.Producing_time_max);
        // The slider shows the next-level rate and the red fill the current rate, each as a
        // fraction of the max rate. Example: next 480 and current 300 against a max of 960 give
        // 0.5 and 0.3125; each numerator is a whole number before it is scaled.
        sldProd.sliderValue = next_val * 3600 / cbs.Producing_time_next * 1.0f / (max_val * 3600.0f / cbs.Producing_time_max * 1.0f);
        sldProdFillRed.fillAmount = cur_val * 3600 / cbs.Producing_time * 1.0f / (max_val * 3600.0f / cbs.Producing_time_max * 1.0f);// from 0 to 1.Not a percentage

        // Capacity is storage times × amount per cycle. Example: 4×50 = 200 now, 5×80 = 400 next
        // and 10×100 = 1000 max give a slider of 0.4, a fill of 0.2 and the label
        // "Storage:200+200".
        sldStorage.sliderValue = cbs.Storage_times_next * next_val * 1.0f / (cbs.Storage_times_max * max_val * 1.0f);
        sldStorageFillRed.fillAmount = cbs.Storage_times * cur_val * 1.0f / (cbs.Storage_times_max * max_val * 1.0f);
        
        HNLocalizationUtils.SetUILabelText(nextGenerate, "Storage:" + (cbs.Storage_times * cur_val) + "+" + (cbs.Storage_times_next * next_val - cbs.Storage_times * cur_val));
     
        
        // The window title is the HNStrings text looked up by the building's slug.
        string slug = HNStrings.Get(cbs.Slug);
	    HNLocalizationUtils.SetUILabelText(labelWindowTitle, slug);
		

        //parse requirement to detect  whether need to open another window to collect lackness.
        ifWeNeedToShowBuyOutWindow = this.IfNeedBuyOut(cbs.Json_requirements);
        // The buy_out record and its type are kept for OnClick's upgrade branch.
        reqItemOfTheBuyOutWindowToShow = GetStrRequirementItemOfBuyOut(this.cbs.Json_requirements);
        if (reqItemOfTheBuyOutWindowToShow != string.Empty)
        {
            typeOfTheBuyOutWindowToShow = ((Hashtable)(MiniJSON.JsonDecode(reqItemOfTheBuyOutWindowToShow)))["type"] as string;
        }
        // Each group 01 requirement becomes one row. The upgrade button starts with the
        // "collect_button" sprite and turns "button_gray" when an unmatched requirement has type
        // "building"; OnClick treats that sprite name as the disabled state.
        List<string> reqs = Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_01);
        bgUpgradeBtn.spriteName = "collect_button";
        for (int i = 0; i < reqs.Count; i++)
        {
            HNDebug.Log("cbs.Json_requirements: requirements:" + reqs[i]);
            HNDebug.Log("NULL?NULL?NULL?NULL?" + itemPrefab);
            HNDebug.Log("EXTRA");          
            Hashtable reqsii = MiniJSON.JsonDecode(reqs[i]) as Hashtable;
            if (reqsii != null && reqsii.Contains("buy_out"))
            {
                HNDebug.Log("     " + (reqsii["buy_out"] as Hashtable));
                foreach (DictionaryEntry de in reqsii["buy_out"] as Hashtable)
                {
                    HNDebug.Log("   aaa   " + de.Key + " " + de.Value);
                }

                HNDebug.Log("     " + (reqsii["buy_out"] as Hashtable)["diamonds"]);
            }
            HNDebug.Log("Match or not?" + ((MiniJSON.JsonDecode(reqs[i]) as Hashtable))["match?"].ToString());
            // Here "match?" is cast to bool, so it must decode as a JSON boolean, whereas the
            // earlier checks compare it as a string.
            if (!(bool)((MiniJSON.JsonDecode(reqs[i]) as Hashtable))["match?"] && ((MiniJSON.JsonDecode(reqs[i]) as Hashtable))["type"].ToString().Equals("building"))
            {
                bgUpgradeBtn.spriteName = "button_gray";
            }
            MakeAnItem(itemPrefab, reqs[i], i);
        }
    }

    /// <summary>
    /// Returns the first requirement string whose decoded object contains buy_out, or an empty
    /// string. Entries that do not decode to an object are skipped, and an empty list also gives an
    /// empty string.
    /// </summary>
    public string GetStrRequirementItemOfBuyOut(List<string> list)
    {
        List<string> reqs = list;
        for (int i = 0; i < list.Count; i++)
        {
            Hashtable reqsii = MiniJSON.JsonDecode(list[i]) as Hashtable;
            if (reqsii != null && reqsii.Contains("buy_out"))
            {
                return list[i];
            }
        }

        return string.Empty;
    }
    /// <summary>
    /// Same scan as GetStrRequirementItemOfBuyOut, but it returns whether such an entry exists. It
    /// is true exactly when that method returns a non-empty string for the same list.
    /// </summary>
    public bool IfNeedBuyOut(List<string> list)
    {
        List<string> reqs = list;
        for (int i = 0; i < list.Count; i++)
        {
            HNDebug.Log("    " + list[i]);
            Hashtable reqsii = MiniJSON.JsonDecode(list[i]) as Hashtable;
            if (reqsii != null && reqsii.Contains("buy_out"))
            {
                HNDebug.Log("         " + (MiniJSON.JsonDecode(list[i]) as Hashtable)["buy_out"].GetType());
                HNDebug.Log("         " + (MiniJSON.JsonDecode(list[i]) as Hashtable)["buy_out"]);
            }
            if (reqsii != null && reqsii.Contains("buy_out"))
            {
                HNDebug.Log("buy_out------>" + list[i]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Formats a duration with at most two truncated units: zero or negative gives "0", 45 gives
    /// "45s", 125 gives "2m", 3725 gives "1h2m" and 90000 gives "1d1h".
    /// </summary>
    public string ProcedueSecToString(long nSecTime)
    {
        string res = string.Empty;
        if (nSecTime <= 0)
        {
            res += "0";
            return res;
        }

        if (nSecTime < 60)
        {
            res += nSecTime;
            res += "s";
            return res;
        }

        if (nSecTime < 3600)
        {
            res += nSecTime / 60;
            res += "m";
            return res;
        }

        if (nSecTime < 3600 * 24)
        {
            res += nSecTime / 60 / 60;
            res += "h";
            res += nSecTime / 60 % 60;
            res += "m";
            return res;
        }

        if (nSecTime >= 3600 * 24)
        {
            res += nSecTime / 60 / 60 / 24;
            res += "d";
            res += nSecTime / 60 / 60 % 24;
            res += "h";
            return res;
        }
        return "--";
    }		


    /// <summary>
    /// Adds a row under clippingPanel at its slot and removes the row's own UIPanel so the row is
    /// drawn by clippingPanel. It then passes the requirement JSON, this controller and the index
    /// parity to the row: index 0 is "Even", 1 is "Odd".
    /// </summary>
    private void MakeAnItem(GameObject itemPrefab, string buildingCollectInfo, int index)
    {
        Transform item_transform = NGUITools.AddChild(clippingPanel.gameObject, itemPrefab).transform;
        item_transform.localPosition = new Vector3(ITEM_X, FIRST_ITEM_Y - ITEM_DISTANCE_Y * index, -1);
        UnityEngine.Object.Destroy(item_transform.gameObject.GetComponent<UIPanel>());
        TakingBuildingsItemController cnt = item_transform.gameObject.GetComponent<TakingBuildingsItemController>();
        cnt.LoadData(new Hashtable() { { "buildingInfo", buildingCollectInfo }, { "listController", this }, { "EvenOrOdd", index % 2 == 0 ? "Even" : "Odd"  } });/// init the background 
    }


    /// <summary>
    /// Registers the instance and hides the three resource icons until ShowIcon picks one. It also
    /// disables every FingerGestures found active, and OnDestroy turns them back on.
    /// </summary>
    public void Awake()
    {
        instance = this;

        rowPrefab = Resources.Load("NGUI/LadderItem");
	    credSprite.enabled = false;
        follSprite.enabled = false;
        prodSprite.enabled = false;

        //For Disable Down FingerGesture。
        gestures = NGUITools.FindActive<FingerGestures>();
        foreach (FingerGestures ges in gestures)
	    {
		    ges.enabled = false;
	    }
        BoxCollider bc = base.gameObject.GetComponent<BoxCollider>();
    }

    //展现对应类型的icon
    public void ShowIcon(string type)
    {
        // All three icons are hidden first, so at most one is shown; an unknown type leaves all of
        // them hidden.
        credSprite.enabled = false;
        follSprite.enabled = false;
        prodSprite.enabled = false;
        if (type.Equals("creds"))
        {
            credSprite.enabled = true;
        }
        else if (type.Equals("products"))
        { prodSprite.enabled = true; }
        else if (type.Equals("followers"))
        { follSprite.enabled = true; }
    }

    /// <summary>
    /// Maps the production type to an icon; followers also sets the x scale to 25. Any other type,
    /// including the empty one when nothing is produced, disables the sprite.
    /// </summary>
    public void SetCurrentGenSprite(string  type)
    {
        if (type.Equals("creds"))
        {
            currGenSprite.spriteName = "credits_icon";
        }
        else if (type.Equals("products"))
        {
            currGenSprite.spriteName = "bag_icon";
        }
        else if (type.Equals("followers"))
        {
            currGenSprite.spriteName = "followers_icon";
            currGenSprite.transform.localScale = new Vector3(25, currGenSprite.transform.localScale.y, currGenSprite.transform.localScale.z);
        }
        else
        {
            currGenSprite.enabled = false;
        }
    }
    /// <summary>
    /// Same mapping as SetCurrentGenSprite, applied to nextGenSprite.
    /// </summary>
    public void SetNextGenSprite(string type)
    {
        if (type.Equals("creds"))
        {
            nextGenSprite.spriteName = "credits_icon";
        }
        else if (type.Equals("products"))
        {
            nextGenSprite.spriteName = "bag_icon";
        }
        else if (type.Equals("followers"))
        {
            nextGenSprite.spriteName = "followers_icon";
            nextGenSprite.transform.localScale = new Vector3(25, nextGenSprite.transform.localScale.y, nextGenSprite.transform.localScale.z);
        }
        else
        {
            nextGenSprite.enabled = false;
        }
    }

    /// <summary>
    /// Unity calls this on destruction, and OnClick and DestroyInstance also call it directly to
    /// close the dialog. It clears the instance, re-enables gestures, stops the countdown, unblocks
    /// the current scene and hands off to the base ScaleDestroy.
    /// </summary>
    public void OnDestroy()
    {
        instance = null;

    	//恢复手势enable
    	FingerGestures[] gestures = NGUITools.FindActive<FingerGestures>();
        foreach (FingerGestures ges in gestures)
	    {
		    ges.enabled = true;
	    }
        this.CancelInvoke("BuildingTimer");
        HNSceneManager.instance.currentScene.Unblock();
		base.ScaleDestroy();
    }

    void InitUIEventListener()
    {
        HNDebug.Log("CLK CLK CLK INIT");
        // Every BoxCollider under this object, including its own, sends clicks to OnClick, which
        // dispatches on the clicked object's name.
        BoxCollider[] boxColliders = base.gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider boxCollider in boxColliders)
        {
            UIEventListener.Get(boxCollider.gameObject).onClick = OnClick;
        }	
    }

    /// <summary>
    /// Sends the message at most once per dialog, because nothing in this class sets the flag back
    /// to false.
    /// </summary>
    public void ResendBuildingCollectReadyMessage()
    {
        if (alreadyResendBuildingCollectReadyMessage)
            return;
        alreadyResendBuildingCollectReadyMessage = true;
        BuildingCollectReadyMessage message = new BuildingCollectReadyMessage();
        message.Building_id = -1; //回复所有的building collect.
        SocketsManager.instance.Send(message);
    }

    /// <summary>
    /// Handles four kinds of names: CloseButton, InstantButton, UpgradeButton, and any name
    /// containing "mask" in any letter case. Each path that closes the dialog also clears the
    /// scene's hoverDialogName.
    /// </summary>
    public void OnClick(GameObject src)
    {
        HNDebug.Log("CLK CLK CLK" + src.name);

        if (src.name == "CloseButton")
        {
            this.OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "InstantButton")
        {
            // If the instant cost is not met, the dialog closes and the purchase scene opens
            // instead.
            if (!canClickInstant)
            {
                // jump to purchase scene
                HNDebug.LogError("  >>>>goto diamond buy scene");
                this.OnDestroy();
                PurchaseScene.Open(true);
                return;
            }
            HNDebug.LogError("  >>>>send some instant msg");
            // Otherwise an instant-finish action for this building is sent and the dialog closes.
            CityBuildingActionMessage cbam = new CityBuildingActionMessage();
            cbam.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_INSTANT;
            cbam.Building_id = cbs.Building_id;
            SocketsManager.instance.Send(cbam);
            this.OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "UpgradeButton")
	    { 
            // The gray sprite set in LoadData works as the disabled flag, so clicking does
            // nothing.
            if (bgUpgradeBtn.spriteName == "button_gray")
            {
                return;
            }

            //to decide whether need to collect.
            if (!ifWeNeedToShowBuyOutWindow)
            {
                //开始升级
                this.OnDestroy();
                // The upgrade action is sent after the dialog closes, and the scene is given this
                // building's id as ReopenDialogId.
                CityBuildingActionMessage cbam = new CityBuildingActionMessage();
                cbam.Building_id = cbs.Building_id;
                cbam.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_UPGRADE;
                SocketsManager.instance.Send(cbam);
                CityScene.instance.ReopenDialogId = this.cbs.Building_id;
                CityScene.instance.hoverDialogName = string.Empty;
            }
            else
            {
                // The buy_out type picks the window. Creds, products or followers open
                // NotEnoughResouces with the action "upgrade"; "worker" opens Bar with the
                // requirement JSON; any other type opens nothing. This dialog stays open and is
                // passed along as "fatherobject".
                if (typeOfTheBuyOutWindowToShow != string.Empty)
                {

                    if (typeOfTheBuyOutWindowToShow.Equals("creds") || typeOfTheBuyOutWindowToShow.Equals("products") || typeOfTheBuyOutWindowToShow.Equals("followers"))
                    {
                        GameObject obj = Instantiate(Resources.Load("NGUI/MyCity/NotEnoughResouces")) as GameObject;
                        NotEnoughResoucesController cnt = obj.GetComponent<NotEnoughResoucesController>();
                        if(cnt != null && obj != null)
                        {
                            Hashtable data = new Hashtable();
                            data["cbs"] = cbs;
                            data["action"] = "upgrade";
                            data["fatherobject"] = this;
                            cnt.LoadData(data);
                        }
                    }
                    else if (typeOfTheBuyOutWindowToShow.Equals("worker"))
                    {
                        GameObject obj = Instantiate(Resources.Load("NGUI/MyCity/Bar")) as GameObject;
                        BarController cnt = obj.GetComponent<BarController>();
                        if (cnt != null && obj != null)
                        {

                            Hashtable data = new Hashtable();
                            data["cbs"] = cbs;
                            data["type"] = typeOfTheBuyOutWindowToShow;
                            data["req"] = reqItemOfTheBuyOutWindowToShow;
                            data["fatherobject"] = this;
                            cnt.LoadData(data);
                        }
                    }
                    } 
	        } 
        }
        else if (src.name.ToLower().Contains("mask"))
        {
            this.OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
    }

	public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
	{
		
	}

    public void RefreshAppearance()
    {
    }
    /// <summary>
    /// Closes the registered dialog through OnDestroy; does nothing when no instance is registered.
    /// </summary>
    public static void DestroyInstance()
    {
        if (instance != null)
        {
            instance.OnDestroy();
            instance = null;
        }
    }
}
