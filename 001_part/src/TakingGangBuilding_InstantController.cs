/*
 * Displays a building's collection dialog and sends the player's choice to the server. LoadData
 * takes a hashtable holding a requirement list and a CityBuildingState. From these it fills the
 * title, the taking time and the two boost-effect labels, sets the enabled look of the instant and
 * take buttons, works out whether a buy-out window is needed, and builds one row per group-01
 * requirement. OnClick dispatches on the clicked GameObject's name. It closes the dialog, sends a
 * quick-complete or collect message, or opens a purchase, resource or worker window. Button state,
 * cbs and the buy-out fields all come from LoadData, so clicks depend on it having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakingGangBuilding_InstantController : CityViewController {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy and DestroyInstance, so it is non-null only while a
    /// dialog is alive.
    /// </summary>
    public static TakingGangBuilding_InstantController instance;

    public UILabel labelWindowTitle;
    public UILabel labelTakeTime;
    public UILabel currGenerate;

    public UISprite credSprite;
    public UISprite follSprite;
    public UISprite prodSprite;

    public UILabel labelDescOne;
    public UILabel labelEffectOne;
    public UILabel labelDescTwo;
    public UILabel labelEffectTwo;

    public UILabel labelExpansions;
    public UILabel labelBuildingReady;
    public UILabel labelCreds;
    public UILabel labelProducts;
    public UILabel labelFollowers;
    public UILabel labelBtnCollect;
    public UIPanel clippingPanel;

    // upgrade button background gray out sprite
    public UISprite bgUpgradeBtn;

    public UnityEngine.Object rowPrefab;
    private GameObject itemPrefab;
    /// <summary>
    /// Raw JSON of the first requirement that has a "buy_out" key, or empty when there is none.
    /// Only set by LoadData.
    /// </summary>
    private string reqItemOfTheBuyOutWindowToShow = string.Empty;
    /// <summary>
    /// The "type" value of that buy-out requirement. In OnClick's TakeButton branch it picks which
    /// window opens: creds, products or followers open NotEnoughResouces, and worker opens Bar.
    /// </summary>
    private string typeOfTheBuyOutWindowToShow = string.Empty;

    private Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();

    private static readonly int ITEMS_PER_FRAME = 20;
    /// <summary>
    /// Requirement row i is placed at x = ITEM_X and y = FIRST_ITEM_Y - ITEM_DISTANCE_Y * i. For
    /// example, index 2 gives y = -252 - 140 = -392.
    /// </summary>
    private static readonly float ITEM_X = 320.0f;
    private static readonly float FIRST_ITEM_Y = -252.0f;
    private static readonly float ITEM_DISTANCE_Y = 70.0f;
    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30.0f;
    private static readonly float TAB_LABEL_ALPHA_SELECTED = 1.0f;
    /// <summary>
    /// Evaluates to 166/255, roughly 0.651.
    /// </summary>
    private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 0xA6 * 1.0f / 0xFF;

    public override void Start() {
        base.Start();
        // Hooks OnClick onto every child BoxCollider that exists at this point.
        InitUIEventListener();

        LoadPrefabs();

        if (CityScene.instance != null)
        {
            Building TempBuilding = CityScene.instance.GetBuildingFromCBS(cbs);

        }
    }

    void LoadPrefabs() {
    }

    // instant diamond
    private bool canClickInstant = false;
    public UISprite bgInstantBtn;
    public UISprite iconInstantDiamond;
    public UILabel labelNumInstantDiamond;

    /// <summary>
    /// Formats seconds as the largest whole unit plus at most one smaller unit, truncating by
    /// integer division. Examples: 0 or negative gives "0", 45 gives "45s", 125 gives "2m" (the
    /// seconds are dropped), 3725 gives "1h2m", and 90061 gives "1d1h".
    /// </summary>
    public string ProcedueSecToString(long nSecTime) {
        string result = string.Empty;

        if (nSecTime <= 0) {
            result += "0";
            return result;
        }

        if (nSecTime < 60) {
            result += nSecTime;
            result += "s";
            return result;
        }

        if (nSecTime < 3600) {
            result += nSecTime / 60;
            result += "m";
            return result;
        }

        // 1 hour == 3600 sec
        if (nSecTime < 60*60*24) {
            result += (nSecTime / 60) / 60;
            result += "h";
            result += (nSecTime / 60) % 60;
            result += "m";
            return result;
        }

        if (nSecTime >= 60 * 60 * 24) {
            result += (nSecTime / 60) / 60 / 24;
            result += "d";
            result += ((nSecTime / 60) / 60) % 24;
            result += "h";
            return result;
        }

        return "--";
    }

    public void ShowIcon(string type) {
        // All three icons are hidden first, so a type other than the three exact, case-sensitive
        // strings leaves none visible.
        credSprite.enabled = false;
        follSprite.enabled = false;
        prodSprite.enabled = false;

        if (type.Equals("creds")) {
            credSprite.enabled = true;
        } else if (type.Equals("products")) {
            prodSprite.enabled = true;
        } else if (type.Equals("followers")) {
            follSprite.enabled = true;
        }
    }

    /// <summary>
    /// Returns before touching anything on null or empty data, and stops after loading the prefab
    /// and requirements when "buidingStates" is missing. That key's spelling must match what
    /// callers put in the table. The labels are then filled in a fixed order: boost effects,
    /// instant button, buy-out fields, title, take time and requirement rows.
    /// </summary>
    public override void LoadData(Hashtable data) {
        if (data == null || data.Count == 0) {
            return;
        }
			HNDebug.Log("TKING itemPrefab load");
        // Loaded again on each call and handed to MakeAnItem for every requirement row.
        itemPrefab = Resources.Load("NGUI/MyCity/TakingBuildingsItem") as GameObject;

        // for item list of required
        if (data.ContainsKey("req") && data["req"] != null) {
            requirements = (List<string>)data["req"];
        }

        // for all sic mem stuff
        if (data.ContainsKey("buidingStates") && data["buidingStates"] != null) {
            cbs = (CityBuildingState)data["buidingStates"];
        }
        else {
            return;
        }

        HNDebug.Log("++++++++GO GO GO   ");

        UpdateFirst2ItemsOfBoostOptions(cbs.Boost_options);

        // check instant completion
        canClickInstant = true;
        bgInstantBtn.spriteName = "button_finish_instant_bg";
        iconInstantDiamond.spriteName = "diamond_icon";
        if (cbs.Json_instant_requirements != null)
        foreach (string info in cbs.Json_instant_requirements) {
            HNDebug.Log("     inst   " + info);

            if (Misc.GetKeyValueFromAJsonString(info, "match?").ToUpper().Equals("FALSE") == true) {
                canClickInstant = false;
                bgInstantBtn.spriteName = "button_gray_bg";
                iconInstantDiamond.spriteName = "diamond_gray_icon";
            }

            // set instant button label
            if (!Misc.GetKeyValueFromAJsonString(info, "diamonds").Equals(string.Empty)) {
                var numDiamond = Misc.GetKeyValueFromAJsonString(info, "diamonds");
                HNLocalizationUtils.SetUILabelText(labelNumInstantDiamond, numDiamond);
            }
        }

        // Both helpers test the same list with the same "buy_out" key check, so the flag is true
        // exactly when the stored requirement string is non-empty.
        ifWeNeedToShowBuyOutWindow = IfNeedBuyOut(cbs.Json_requirements);
        reqItemOfTheBuyOutWindowToShow = GetStrRequirementItemOfBuyOut(cbs.Json_requirements);
        if (reqItemOfTheBuyOutWindowToShow != string.Empty) {
            // Only the "type" field is kept. The full string stays in
            // reqItemOfTheBuyOutWindowToShow and is passed to the worker window.
            var type = (MiniJSON.JsonDecode(reqItemOfTheBuyOutWindowToShow) as Hashtable)["type"] as string;
            typeOfTheBuyOutWindowToShow = type;
        }

        // slug , name
        string NameOfBuilding = cbs.Slug;
        HNLocalizationUtils.SetUILabelText(
            labelWindowTitle
            , HNStrings.Get(NameOfBuilding));

        // taking time
        string TimeStr = ProcedueSecToString(cbs.Taking_time);
        HNLocalizationUtils.SetUILabelText(
            labelTakeTime
            , TimeStr);

        // json_requirements
        HNDebug.Log("TakingController: requirements:" + cbs.Json_requirements.Count);

        // Only requirements in group 01 become rows; the other groups are not displayed here.
        List<string> g1_lst = Building.GetRequirementGroup(
            cbs.Json_requirements,
            Building.CityRequirementGroup.CITYREQUIREMENTGROUP_01);

        // The sprite name doubles as the take button's enabled state. OnClick ignores TakeButton
        // while it is "button_gray". That happens when any group-01 entry is an unmet requirement
        // of type "building". Renaming these sprites would change the click gating.
        bgUpgradeBtn.spriteName = "collect_button";
        for (int i = 0; i < g1_lst.Count; ++i) {
            // Here match? is cast to bool, so it must be a JSON boolean. The instant check instead
            // reads it through Misc as text.
            if ((bool)(MiniJSON.JsonDecode(g1_lst[i]) as Hashtable)["match?"] == false
                && (MiniJSON.JsonDecode(g1_lst[i]) as Hashtable)["type"].ToString().Equals("building")) {
                bgUpgradeBtn.spriteName = "button_gray";
            }
            // The loop index sets both the row's vertical position and its Even/Odd striping.
            MakeAnItem(itemPrefab, g1_lst[i], i);
        }
    }

    /// <summary>
    /// Returns the raw string of the first entry that decodes to an object containing "buy_out".
    /// Entries that do not decode to an object are skipped, and an empty list returns string.Empty.
    /// </summary>
    public string GetStrRequirementItemOfBuyOut(List<string> list) {
        for (int i = 0; i < list.Count; ++i) {
            Hashtable ht = MiniJSON.JsonDecode(list[i]) as Hashtable;
            if (ht != null && ht.Contains("buy_out") == true) {
                return list[i];
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Uses the same test as GetStrRequirementItemOfBuyOut but only reports whether a match exists.
    /// </summary>
    public bool IfNeedBuyOut(List<string> list) {
        for (int i = 0; i < list.Count; ++i) {
            HNDebug.Log("json_req BUYOUT?" + list[i]);
            Hashtable ht = MiniJSON.JsonDecode(list[i]) as Hashtable;
           
            if (ht != null && ht.Contains("buy_out") == true)
            {
                HNDebug.Log("buy_out------>" + list[i]);
                return true;
            }
            else
            {
                HNDebug.Log("NO NEED");
            }
        }

        return false;
    }


    /// <summary>
    /// Fills the effect labels for at most the first two boost options; any further options are not
    /// shown. Every '[' and ']' is stripped from the Effects text so a one-element JSON array
    /// decodes as a single object. A "points" value shows as "+5 attack" and a "ratio" of 0.25
    /// shows as "+25% attack". A negative value keeps its own minus sign, as in "-10% attack".
    /// </summary>
    public void UpdateFirst2ItemsOfBoostOptions(List<CityItemDesc> bopt) {
        if (bopt == null) {
            HNDebug.Log("null");
            return;
        }

        // update item 1
        if (bopt.Count > 0 && bopt[0] != null) {

            var strEffectJsonString = bopt[0].Effects.ToString();

            // remove []
            strEffectJsonString = strEffectJsonString.Replace("[", string.Empty);
            strEffectJsonString = strEffectJsonString.Replace("]", string.Empty);
            HNDebug.Log("strEffectJsonString:" + strEffectJsonString);

            var hash = MiniJSON.JsonDecode(strEffectJsonString) as Hashtable;
            if (hash.Contains("points") == true) {
                // Formatting then parsing accepts whatever numeric type the decoder boxed the
                // value as.
                float points = float.Parse(string.Format("{0}", hash["points"]));
                string flag_new_line = string.Empty;
                // Zero counts as non-negative, so it shows as "+0".
                if (points >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }
                string sourceString = flag_new_line + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["points"].ToString() + " " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(labelEffectOne, sourceString);
            }
            // Checked after points and written to the same label, so when both keys exist the
            // ratio text is what remains.
            if (hash.Contains("ratio") == true) {
                float ratio = float.Parse(string.Format("{0}", hash["ratio"]));

                string flag_new_line = string.Empty;
                if ( float.Parse( string.Format("{0}", hash["ratio"]) ) >= 0.0f)
                {
                    flag_new_line = "+";
                }
                else
                {
                    flag_new_line = string.Empty;
                }

                var sourceString = flag_new_line + ( ratio * 100 ) + "% " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(labelEffectOne, sourceString);
            }
        }

        // The second option feeds labelEffectTwo using the same points and ratio rules.
        if (bopt.Count > 1 && bopt[1] != null) {
            var strEffectJsonString = bopt[1].Effects.ToString();

            // remove []
            strEffectJsonString = strEffectJsonString.Replace("[", string.Empty);
            strEffectJsonString = strEffectJsonString.Replace("]", string.Empty);
            HNDebug.Log("strEffectJsonString1:" + strEffectJsonString);

            var hash = MiniJSON.JsonDecode(strEffectJsonString) as Hashtable;
            if (hash.Contains("points") == true) {
                float points = float.Parse(string.Format("{0}", hash["points"]));

                string flag_new_line = string.Empty;
                if (points >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }

                string sourceString = flag_new_line + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["points"].ToString() + " " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(labelEffectTwo, sourceString);
            }
            if (hash.Contains("ratio") == true) {
                float ratio = float.Parse(string.Format("{0}", hash["ratio"]));
                string flag_new_line = string.Empty;
                if (float.Parse(string.Format("{0}", hash["ratio"])) >= 0.0f) {
                    flag_new_line = "+";
                }
                else {
                    flag_new_line = string.Empty;
                }
                var sourceString = flag_new_line + (ratio * 100) + "% " + (MiniJSON.JsonDecode(strEffectJsonString) as Hashtable)["effect"].ToString();
                HNLocalizationUtils.SetUILabelText(labelEffectTwo, sourceString);
            }
        }
    }

    /// <summary>
    /// Make an item.
    /// </summary>
    /// <param name="itemPrefab">Item prefab.</param>
    /// <param name="buildingCollectInfo">info of (building) to be used</param>
    /// <param name="index">Index.</param>
    private void MakeAnItem(GameObject itemPrefab, string buildingCollectInfo, int index) {

        // The row is parented under clippingPanel, so it is clipped with the list.
        Transform item = NGUITools.AddChild(clippingPanel.gameObject, itemPrefab).transform;

        // For example, index 3 lands at y = -252 - 210 = -462, with z = -1.
        item.localPosition = new Vector3(ITEM_X, FIRST_ITEM_Y - ITEM_DISTANCE_Y * index, -1f);

        // Remove the diffence of depth-test between material and panel
        UnityEngine.Object.Destroy(item.gameObject.GetComponent<UIPanel>());

        TakingBuildingsItemController itemController = item.gameObject.GetComponent<TakingBuildingsItemController>();
        // Index 0 is "Even" and 1 is "Odd". The row also receives this controller as
        // "listController".
        itemController.LoadData(new Hashtable {
            { "buildingInfo", buildingCollectInfo },
            { "EvenOrOdd", index % 2 == 0 ? "Even" : "Odd" },
            { "listController", this }
        });
    }

    /// <summary>
    /// Disables every active FingerGestures component while the dialog is up. OnDestroy re-enables
    /// whatever is active at that time.
    /// </summary>
    public void Awake() {
        instance = this;

        rowPrefab = Resources.Load("NGUI/LadderItem");

        gestures = NGUITools.FindActive<FingerGestures>();
        foreach (var g in gestures) {
            g.enabled = false;
        }

        BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Called directly from OnClick and DestroyInstance, and also by Unity when the object is
    /// destroyed. It restores gestures, unblocks the current scene and runs ScaleDestroy.
    /// </summary>
    public void OnDestroy() {
        instance = null;
        foreach (var g in NGUITools.FindActive<FingerGestures>()) {
            g.enabled = true;
        }

        HNSceneManager.instance.currentScene.Unblock();
        ScaleDestroy();
    }

    void InitUIEventListener() {
        HNDebug.Log("CLK CLK CLK INIT");

        // Colliders added after Start, such as rows created later, are not hooked by this pass.
        BoxCollider[] bodyBoxColliders = gameObject.GetComponentsInChildren<BoxCollider>();
      
        foreach (BoxCollider boxCollider in bodyBoxColliders) {
            UIEventListener.Get(boxCollider.gameObject).onClick = OnClick;
        }
    }

    private bool ifWeNeedToShowBuyOutWindow = false;
    private List<string> requirements;
    private CityBuildingState cbs;

    /// <summary>
    /// The flag limits the message to one send per dialog instance. It is sent with Building_id -1.
    /// </summary>
    public void ResendBuildingCollectReadyMessage() {
        if (alreadyResendBuildingCollectReadyMessage) {
            return;
        }

        alreadyResendBuildingCollectReadyMessage = true;

        BuildingCollectReadyMessage msg = new BuildingCollectReadyMessage();
        msg.Building_id = -1;
        SocketsManager.instance.Send(msg);
    }

    /// <summary>
    /// Dispatches on exact GameObject names, so renaming a button in the prefab silently
    /// disconnects it.
    /// </summary>
    public void OnClick(GameObject src) {
        HNDebug.Log("CLK CLK CLK" + src.name);

        if (src.name == "CloseButton") {
            // close _self
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "InstantButton") {

            // When instant completion is not allowed, the dialog closes and the purchase scene
            // opens instead.
            if (!canClickInstant) {
                HNDebug.LogError("  >>>>goto diamond buy scene");
                OnDestroy();
                PurchaseScene.Open(true);

                return;
            }

            HNDebug.LogError("  >>>>send some instant msg");

            // Needs cbs from LoadData for the building id.
            CityBuildingActionMessage cba = new CityBuildingActionMessage();
            cba.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_QUICKCOMPLETE;

            cba.Building_id = cbs.Building_id;
            SocketsManager.instance.Send(cba);

            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "TakeButton") {
            // A grayed take button ignores the click and leaves the dialog open.
            if (bgUpgradeBtn.spriteName == "button_gray") {
                return;
            }

            // With no buy-out, the dialog closes and a collect action is sent. The building id is
            // also stored in CityScene.ReopenDialogId.
            if (ifWeNeedToShowBuyOutWindow == false) {
                OnDestroy();
                CityBuildingActionMessage collectMsg = new CityBuildingActionMessage();
                collectMsg.Building_id = cbs.Building_id;
                collectMsg.Action = CITYBUILDING_ACTION.CITYBUILDING_ACTION_COLLECT;
                SocketsManager.instance.Send(collectMsg);

                CityScene.instance.ReopenDialogId = cbs.Building_id;
                CityScene.instance.hoverDialogName = string.Empty;
            }
            else {
                // On the buy-out path the dialog stays open and a second window is created with
                // this controller as "fatherobject". A type other than the four handled strings
                // does nothing.
                if (typeOfTheBuyOutWindowToShow != string.Empty) {
                    if (typeOfTheBuyOutWindowToShow.Equals("creds") == true ||
                        typeOfTheBuyOutWindowToShow.Equals("products") == true ||
                        typeOfTheBuyOutWindowToShow.Equals("followers") == true) {
                        var obj = Instantiate(Resources.Load("NGUI/MyCity/NotEnoughResouces")) as GameObject;
                        NotEnoughResoucesController ct = obj.GetComponent<NotEnoughResoucesController>();
                        if (ct != null && obj != null) {

                            ct.LoadData(new Hashtable(){
                            {"cbs",this.cbs},
                            {"action","take"},
                            {"fatherobject",this}
                            });
                        }
                    }
                    else if (typeOfTheBuyOutWindowToShow.Equals("worker")) {
                        var obj = Instantiate(Resources.Load("NGUI/MyCity/Bar")) as GameObject;
                        BarController ct = obj.GetComponent<BarController>();
                        if (ct != null && obj != null) {
                            ct.LoadData(new Hashtable(){
                            {"cbs",this.cbs},
                            {"type",this.typeOfTheBuyOutWindowToShow},
                            {"req",this.reqItemOfTheBuyOutWindowToShow},
                            {"fatherobject",this}
                            });
                        }
                    }
                }
            }
        }
        else if (src.name.ToLower().Contains("mask")) {
            // close _self
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
    }

    /// <summary>
    /// Guards ResendBuildingCollectReadyMessage so it sends at most once.
    /// </summary>
    bool alreadyResendBuildingCollectReadyMessage = false;

    public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll) {
    }

    public void RefreshAppearance() {
        // to be override
    }

    /// <summary>
    /// Does nothing when no dialog is open. Otherwise it runs the teardown and clears the static
    /// reference.
    /// </summary>
    public static void DestroyInstance() {
        if (instance != null) {
            instance.OnDestroy();
            instance = null;
        }
    }

    private FingerGestures[] gestures;
    private int nShowCred;
    private int nShowProd;
    private int nShowFoll;
}
