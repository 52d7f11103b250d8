/*
 * Runs the city-building upgrade dialog for one building. It shows a countdown, current and next
 * production and storage against the building's maximum, requirement rows, and buttons that send
 * instant or upgrade actions or open a buy-out window. Awake records the static instance and turns
 * off every active FingerGestures component. LoadData fills every widget from the
 * CityBuildingState it is given and starts a one-second timer. Start wires clicks and clones the
 * building model, reading the cbs that LoadData set, so LoadData is expected to run right after
 * instantiation, before Unity calls Start. OnClick tells controls apart by GameObject name, and
 * OnDestroy undoes Awake's changes and stops the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakingBuildings_newController : CityViewController {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy and DestroyInstance; a second dialog's Awake
    /// overwrites it, so it refers to the newest one.
    /// </summary>
    public static TakingBuildings_newController instance;
    
    public GameObject bottomGameObject;
    public UITexture bgTexture;
    public UILabel labelWindowTitle;
    public UILabel labelTime;
    public UISlider sliderTime;
    
    public UISprite credSprite;                                           //buildings generating
    public UISprite follSprite;
    public UISprite prodSprite;

    public UILabel currLevel;                                            //current level number
    public UILabel nextLevel;                                            //next level number
    public UILabel currGenerate;
    public UILabel nextGenerate;
    public UISprite currGenSprite;                                                //current producing type
    public UISprite nextGenSprite;                                                //next producing type
    public CustomUIButton btnUpgrade;
    public UISprite bgProdFillRed;
    public UILabel upgradeTimeLabel;
    
    public UILabel labelExpansions;
    public UILabel labelBuildingReady;
    public UILabel labelCreds;
    public UILabel labelProducts;
    public UILabel labelFollowers;
    
    public UILabel labelBtnCollect;
    
    public UIPanel clippingPanel;                                     //middle Items of space requirement
    public GameObject leftBG;                                             //Building big image
    public Object rowPrefab;
    public UISprite bgUpgradeBtn;
    
    /// <summary>
    /// The red fill sprites get the current level's share of the maximum, and the matching slider
    /// values get the next level's share, so one bar shows present and upgraded values together.
    /// </summary>
    public UISprite sldProdFillRed;
    public UISprite sldProdFillYelo;
    public UISlider sldProd;
    public UISprite sldStorageFillRed;
    public UISprite sldStorageFillYelo;
    public UISlider sldStorage;
    
    /// <summary>
    /// ShowMaxLevelMark toggles these two as a pair: exactly one is active after each call.
    /// </summary>
    public GameObject ojMaxLevel;
    public GameObject ojNoxMaxLevel;
    
    /// <summary>
    /// Loaded from Resources both in LoadPrefabs (from Start) and in LoadData, because LoadData can
    /// run before Start and needs the prefab to build rows.
    /// </summary>
    private GameObject itemPrefab;
    private Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();
    private static readonly int ITEMS_PER_FRAME = 20;
    /// <summary>
    /// MakeAnItem places row i at x 320, y = -252 - 70*i; for example, row 2 sits at y -392.
    /// </summary>
    private static readonly float ITEM_X = 320.0f;
    private static readonly float FIRST_ITEM_Y = -252.0f;
    private static readonly float ITEM_DISTANCE_Y = 70.0f;
    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30.0f;
    private static readonly float TAB_LABEL_ALPHA_SELECTED = 1.0f;
    private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 0.6509804f;
  
    /// <summary>
    /// Whole seconds left, copied from cbs.Time_left in LoadData and lowered by one on each
    /// BuildingTimer tick.
    /// </summary>
    private long timeLeft;
    
    /// <summary>
    /// Starts true in LoadData and turns false when an instant requirement reports match? as false;
    /// the Instant button then opens the purchase scene instead of sending an action.
    /// </summary>
    private bool canClickInstant = false;
    public UISprite bgInstantBtn; 
    public UISprite iconInstantDiamond;
    public UILabel labelNumInstantDiamond;

    List<string> requirements;
    
    /// <summary>
    /// Building state passed in by LoadData and read by Start, the timer and every click handler;
    /// it is dereferenced without checks after LoadData.
    /// </summary>
    CityBuildingState cbs;
    /// <summary>
    /// FingerGestures components found active in Awake; OnDestroy searches again rather than
    /// reusing this array.
    /// </summary>
    FingerGestures[] gestures;
    
    int nShowCred = 0;
    int nShowProd = 0;
    int nShowFoll = 0;
    
    /// <summary>
    /// JSON of the first requirement that carries a buy_out key; its "type" value is cached in
    /// typeOfTheBuyOutWindowToShow.
    /// </summary>
    private string reqItemOfTheBuyOutWindowToShow=string.Empty;
    private string typeOfTheBuyOutWindowToShow = string.Empty;
    
    /// <summary>
    /// Chooses the UpgradeButton path: false sends the upgrade at once, true opens the buy-out
    /// window.
    /// </summary>
    private bool ifWeNeedToShowBuyOutWindow = false;

    private bool alreadyResendBuildingCollectReadyMessage = false;           //check resend buildingCollectReady msg only one time;
    /// <summary>
    /// Calls base.Start first, then assigns click handlers and loads the row prefab. It then asks
    /// CityScene for the Building matching cbs and clones its visual into leftBG, fitted to
    /// leftBG's collider bounds.
    /// </summary>
    public  override void  Start (){
        base.Start();
        InitUIEventListener();
        LoadPrefabs();
        if (CityScene.instance != null)
        {
            Building OnlyBuilding = CityScene.instance.GetBuildingFromCBS(cbs);
            if (OnlyBuilding != null)
            {
                OnlyBuilding.CreateVisualClone(leftBG.transform, leftBG.collider.bounds);
            }
        }
	}
	
	/// <summary>
	/// Called once a second through InvokeRepeating. In the unbuilt, removing, building and removed
	/// states it returns without cancelling, so it keeps being called and does nothing.
	/// </summary>
	private void BuildingTimer() {	      
		if (cbs == null) 
			return;
		if (cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_UNBUILT)
		    return;
        if (cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_REMOVING)
            return;
        if (cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_BUILDING)
            return;
		if (cbs.State == CITYBUILDING_STATE.CITYBUILDING_STATE_REMOVED)
				return;
 
		if (timeLeft > 0) {
			timeLeft --;
			HNLocalizationUtils.SetUILabelText(labelTime, "" + timeLeft + "s");                           
			// The slider shows the fraction remaining; with Time_all 600 and timeLeft 299 it reads
			// about 0.498.
			sliderTime.sliderValue = timeLeft*1.0f/cbs.Time_all;
			// On reaching zero it stops its own repeat, writes 0 back into cbs.Time_left so the
			// shared state matches, and blanks the label and slider.
			if (timeLeft <= 0) {
				CancelInvoke("BuildingTimer");				
				cbs.Time_left = 0;
				HNLocalizationUtils.SetUILabelText(labelTime, "");
				sliderTime.sliderValue = 0;
			}
		} 
	}
	
	private void LoadPrefabs()
    {
		itemPrefab = Resources.Load("NGUI/MyCity/TakingBuildingsItem") as GameObject;
        HNDebug.Log("NULL?NULL?NULL?NULL?" + itemPrefab);
    }
    
    /// <summary>
    /// Cancelling first keeps a second LoadData from stacking two repeats, which would count down
    /// twice per second.
    /// </summary>
    private void StartTimer() {	         
		CancelInvoke("BuildingTimer");
		InvokeRepeating("BuildingTimer",1.0f,1.0f);
	}
    
     /// <summary>
     /// True hides the bottom area and shrinks the background's y scale to 600; false shows it with
     /// a y scale of 673. Only y changes; x and z are kept.
     /// </summary>
     private void HideSpecialReq (bool hide) {
		if (hide)
		{
			bottomGameObject.SetActive(false);
            bgTexture.transform.localScale = new Vector3(bgTexture.transform.localScale.x,600.0f, bgTexture.transform.localScale.z);
		}
		else
		{
			bottomGameObject.SetActive(true);
            bgTexture.transform.localScale = new Vector3(bgTexture.transform.localScale.x,673.0f, bgTexture.transform.localScale.z);
		}			
	}
    
    /// <summary>
    /// True shows the max-level marker and hides its counterpart; false does the reverse.
    /// </summary>
    private void ShowMaxLevelMark(bool hide)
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
	/// Returns at once on a null or empty table. Otherwise it reads "req" as List&lt;string&gt; and
	/// "buidingStates" as CityBuildingState, with the key spelled as used here. The steps are:
	/// instant button, timer, max-level mark, taking time, production and storage bars, title,
	/// buy-out state, and finally one row per requirement.
	/// </summary>
	public override void LoadData(Hashtable data)
    {
		if (null == data || data.Count == 0)
				return;
        HNDebug.Log("TKING itemPrefab load");
        itemPrefab = Resources.Load("NGUI/MyCity/TakingBuildingsItem") as GameObject;

		if (data.ContainsKey("req") && data["req"] != null)
        {
		    requirements = (List<string>)data["req"];
        }
        
         
		if (data.ContainsKey("buidingStates") && data["buidingStates"] != null) 
        {
            cbs = (CityBuildingState)data["buidingStates"];
		}
        
        
        
        // Resets the instant button to its clickable look before the scan, so a reload starts from
        // the enabled state.
        canClickInstant = true;
        bgInstantBtn.spriteName = "button_finish_instant_bg";
        iconInstantDiamond.spriteName = "diamond_icon";
        if(cbs.Json_instant_requirements==null || cbs.Json_instant_requirements.Count<=0)
        {
            HNDebug.Log("     inst   empty");
        }
        // For each instant requirement with a non-empty diamonds value, shows that cost and greys
        // the button if match? is "false" in any letter case. With several such entries, the last
        // one's cost stays on the label.
        if(cbs.Json_instant_requirements != null)
        foreach(string str in cbs.Json_instant_requirements) 
        {
            HNDebug.Log("     INSTANT   "+str);
            if(!Misc.GetKeyValueFromAJsonString(str, "diamonds").Equals(string.Empty)) 
            {
                string instantDiamonds = Misc.GetKeyValueFromAJsonString(str, "diamonds");
                HNLocalizationUtils.SetUILabelText(labelNumInstantDiamond, instantDiamonds);
                if(Misc.GetKeyValueFromAJsonString(str, "match?").ToUpper().Equals("FALSE")) 
                {
                    canClickInstant = false;
                    bgInstantBtn.spriteName = "button_gray_bg";
                    iconInstantDiamond.spriteName = "diamond_gray_icon";
                }
            }   
        }
        
        // Shows the starting countdown at once, before the first tick a second later.
        timeLeft = cbs.Time_left;
        if (timeLeft>0) {
            HNLocalizationUtils.SetUILabelText(labelTime, "" + timeLeft + "s");                           
            sliderTime.sliderValue = timeLeft*1.0f/cbs.Time_all;			
		}
        // Started even when timeLeft is 0; each tick then finds nothing to count.
        StartTimer();
        
        // A group-03 requirement whose match? equals exactly "False" sets the max-level mark; this
        // comparison is case-sensitive, unlike the instant check.
        List<string> reqStringList = Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_03);  
        foreach(string forMaxMarkReq in reqStringList)
        {
            HNDebug.Log("MatchMaxLEVEL Reverse:" + Misc.GetKeyValueFromAJsonString(forMaxMarkReq, "match?"));
            if(Misc.GetKeyValueFromAJsonString(forMaxMarkReq, "match?").Equals("False"))
            {
                ShowMaxLevelMark(true);
            }
        }

        // Formats the taking time; for example, 5400 seconds gives "1h30m".
        string strTakingTimeString = ProcedueSecToString(cbs.Taking_time);
        HNDebug.Log("----Button time----" + strTakingTimeString);
        HNLocalizationUtils.SetUILabelText(upgradeTimeLabel, strTakingTimeString);

        // Only the first element of each products list is used; each string stays empty if its
        // list is null or its first entry is blank.
        string jsonOfProduceNow = string.Empty;
        string jsonOfProduceNext = string.Empty;
        string jsonOfProduceMax = string.Empty;
        if (cbs.Json_products != null && cbs.Json_products[0] != null && !cbs.Json_products[0].ToString().Equals(string.Empty))
        {
            jsonOfProduceNow = cbs.Json_products[0];
        }
        if (cbs.Json_products_next != null && cbs.Json_products_next[0] != null && !cbs.Json_products_next[0].ToString().Equals(string.Empty))
        {
            jsonOfProduceNext = cbs.Json_products_next[0];
        }
        if (cbs.Json_products_max != null && cbs.Json_products_max[0] != null && !cbs.Json_products_max[0].ToString().Equals(string.Empty))
        {
            jsonOfProduceMax = cbs.Json_products_max[0];
        }

        HNDebug.Log("---produce-----" + jsonOfProduceNow);
        HNDebug.Log("---in-----" + cbs.Producing_time);  
        HNDebug.Log("---next-----" + jsonOfProduceNext);
        HNDebug.Log("---in-----" + cbs.Producing_time_next);
        
       
        // Picks the first non-zero resource in the order creds, followers, products. For example,
        // {"creds":0,"followers":12,"products":5} gives followers with value 12. Empty JSON leaves
        // the type empty and the value 0.
        string nextType = string.Empty;
        int nextValue = 0;
        if(jsonOfProduceNext.Equals(string.Empty))
        {
        }
        else if(!(MiniJSON.JsonDecode(jsonOfProduceNext) as Hashtable)["creds"].ToString().Equals("0"))
        {
            ShowIcon("creds");
            nextType = "creds";
            nextValue = int.Parse(string.Format("{0}",(MiniJSON.JsonDecode(jsonOfProduceNext) as Hashtable)["creds"]));
        }
        else if(!(MiniJSON.JsonDecode(jsonOfProduceNext) as Hashtable)["followers"].ToString().Equals("0"))
        {
            ShowIcon("followers");
            nextType = "followers";
            nextValue = int.Parse(string.Format("{0}",(MiniJSON.JsonDecode(jsonOfProduceNext) as Hashtable)["followers"]));
        }
        else if(!(MiniJSON.JsonDecode(jsonOfProduceNext) as Hashtable)["products"].ToString().Equals("0"))
        {
            ShowIcon("products");
            nextType = "products";
            nextValue = int.Parse(string.Format("{0}",(MiniJSON.JsonDecode(jsonOfProduceNext) as Hashtable)["products"]));
        }
        // Uses the same order as for next, and also tints bgProdFillRed for the chosen type. With
        // no current JSON, or all zeros, the type falls back to the next type with value 0.
        string nowType = string.Empty;
        int nowValue = 0;
        if(jsonOfProduceNow.Equals(string.Empty))
        {
            nowType = nextType;
        }
        else if(!(MiniJSON.JsonDecode(jsonOfProduceNow) as Hashtable)["creds"].ToString().Equals("0"))
        {
            ShowIcon("creds");
            nowType = "creds";
            bgProdFillRed.color = new Color(248.0f/255.0f, 100.0f/255.0f, 255.0f/255.0f);
            nowValue = int.Parse(string.Format("{0}",(MiniJSON.JsonDecode(jsonOfProduceNow) as Hashtable)["creds"]));
        }
        else if(!(MiniJSON.JsonDecode(jsonOfProduceNow) as Hashtable)["followers"].ToString().Equals("0"))
        {
            ShowIcon("followers");
            nowType = "followers";
            bgProdFillRed.color = new Color(255.0f/255.0f, 24.0f/255.0f, 0.0f/255.0f);
            nowValue = int.Parse(string.Format("{0}",(MiniJSON.JsonDecode(jsonOfProduceNow) as Hashtable)["followers"]));
        }
        else if(!(MiniJSON.JsonDecode(jsonOfProduceNow) as Hashtable)["products"].ToString().Equals("0"))
        {
            ShowIcon("products");
            nowType = "products";
            bgProdFillRed.color = new Color(248.0f/255.0f, 255.0f/255.0f, 12.0f/255.0f);
            nowValue = int.Parse(string.Format("{0}",(MiniJSON.JsonDecode(jsonOfProduceNow) as Hashtable)["products"]));
        }
        else
        {
            nowType = nextType;
            nowValue = 0;
        }
        
        // Maximum-level production, decoded the same way; its value is the denominator of both
        // bars below.
        string maxType = string.Empty;
        int maxValue = 0;
        if (!(MiniJSON.JsonDecode(jsonOfProduceMax) as Hashtable)["creds"].ToString().Equals("0"))
        {
            ShowIcon("creds");
            maxType = "creds";
            maxValue = int.Parse(string.Format("{0}", (MiniJSON.JsonDecode(jsonOfProduceMax) as Hashtable)["creds"]));
        }
        else if (!(MiniJSON.JsonDecode(jsonOfProduceMax) as Hashtable)["followers"].ToString().Equals("0"))
        {
            ShowIcon("followers");
            maxType = "followers";
            maxValue = int.Parse(string.Format("{0}", (MiniJSON.JsonDecode(jsonOfProduceMax) as Hashtable)["followers"]));
        }
        else if (!(MiniJSON.JsonDecode(jsonOfProduceMax) as Hashtable)["products"].ToString().Equals("0"))
        {
            ShowIcon("products");
            maxType = "products";
            maxValue = int.Parse(string.Format("{0}", (MiniJSON.JsonDecode(jsonOfProduceMax) as Hashtable)["products"]));
        }

        // Picks the current icon from nowType, which may be the fallback next type set above.
        SetCurrentGenSprite(nowType);
        HNDebug.Log("now GEN:" + nowValue + " " + nowType + " per " + cbs.Producing_time + "s");
        HNDebug.Log("next GEN:" + nextValue + " " + nextType + " per " + cbs.Producing_time_next + "s");
        // Rates use integer math. For example, 10 per 60 s gives 600/hour and 15 per 60 s gives
        // 900/hour, so the label reads "Production:600+300/hour". Each division truncates before
        // any float conversion.
        HNLocalizationUtils.SetUILabelText(currGenerate, "Production:" + nowValue * 3600 / cbs.Producing_time + "+" + (nextValue * 3600 / cbs.Producing_time_next - nowValue * 3600 / cbs.Producing_time) + "/hour");
        HNDebug.Log("max GEN:" + maxValue + " " + cbs.Producing_time_max + " " + maxType);

        // With a maximum of 20 per 60 s (1200/hour), the slider gets 900/1200 = 0.75 and the red
        // fill gets 600/1200 = 0.5.
        sldProd.sliderValue = ((nextValue * 3600 / cbs.Producing_time_next * 1.0f) / (maxValue * 3600.0f / cbs.Producing_time_max * 1.0f));
        sldProdFillRed.fillAmount = ((nowValue * 3600 / cbs.Producing_time * 1.0f) / (maxValue * 3600.0f / cbs.Producing_time_max * 1.0f));

        // Storage is Storage_times times the per-cycle value. With times 10 at every level and
        // values 10, 15 and 20, that gives 100, 150 and 200, so the slider reads 0.75, the red
        // fill 0.5, and the label "Storage:0+50".
        sldStorage.sliderValue = (cbs.Storage_times_next * nextValue * 1.0f / ((cbs.Storage_times_max * maxValue * 1.0f)));
        sldStorageFillRed.fillAmount = (cbs.Storage_times * nowValue * 1.0f / ((cbs.Storage_times_max * maxValue * 1.0f)));

        HNLocalizationUtils.SetUILabelText(nextGenerate, "Storage:0+" + (cbs.Storage_times_next * nextValue - cbs.Storage_times * nowValue));
        
        // The window title comes from HNStrings looked up by the building slug.
        string strTitileString= HNStrings.Get(cbs.Slug);
        HNLocalizationUtils.SetUILabelText(labelWindowTitle, strTitileString);
        
//////////////buyout--begin////////////////////
        ifWeNeedToShowBuyOutWindow = IfNeedBuyOut(cbs.Json_requirements);
        // Both scans find the same first buy_out entry, so the flag is true exactly when this
        // string is non-empty.
        reqItemOfTheBuyOutWindowToShow = GetStrRequirementItemOfBuyOut(cbs.Json_requirements);
        if(reqItemOfTheBuyOutWindowToShow != string.Empty)
        {
            typeOfTheBuyOutWindowToShow = (MiniJSON.JsonDecode(reqItemOfTheBuyOutWindowToShow) as Hashtable)["type"] as string;
        }
//////////////buyout--end////////////////////

        List<string> reqStringList1 = Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_01);  
        // Resets to the normal sprite, then greys the button if any group-01 requirement of type
        // "building" is unmatched. The sprite name later acts as OnClick's disabled flag. The cast
        // of match? to bool needs a JSON boolean, not a string.
        bgUpgradeBtn.spriteName = "collect_button";
        for (int i = 0;i < reqStringList1.Count; i++)
        {
            HNDebug.Log("cbs.Json_requirements show in requirements area:\n" + reqStringList1[i]);
            Hashtable hashBuildingInf = (MiniJSON.JsonDecode(reqStringList1[i]) as Hashtable);
            // The buy_out contents are only logged here; they affect nothing on screen.
            if (null != hashBuildingInf && hashBuildingInf.Contains("buy_out"))
            {
                HNDebug.Log("We have buy_out for this item");
                
                foreach (DictionaryEntry entry in hashBuildingInf["buy_out"] as Hashtable)
                {
                    HNDebug.Log("   buy_out   " + entry.Key + " is " + entry.Value);
                }
                
                HNDebug.Log("     " + ((hashBuildingInf["buy_out"] as Hashtable))["diamonds"]);

            }           
            HNDebug.Log("json_req Match?"+(MiniJSON.JsonDecode(reqStringList1[i]) as Hashtable)["match?"].ToString());
            if (!(bool)((MiniJSON.JsonDecode(reqStringList1[i]) as Hashtable)["match?"]))
            {
                if ((MiniJSON.JsonDecode(reqStringList1[i]) as Hashtable)["type"].ToString().Equals("building"))
                {
                    bgUpgradeBtn.spriteName = "button_gray";
                    HNDebug.Log("json_req has no match, button gray");
                }
            }         
            // The loop index sets both the row's vertical position and its Even/Odd tag.
            MakeAnItem(itemPrefab, reqStringList1[i], i);
        }
	}
    
    /// <summary>
    /// Returns the raw JSON of the first entry that decodes to a Hashtable with a buy_out key, or
    /// string.Empty if none does. Entries that do not decode to a Hashtable are skipped.
    /// </summary>
    public string GetStrRequirementItemOfBuyOut(List<string> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Hashtable hashBuildingInfo = (MiniJSON.JsonDecode(list[i]) as Hashtable);
            if (null != hashBuildingInfo && hashBuildingInfo.Contains("buy_out"))
            {
                return list[i];
            }
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Runs the same scan as GetStrRequirementItemOfBuyOut but returns only whether a match exists;
    /// an empty list gives false.
    /// </summary>
    public bool IfNeedBuyOut(List<string> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            HNDebug.Log("json_req BUYOUT?" + list[i]);
            Hashtable hashBuildingInfo = (MiniJSON.JsonDecode(list[i]) as Hashtable);
            if (null != hashBuildingInfo && hashBuildingInfo.Contains("buy_out")) 
            {
                HNDebug.Log("buy_out------>" + list[i]);
                return true;
            }
            HNDebug.Log("NO NEED");
        }
        return false;
    }
    
    /// <summary>
    /// Truncates to the two largest units with no padding. For example, 0 or less gives "0", 45
    /// gives "45s", 150 gives "2m", 3700 gives "1h1m" and 90000 gives "1d1h".
    /// </summary>
    public string ProcedueSecToString(long nSecTime) 
    {
        string strSec =string.Empty;
    	if (nSecTime<= 0)
        {
		    strSec += "0";
			return strSec;
		}
		if ((nSecTime>0) && (nSecTime<60))
        {
			strSec += nSecTime;
            strSec += "s";
			return strSec;
		}		
		else if ((nSecTime>=60) && (nSecTime<3600))
        {
			strSec += nSecTime/60;
            strSec += "m";
			return strSec;
		}
        else if ((nSecTime>=3600) && (nSecTime<86400))
        {
			strSec += (nSecTime/60/60);
            strSec += "h";
			strSec += (nSecTime/60%60);
            strSec += "m";
			return strSec;
		}
		else if (nSecTime>=86400)
        {
            strSec += (nSecTime/60/60/24); 
            strSec += "d";
            strSec += (nSecTime/60/60%24);
            strSec += "h";
			return strSec;
		} 
        else 
        {
            return "--";
        }       
   }
   
    /// <summary>
    /// Adds the row under clippingPanel and destroys the row's own UIPanel so its widgets fall
    /// under clippingPanel. It then hands the row its requirement JSON, a back reference to this
    /// controller, and an Even/Odd tag for alternating rows.
    /// </summary>
    private void MakeAnItem(GameObject itemPrefab, string buildingCollectInfo, int index) {
		Transform item = (NGUITools.AddChild(clippingPanel.gameObject, itemPrefab)).transform;
		item.localPosition = new Vector3(ITEM_X, (FIRST_ITEM_Y - ITEM_DISTANCE_Y * index), -1f);
		
		Object.Destroy((item.gameObject.GetComponent<UIPanel>()));
	
        TakingBuildingsItemController itemController = item.gameObject.GetComponent<TakingBuildingsItemController>();
		itemController.LoadData(new Hashtable{
			{"buildingInfo", buildingCollectInfo},
			{"listController", this},
			{"EvenOrOdd", (index % 2 == 0 ? ("Even") : ("Odd"))}	});
	}
    
    /// <summary>
    /// Runs before Start and LoadData. It turns off each active FingerGestures component while the
    /// dialog is open, and OnDestroy turns them back on.
    /// </summary>
    public void Awake() {
		instance = this;
		rowPrefab = Resources.Load("NGUI/LadderItem");
		gestures = NGUITools.FindActive<FingerGestures>();
		foreach(FingerGestures legacyGesture in gestures)
			legacyGesture.enabled = false;				
	}
   
    public void ShowIcon(string type)
    {
    }

    /// <summary>
    /// Maps creds, products and followers to their icons; followers also gets an x scale of 25. Any
    /// other value, including the empty string, disables the sprite.
    /// </summary>
    public void SetCurrentGenSprite(string type)
    {
        if (type.Equals("creds"))
        {
            currGenSprite.spriteName = ("credits_icon");
        }
        else if (type.Equals("products"))
        {
            currGenSprite.spriteName = ("bag_icon");
        }
        else if (type.Equals("followers"))
        {
            currGenSprite.spriteName = ("followers_icon");
            currGenSprite.transform.localScale = new Vector3(25.0f, currGenSprite.transform.localScale.y, currGenSprite.transform.localScale.z); ;
        }
        else 
        {
            currGenSprite.enabled = false;
        }
    }

    /// <summary>
    /// Mirrors SetCurrentGenSprite for the next-level icon; its followers branch takes the y and z
    /// scale from currGenSprite.
    /// </summary>
    public void SetNextGenSprite(string type)
    {

        if (type.Equals("creds"))
        {
            nextGenSprite.spriteName = ("credits_icon");
        }
        else if (type.Equals("products"))
        {
            nextGenSprite.spriteName = ("bag_icon");
        }
        else if (type.Equals("followers"))
        {
            nextGenSprite.spriteName = ("followers_icon");
            nextGenSprite.transform.localScale = new Vector3(25.0f, currGenSprite.transform.localScale.y, currGenSprite.transform.localScale.z); ;
        }
        else
        {
            nextGenSprite.enabled = false;
        }
    }


	/// <summary>
	/// Unity calls this, and it is also called directly by OnClick and DestroyInstance to close the
	/// dialog. It clears instance, re-enables active gestures, stops the timer, unblocks the
	/// current scene, then calls the inherited ScaleDestroy.
	/// </summary>
	public void OnDestroy(){
		instance = null;
		FingerGestures[] gestures = NGUITools.FindActive<FingerGestures>();
		foreach(FingerGestures legacyGesture in gestures)
			legacyGesture.enabled = true;	
		this.CancelInvoke("BuildingTimer");
      	HNSceneManager.instance.currentScene.Unblock();

        ScaleDestroy();
	}
	
	/// <summary>
	/// Gives each active BoxCollider under this object the same OnClick handler, replacing any
	/// onClick already set on those objects.
	/// </summary>
	private void InitUIEventListener()
    {
	    HNDebug.Log("CLK CLK CLK INIT");
	    foreach (BoxCollider t in gameObject.GetComponentsInChildren<BoxCollider>())
        {
	        UIEventListener.Get(t.gameObject).onClick = OnClick;
	    }
		
	}

    /// <summary>
    /// Works only once per instance: the flag is set before sending, so later calls on the same
    /// dialog return at once. The message goes out with Building_id -1.
    /// </summary>
    public void ResendBuildingCollectReadyMessage()
    {
        if (alreadyResendBuildingCollectReadyMessage)
        {
            return;
        }
        alreadyResendBuildingCollectReadyMessage = true;
        BuildingCollectReadyMessage bcrm = new BuildingCollectReadyMessage();
        bcrm.Building_id=-1;
        SocketsManager.instance.Send(bcrm);
    }

	/// <summary>
	/// Matches on the clicked GameObject's name: CloseButton, InstantButton, UpgradeButton, or any
	/// name containing "mask" in any case. Other names are ignored.
	/// </summary>
	public void OnClick(GameObject src) {
        HNDebug.Log("CLK CLK CLK" + src.name);
	    if(src.name == "CloseButton")
        {
			OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
		} 
        else if(src.name == "InstantButton")
        {

            // If the player cannot afford the instant finish, the dialog closes and the purchase
            // scene opens instead.
            if(!canClickInstant)
            {
                HNDebug.LogError("  >>>>goto diamond buy scene");
                OnDestroy();
                PurchaseScene.Open(true);
            }
            else
            {
                HNDebug.LogError("send some instant msg");    
                HNDebug.LogError("  >>>>send some instant msg");    
                // Sends the instant action for this building, then closes the dialog.
                CityBuildingActionMessage message = new CityBuildingActionMessage();
                message.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_INSTANT;
                message.Building_id = cbs.Building_id;                    
                SocketsManager.instance.Send (message);     
                OnDestroy();
                CityScene.instance.hoverDialogName = string.Empty;
            }

		}
        else if (src.name == "UpgradeButton") 
        {
			// The grey sprite set in LoadData marks an unmatched building requirement, so the
			// click is ignored.
			if (bgUpgradeBtn.spriteName=="button_gray")
                return;
            // Closes the dialog, sends the upgrade action, and stores the building id in
            // CityScene.ReopenDialogId.
            if(!ifWeNeedToShowBuyOutWindow)
            {
                 OnDestroy();
                 CityBuildingActionMessage message = new CityBuildingActionMessage(); 			
                 message.Building_id = cbs.Building_id;			
                 message.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_UPGRADE;
                 SocketsManager.instance.Send (message);    
                 CityScene.instance.ReopenDialogId = cbs.Building_id;
                 CityScene.instance.hoverDialogName = string.Empty;			
            }
            else//NotEnoughResourcesNeed(by buyout)
            {
                   // Resource types open the not-enough-resources window with action "take";
                   // "worker" opens the Bar window with the requirement JSON. Other types do
                   // nothing. In both cases this dialog stays open and is passed in as
                   // fatherobject.
                   if (typeOfTheBuyOutWindowToShow != string.Empty) 
                   {
                        if (typeOfTheBuyOutWindowToShow.Equals("creds") || typeOfTheBuyOutWindowToShow.Equals("products") || 
                        typeOfTheBuyOutWindowToShow.Equals("followers")) 
                        {
                                     GameObject prefabsLoad = Instantiate(Resources.Load("NGUI/MyCity/NotEnoughResouces")) as GameObject;
                                     NotEnoughResoucesController comp = prefabsLoad.GetComponent<NotEnoughResoucesController>();  
                                     if (comp != null && prefabsLoad != null) 
                                     {
                                         Hashtable re = new Hashtable();
                                         re["cbs"] = cbs;
                                         re["action"] = "take";
                                         re["fatherobject"] = this;
                                         comp.LoadData(re);
                                     }
                        }
                        else if (typeOfTheBuyOutWindowToShow.Equals("worker")) 
                        {
                                     GameObject prefabsLoad = Instantiate(Resources.Load("NGUI/MyCity/Bar")) as GameObject;
                                     BarController comp = prefabsLoad.GetComponent<BarController>();  
                                     if (comp != null && prefabsLoad != null) 
                                     {
                                         Hashtable re = new Hashtable();
                                         re["cbs"] = cbs;
                                         re["type"] = typeOfTheBuyOutWindowToShow;
                                         re["req"] = reqItemOfTheBuyOutWindowToShow;
                                         re["fatherobject"] = this;
                                         comp.LoadData(re);
                                     }
                        }
                   }
                
            }
		}           
        else if (src.name.ToLower().Contains("mask"))
        {
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
	}
    public void UpdateBarWithCredsProdFollowers(int nCreds,int nProd,int nFoll)
    {
    }
	
	public void RefreshAppearance(){
	}
	
	/// <summary>
	/// Closes any open dialog through OnDestroy; instance is set to null again even when no dialog
	/// exists.
	/// </summary>
	public static void DestroyInstance(){
		if(instance != null){
			instance.OnDestroy();			
		}
		instance = null;
	}
}
