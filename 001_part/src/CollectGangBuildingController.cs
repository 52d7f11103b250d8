/*
 * Runs three NGUI dialogs for a city view: a boost picker for a gang building, a collection report
 * listing ready buildings, and that report's row. The boost picker is filled either from a
 * CityBuildingState for a first selection or from a reselect response for a change. It tracks
 * which of two options is ticked and sends either a boost-select action or a reselect message
 * through SocketsManager. The report builds one row per collect state, sums creds, products and
 * followers, and can send a collect-all action. A timed row counts down each second and, at zero,
 * closes its report and asks the report to request the ready buildings again. Both dialogs disable
 * active FingerGestures in Awake, restore them in OnDestroy, and route every child BoxCollider
 * click to their OnClick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	/// <summary>
	/// Picks one of a building's first two boost options; a static instance lets DestroyInstance
	/// close it from elsewhere, and fields set by one LoadData call persist into the next unless
	/// that call overwrites them.
	/// </summary>
	public class CollectGangBuildingController : CityViewController
	{
		/// <summary>
		/// Assigned in Awake and cleared in OnDestroy and DestroyInstance.
		/// </summary>
		public static CollectGangBuildingController instance;
		public GameObject ojDiamondButton;
		public GameObject ojCloseButton;
        /// <summary>
        /// Reselect response; when set without a cbs, LoadData takes the reselect path, and the
        /// ChangeButton click reads its Building_id.
        /// </summary>
        public GangBuildingReselectRequirementsMessageResponseMessage remsg = null;
		public UILabel labelDiamond;

        public UILabel labelBuildingName;
        public UILabel labelDescOne;
        public UILabel labelEffectOne;

        public UILabel labelDescTwo;
        public UILabel labelEffectTwo;

		public UILabel labelExpansions;
		public UILabel labelBuildingReady;
		public UILabel labelCreds;
		public UILabel labelProducts;
		public UILabel labelFollowers;
		
		public UISprite  tickSprite1;
		public UISprite  tickSprite2;
        public UISprite bgInstantBtn;
        
		
        /// <summary>
        /// Starts false and becomes true only in the reselect path, then drops back to false if any
        /// requirement reports "match?" as false; when false, ChangeButton opens the purchase scene
        /// instead of sending.
        /// </summary>
        private bool canClickInstant = false;
        public UISprite iconInstantDiamond;

		/// <summary>
		/// True only in reselect mode, where ChooseBoostTick compares a new tick against
		/// itemNumPlayerAlreadyChoosed to decide between the diamond and close buttons.
		/// </summary>
		private bool playerChoosed = false;

		/// <summary>
		/// 1 or 2 for the ticked option, sent as the zero-based Param (nChoose-1); it starts at -1,
		/// and ChooseBoostTick(-1) clears the ticks without resetting it.
		/// </summary>
		private int nChoose = -1;

		/// <summary>
		/// 1-based position of the boost the building already has in reselect mode; stays -1 when
		/// no option slug matches.
		/// </summary>
		private int itemNumPlayerAlreadyChoosed = -1;

        private CityBuildingState cbs = null;
		public CollectGangBuildingController ()
		{
		}

		
		public override void Start()
		{
			base.Start();
			

			// onClick is assigned with "=", so wiring the listeners again in LoadData or after a
			// tick replaces the handler rather than stacking a second call.
			InitUIEventListener();
		}
		
		public override void LoadData(Hashtable data)
		{
            if (data == null)
                return;

            HNDebug.Log("dddd:"+data.ContainsKey("reselectmsg"));
            if(data.ContainsKey("cbs") && data["cbs"] != null)
            {
                HNDebug.Log("we set cbs");
                // A direct cast, so a "cbs" value of another type throws here, while "reselectmsg"
                // uses "as" and a wrong type simply yields null.
                this.cbs = (CityBuildingState)data["cbs"];
                HNDebug.Log("we set cbs :" + this.cbs);
            }
            if (data.ContainsKey("reselectmsg") && data["reselectmsg"] != null)
            {
                this.remsg = data["reselectmsg"] as GangBuildingReselectRequirementsMessageResponseMessage;
            }

            HNDebug.Log("we set cbs2 :" + this.remsg);
            // With neither source available the dialog is left untouched and no listeners are
            // wired.
            if (cbs == null && this.remsg == null)
                return;
            // The normal path needs cbs and no "reselectmsg" key at all, since a key holding null
            // still counts as present; the reselect path needs cbs to be null, so when both are
            // set neither path runs.
            InitUIEventListener();


            //whether it is a normal unlock or a reselect
            if (cbs != null && !data.ContainsKey("reselectmsg") )
            {
                //Saving cbs, getting page ready to display names / boost things
                playerChoosed = false;
                HNLocalizationUtils.SetUILabelText(labelBuildingName, HNStrings.Get(cbs.Slug));

                //If it's an item already chosen
                int i =0;
                // Ticks are cleared first; in READY_FOR_BOOST_SELECT each Boost_items slug found
                // among Boost_options ticks that option 1-based, e.g. options [a, b] and items [b]
                // give ChooseBoostTick(2), and with several matches the last one wins.
                ChooseBoostTick(-1);
                this.ojDiamondButton.SetActive(false);
                // In any other state the ticks stay cleared and the diamond button stays hidden
                // from the step above; the close button is not touched on this path.
                if(cbs.State!=CITYBUILDING_STATE.READY_FOR_BOOST_SELECT)
                {
                    ChooseBoostTick(-1);
                }else
                {
                    foreach (string s in cbs.Boost_items)
                    {
                        // Matches past the second option call ChooseBoostTick with 3 or more,
                        // which it ignores.
                        for (i = 0; i < cbs.Boost_options.Count; i++)
                        {
                            if (s == cbs.Boost_options[i].Slug)
                            {
                                ChooseBoostTick(i + 1);
                            }
                            
                        }
                    }
                    // Runs after the ticking, so it overrides the close-button choice
                    // ChooseBoostTick made and leaves the diamond button visible.
                    this.ojDiamondButton.SetActive(true);
                    this.ojCloseButton.SetActive(false);
                }




                // Logging only; the loop prints at most the first two options because only those
                // have labels.
                HNDebug.Log(cbs.Boost_options.Count);
                i =0;
                for (i = 0; i < cbs.Boost_options.Count; i++)
                {
                    if (i < 2)
                    {
                        HNDebug.Log("Boost_options:" + cbs.Boost_options[i]);
                    }
                    
                }

                HNDebug.Log(cbs.Boost_items.Count);
                foreach (string s in cbs.Boost_items)
                {
                    HNDebug.Log("Boost_items:" + s);
                }
            } else if (cbs == null && this.remsg != null)
            {
                // Reselect mode: playerChoosed is set before any tick so later clicks compare
                // against the current boost.
                playerChoosed = true;
                //Use remsg to get boost things
                ChooseBoostTick(-1);
                
                HNLocalizationUtils.SetUILabelText(labelBuildingName, HNStrings.Get(remsg.Slug));
                this.ojDiamondButton.SetActive(false);
                this.ojCloseButton.SetActive(true);
                String strReq = String.Empty;


                //Making sure you can change to your intended boost
                canClickInstant = true;
                // The instant button starts in its active look; each requirement must decode to an
                // object with "type" and "match?" entries, a "diamonds" type puts its "diamonds"
                // value on the cost label, and any "match?" equal to false in any case greys the
                // button for the rest of the loop. Example: a diamonds requirement of 50 that
                // matches plus another requirement with "match?" false shows 50 on a grey button.
                bgInstantBtn.spriteName="button_finish_instant_bg";
                iconInstantDiamond.spriteName="diamond_icon";
                foreach(String s in remsg.Json_requirements)
                {

                    HNDebug.Log("----------req-------:" + s);
                    if ((MiniJSON.JsonDecode(s) as Hashtable)["type"].ToString().Equals("diamonds"))
                    {
                        HNLocalizationUtils.SetUILabelText(labelDiamond, ((MiniJSON.JsonDecode(s) as Hashtable)["diamonds"].ToString()));
                    }
                    if ((MiniJSON.JsonDecode(s) as Hashtable)["match?"].ToString().ToUpper().Equals("FALSE"))
                    {
                        bgInstantBtn.spriteName="button_gray_bg";
                        iconInstantDiamond.spriteName="diamond_gray_icon";
                        canClickInstant=false;
                    }
                    
                }

                // Here Boost_items is one slug string, unlike the list on CityBuildingState.
                String boostGiven = remsg.Boost_items;
                int i = 0;
                UpdateFirst2ItemsOfBoostOptions(remsg.Boost_options);
                foreach(CityItemDesc s in remsg.Boost_options)
                {
                    HNDebug.Log("----------allitems-------:" + s.Slug.ToString());                    
                                        
                }
                HNDebug.Log("----------choose-------:" + boostGiven);
                // ChooseBoostTick runs before itemNumPlayerAlreadyChoosed is updated, so this
                // first tick sees the earlier value (-1 on a fresh dialog) and shows the close
                // button.
                for (i = 0; i < remsg.Boost_options.Count; i++)
                {
                    if (boostGiven == remsg.Boost_options[i].Slug )
                    {
                        ChooseBoostTick(i + 1);
                        itemNumPlayerAlreadyChoosed = (i+1);
                    }                    
                }
            }
		}

        /// <summary>
        /// Writes the effect text of options 0 and 1 into labelEffectOne and labelEffectTwo; a null
        /// list returns, and options past the second are ignored.
        /// </summary>
        public void UpdateFirst2ItemsOfBoostOptions(List<CityItemDesc> bopt)
        {
            if (bopt == null)
                return;
            if (bopt.Count > 0 && bopt[0] != null)
            {
                // The string form of Effects is handled as JSON with every square bracket removed,
                // so a one-element array becomes a single object MiniJSON decodes to a Hashtable;
                // brackets nested inside the object are removed too.
                String strEffect = bopt[0].Effects.ToString();
                strEffect = strEffect.Replace("[", String.Empty);
                strEffect = strEffect.Replace("]",String.Empty);
                HNDebug.Log("strEffectJsonString:" + strEffect);
                Hashtable hstable = MiniJSON.JsonDecode(strEffect) as Hashtable;
                if (hstable.Contains("points"))
                {
                    // A "points" entry becomes "+5 creds" for 5, while a negative value keeps its
                    // own minus sign; the printed number is the decoded value's ToString, not the
                    // parsed float.
                    float nPoints = float.Parse(string.Format("{0}",hstable["points"]));
                    String strPrefix = String.Empty;
                    if (nPoints >= 0)
                        strPrefix = "+";
                    else
                        strPrefix = String.Empty;

                    String strEffectContent = strPrefix + (MiniJSON.JsonDecode(strEffect) as Hashtable)["points"].ToString() + " " + (MiniJSON.JsonDecode(strEffect) as Hashtable)["effect"].ToString();
                    HNLocalizationUtils.SetUILabelText(labelEffectOne, strEffectContent);
                }
                if (hstable.Contains("ratio"))
                {
                    // A "ratio" entry is shown as a percentage, e.g. 0.25 with effect "creds"
                    // gives "+25% creds"; if an effect has both keys, this text replaces the
                    // points text.
                    float nRatio = float.Parse(string.Format("{0}",hstable["ratio"]));
                    String strPrefix = String.Empty;
                    if (float.Parse(string.Format("{0}",hstable["ratio"])) >= 0)
                        strPrefix = "+";
                    else
                        strPrefix = String.Empty;


                    String strEffectContent = strPrefix + (nRatio*100) +"% "+ (MiniJSON.JsonDecode(strEffect) as Hashtable)["effect"].ToString();
                    HNLocalizationUtils.SetUILabelText(labelEffectOne, strEffectContent);
                }
            }

            // Same decoding as for the first option, written to the second pair of labels.
            if (bopt.Count > 1 && bopt[1] != null)
            {
                String strEffect = bopt[1].Effects.ToString();
                strEffect = strEffect.Replace("[", String.Empty);
                strEffect = strEffect.Replace("]", String.Empty);
                HNDebug.Log("strEffectJsonString1:" + strEffect);
                Hashtable hstable = MiniJSON.JsonDecode(strEffect) as Hashtable;
                if (hstable.Contains("points"))
                {
                    float nPoints = float.Parse(string.Format("{0}",hstable["points"]));
                    String strPrefix = String.Empty;
                    if (nPoints >= 0)
                        strPrefix = "+";
                    else
                        strPrefix = String.Empty;

                    String strEffectContent = strPrefix + (MiniJSON.JsonDecode(strEffect) as Hashtable)["points"].ToString() + " " + (MiniJSON.JsonDecode(strEffect) as Hashtable)["effect"].ToString();
                    HNLocalizationUtils.SetUILabelText(labelEffectTwo, strEffectContent);
                }
                if (hstable.Contains("ratio"))
                {
                    float nRatio = float.Parse(string.Format("{0}",hstable["ratio"]));
                    String strPrefix = String.Empty;
                    if (float.Parse(string.Format("{0}",hstable["ratio"])) >= 0)
                        strPrefix = "+";
                    else
                        strPrefix = String.Empty;


                    String strEffectContent = strPrefix + (nRatio * 100) + "% " + (MiniJSON.JsonDecode(strEffect) as Hashtable)["effect"].ToString();
                    HNLocalizationUtils.SetUILabelText(labelEffectTwo, strEffectContent);
                }
            }
        }

	    /// <summary>
	    /// Accepts -1, 1 or 2; any other value changes nothing.
	    /// </summary>
	    public void ChooseBoostTick(int choose) // sets the selected one among the first two options
        {
            if (choose == -1 )
            {
                tickSprite1.enabled = false;
                tickSprite2.enabled = false;
            }
            else if (choose == 1)
            {

                //if there already is a pre-existing selection choosed, and it's different than what the actual
                //one is, then diamond button appears
                if (playerChoosed && this.itemNumPlayerAlreadyChoosed != -1 &&
                    this.itemNumPlayerAlreadyChoosed != choose)
                {
                    this.ojDiamondButton.SetActive(true);
                    this.ojCloseButton.SetActive(false);
                }else
                {
                    this.ojDiamondButton.SetActive(false);
                    this.ojCloseButton.SetActive(true);
                }

                // Example in reselect mode with current boost 2: choosing 1 shows the diamond
                // button and hides close, and choosing 2 again restores the close button.
                nChoose = 1;
                tickSprite1.enabled = true;
                tickSprite2.enabled = false;


            }
            else if (choose == 2)
            {

                //if there already is a pre-existing selection choosed, and it's different than what the actual
                //one is, then diamond button appears
                if (playerChoosed && this.itemNumPlayerAlreadyChoosed != -1 &&
                    this.itemNumPlayerAlreadyChoosed != choose)
                {
                    this.ojDiamondButton.SetActive(true);
                    this.ojCloseButton.SetActive(false);
                }
                else
                {
                    this.ojDiamondButton.SetActive(false);
                    this.ojCloseButton.SetActive(true);
                }
                nChoose = 2;
                tickSprite1.enabled = false;
                tickSprite2.enabled = true;


            }
        }
        
        /// <summary>
        /// Filled in Awake, but OnDestroy re-queries the active components instead of using this
        /// array.
        /// </summary>
        private FingerGestures[] gestures;
        /// <summary>
        /// Runs before Start and LoadData; every FingerGestures component NGUITools.FindActive
        /// returns is disabled until OnDestroy.
        /// </summary>
        public void Awake()
        {
            instance = this;
            
            gestures=NGUITools.FindActive<FingerGestures>();
            foreach(FingerGestures gest in gestures)
                gest.enabled=false;
            UnityEngine.BoxCollider box=this.gameObject.GetComponent<UnityEngine.BoxCollider>();
        }
        
        /// <summary>
        /// Called by Unity and also directly from OnClick and DestroyInstance; it re-enables
        /// FingerGestures and unblocks the current scene.
        /// </summary>
        public void OnDestroy()
        {
            ScaleDestroy();
            instance=null;
            
            foreach(FingerGestures gest in NGUITools.FindActive<FingerGestures>())
                gest.enabled=true;
            HNSceneManager.instance.currentScene.Unblock();
        }
        
        /// <summary>
        /// Clicks are told apart in OnClick by GameObject name, so renaming a button in the prefab
        /// stops its branch from running.
        /// </summary>
        private void InitUIEventListener()
        {
            HNDebug.Log("CLK CLK CLK INIT");
            foreach(UnityEngine.BoxCollider btnBoxCollider in this.gameObject.GetComponentsInChildren<UnityEngine.BoxCollider>())
            {
                UIEventListener.Get(btnBoxCollider.gameObject).onClick=new UIEventListener.VoidDelegate(OnClick);
            }
        }

		/// <summary>
		/// The dialog is closed before each message is built, so an early return still leaves it
		/// closed.
		/// </summary>
		public void OnClick(GameObject src)
		{
			
			HNDebug.Log ("CLK CLK CLK GangBuilding->"+src.name);
			if (src.name == "CloseButton")
			{
				OnDestroy();
				CityScene.instance.hoverDialogName=string.Empty;
			}else if(src.name == "ChangeButton")
			{
                // Without every requirement matched, the click leads to the purchase scene and no
                // reselect message is sent.
                if (!canClickInstant)
                {
                    HNDebug.LogError("  >>>>goto diamond buy scene");
                    OnDestroy();
                    PurchaseScene.Open(true);
                    return;
                }
				OnDestroy();
				GangBuildingReselectMessage msg = new GangBuildingReselectMessage();

                if (remsg == null)
                {
                    HNDebug.Log("remsg is null");
                }
				msg.Building_id = remsg.Building_id;
				// Only a tick of 1 or 2 is sent; with nothing chosen the dialog closes silently.
				if(nChoose == -1 || nChoose == 0){
					return;
				}


				// Zero-based choice: the left option (1) is sent as 0, the right option (2) as 1.
				msg.Param =  nChoose-1 ;

				
				SocketsManager.instance.Send(msg);
				
				CityScene.instance.hoverDialogName=string.Empty;
			}else if(src.name == "DoneButton")
			{
				OnDestroy();
				CityScene.instance.hoverDialogName=string.Empty;
				CityBuildingActionMessage msg = new CityBuildingActionMessage();  

				msg.Action = CITYBUILDING_ACTION.BOOST_SELECT;
				// In reselect mode cbs is null, so this button sends nothing there.
				if(cbs == null)
				{
					HNDebug.Log("  cbs is null");
					return;
				}
				msg.Building_id = cbs.Building_id;
				// Same choice encoding as ChangeButton: nChoose 2 goes out as Param 1.
				msg.Flag="BoostBtn";
				if(nChoose == -1 || nChoose == 0){
					HNDebug.Log("  nChoose");
					return;
				}
				msg.Param =  nChoose-1 ;

				SocketsManager.instance.Send(msg);
			}else if(src.name == "Sprite - AvatarBgRight")
			{
				HNDebug.Log ("right");
				// Re-wiring after a tick covers colliders that become active with the new state.
				ChooseBoostTick(2);
				InitUIEventListener();
			}else if(src.name =="Sprite - AvatarBgLeft")
			{
				HNDebug.Log ("left");
				ChooseBoostTick(1);
				InitUIEventListener();
			}
		}

		
		public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
		{
			
		}
		
		public void RefreshAppearance()
		{
		}

		/// <summary>
		/// Lets other code close the open dialog; does nothing when none is open.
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
/// <summary>
/// Lists each building's collect state as a row under clippingPanel and can collect everything at
/// once; a static instance supports DestroyInstance.
/// </summary>
public class CollectionReportController : CityViewController
	{
	    public static CollectionReportController instance;
	    
	    public UILabel labelExpansions;
	    public UILabel labelBuildingReady;
	    public UILabel labelCreds;
	    public UILabel labelProducts;
	    public UILabel labelFollowers;
	    public UILabel labelBtnCollect;
	    public UIPanel clippingPanel;
		
		/// <summary>
		/// Row transform per Building_id; a repeated id replaces the entry with the newest row.
		/// </summary>
		private Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();
		
		/// <summary>
		/// Loaded in Awake from a resource path; rows are built from itemPrefab instead.
		/// </summary>
		public UnityEngine.Object rowPrefab;
		private GameObject itemPrefab;
	    
	    private static readonly int ITEMS_PER_FRAME = 20;
	    
	    /// <summary>
	    /// Row layout: x is fixed at 320 and rows go down 70 units from y -252, so index 3 sits at
	    /// -252 - 70*3 = -462.
	    /// </summary>
	    private static readonly float ITEM_X = 320f;
	    private static readonly float FIRST_ITEM_Y = -252f;
	    private static readonly float ITEM_DISTANCE_Y = 70f;
	    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30f;
	    
		private static readonly float TAB_LABEL_ALPHA_SELECTED = 1.0f;
		private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 0.6509804f; //166 255
		private FingerGestures[] gestures;
        
        public override void Start()
        {
            base.Start();
            
            InitUIEventListener();
            LoadPrefabs();
        }

        /// <summary>
        /// LoadData loads the same prefab itself, so building rows does not depend on Start having
        /// run first.
        /// </summary>
        private void LoadPrefabs()
        {
            itemPrefab = UnityEngine.Resources.Load("NGUI/MyCity/CollectionReportItem") as UnityEngine.GameObject;
        }

		/// <summary>
		/// Running totals shown on the labels; LoadData adds to them without resetting, and the
		/// collect button uses their sum to decide whether to send.
		/// </summary>
		private int nShowCred = 0;
		private int nShowProd = 0;
		private int nShowFoll = 0;
	    /// <summary>
	    /// Expects "nReady" and "buidingCollectStates" keys (spelled as the sender uses them). Only
	    /// "cred", "product" and "follower" icons add to totals, though every state gets a row;
	    /// e.g. cred 100, cred 50 and product 30 give 150, 30 and 0.
	    /// </summary>
	    public override void LoadData(System.Collections.Hashtable data)
	    {
	    	HNLocalizationUtils.SetUILabelText(labelBuildingReady,data["nReady"].ToString());
	    	List<BuildingCollectState> t = data["buidingCollectStates"] as List<BuildingCollectState>;
	    	HNDebug.Log ("TTTTTTTTTTOnBuildingCollectReadyMessageResponseMessage" + t.Count);
		itemPrefab = UnityEngine.Resources.Load("NGUI/MyCity/CollectionReportItem") as UnityEngine.GameObject;

			for (int i = 0; i < t.Count; i++) 
			{
				HNDebug.Log ("##" + t [i]);
				if(t[i].Icon.Equals("cred"))
					nShowCred += t[i].Value;
				
				if(t[i].Icon.Equals("product"))
					nShowProd += t[i].Value;
				
				if(t[i].Icon.Equals("follower"))
					nShowFoll += t[i].Value;
				
				MakeAnItem(itemPrefab,t[i],i);
			}
			
			HNLocalizationUtils.SetUILabelText(labelCreds,nShowCred.ToString());	
			HNLocalizationUtils.SetUILabelText(labelProducts,nShowProd.ToString());	
			HNLocalizationUtils.SetUILabelText(labelFollowers,nShowFoll.ToString());	
	    }
		
		/// <summary>
		/// Instantiates one row under the clipping panel, places it by index, records it by
		/// building id, and hands it its data.
		/// </summary>
		private void MakeAnItem(GameObject itemPrefab, BuildingCollectState buildingCollectInfo,int index)
		{
			HNDebug.Log("LOAD ITEM dATA1");
			HNDebug.Log(clippingPanel.gameObject);
			HNDebug.Log(itemPrefab);
	        Transform itemTransform = NGUITools.AddChild(clippingPanel.gameObject,itemPrefab).transform;
			HNDebug.Log("LOAD ITEM dATA2");
	        itemTransform.localPosition=new Vector3(
				ITEM_X,
				FIRST_ITEM_Y - ITEM_DISTANCE_Y*index,
				-1);
	        //Remove a weird panel attached to the instantiated objects
	        UnityEngine.Object.Destroy(itemTransform.gameObject.GetComponent<UIPanel>());
	        
	        // Indexed assignment, so a duplicate Building_id overwrites instead of throwing as Add
	        // would.
	        itemTransforms[buildingCollectInfo.Building_id] = itemTransform;
	        
	        CollectionReportItemController itemController = itemTransform.gameObject.GetComponent<CollectionReportItemController>();
			HNDebug.Log("EVEN?"+ (index%2==0?"Even":"Odd"));
	        // The row gets this controller so a finished timer can close the report and ask for
	        // fresh data; index 0 is "Even", index 1 "Odd".
	        itemController.LoadData(new Hashtable {
				{"buildingInfo",buildingCollectInfo},
				{"listController",this},
				{"EvenOrOdd", index%2==0?"Even":"Odd"}
	        });
		}
	    /// <summary>
	    /// Sets instance and disables active FingerGestures the same way as the boost dialog.
	    /// </summary>
	    public void Awake()
	    {
            instance = this;
            rowPrefab = UnityEngine.Resources.Load("NGUI/LadderItem");
            gestures=NGUITools.FindActive<FingerGestures>();
            foreach(FingerGestures gest in gestures)
                    gest.enabled=false;
            UnityEngine.BoxCollider box=this.gameObject.GetComponent<UnityEngine.BoxCollider>();
	    }
	    
	    public void OnDestroy()
	    {
	        ScaleDestroy();
	        instance=null;

            foreach(FingerGestures gest in NGUITools.FindActive<FingerGestures>())
    	        gest.enabled=true;
    	    HNSceneManager.instance.currentScene.Unblock();
	    }
	    
	    private void InitUIEventListener()
        {
			HNDebug.Log("CLK CLK CLK INIT");
			foreach(UnityEngine.BoxCollider btnBoxCollider in this.gameObject.GetComponentsInChildren<UnityEngine.BoxCollider>())
			{
				UIEventListener.Get(btnBoxCollider.gameObject).onClick=new UIEventListener.VoidDelegate(OnClick);
			}
        }
		
		/// <summary>
		/// Ensures at most one resend per report, even when several timed rows reach zero.
		/// </summary>
		private bool alreadyResendBuildingCollectReadyMessage = false;
		/// <summary>
		/// Called by a row whose countdown ended; it uses the same -1 building id as the
		/// collect-all action.
		/// </summary>
		public void ResendBuildingCollectReadyMessage()
		{
			if(alreadyResendBuildingCollectReadyMessage)
				return;
			
			alreadyResendBuildingCollectReadyMessage = true;
			BuildingCollectReadyMessage msg = new BuildingCollectReadyMessage();	
			
			msg.Building_id = -1;
			SocketsManager.instance.Send(msg);
		}
	    public void OnClick(GameObject src)
	    {
			HNDebug.Log ("CLK CLK CLK CollectAll"+src.name);
			if (src.name == "CloseButton")
			{
				OnDestroy();
				CityScene.instance.hoverDialogName=string.Empty;
			}
			if(src.name == "CollectButton")
			{
				// Only cred, product and follower rows count, so a list of only timed rows closes
				// without sending.
				if(nShowCred + nShowProd + nShowFoll != 0)
				{
					CityBuildingActionMessage msg = new CityBuildingActionMessage();  
					msg.Building_id = -1;
					// Param 0 with building id -1 asks for every ready building, as the existing
					// note says.
					msg.Param=0;//player collect all buildings ready.

					msg.Action = CITYBUILDING_ACTION.BUILDING_COLLECT;
					
					SocketsManager.instance.Send(msg);
				}
				OnDestroy();
				CityScene.instance.hoverDialogName=string.Empty;
			}else if(src.name.ToLower().Contains("mask"))
			{
				OnDestroy();
				CityScene.instance.hoverDialogName=string.Empty;
			}
	    }
		
		
		public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
		{
			
		}
		
		public void RefreshAppearance()
		{
		}
		
		
		/// <summary>
		/// Closes the open report from outside; does nothing when none is open.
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
/// <summary>
/// Fills one report row from a BuildingCollectState and, for "time" rows, counts down once per
/// second until the building is ready.
/// </summary>
public class CollectionReportItemController : HNViewController
	{
        private const float updateTime = 0.1f;
        
        /// <summary>
        /// Name-to-label map read by the Level and Reward setters; filled in Awake.
        /// </summary>
        private Dictionary<string, UILabel> labels = new Dictionary<string, UILabel>();

        public int playerId;
        private int level = 0;
        private int ladderIndex = 0;
        private string playerName = String.Empty;
        private string reward = string.Empty;
        private bool isEven = false;
        private bool isPlayer = false;

        public UILabel slugLabel;
        public UISprite iconCredSprite;
        public UISprite iconFollSprite;
        public UISprite iconProdSprite;
        public UILabel rewardLabel;
        public UISlider timeSlider;
        
        public GameObject timeObjSlider;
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
        
        private static readonly UnityEngine.Color DEFAULT_COLOR = new UnityEngine.Color(0.3647059f, 0.27058825f, 0.10980392f, 1f);
        private static readonly UnityEngine.Color OWN_COLOR = new UnityEngine.Color(0.5176471f, 0.2509804f, 0.12941177f, 1f);
        
        private Transform transformCache;
		public CollectionReportController theWholeWindow = null;
		private BuildingCollectState buildingCollectInfo = null;
        /// <summary>
        /// Starts with all three icons hidden so LoadData can turn on just the one matching the
        /// row's icon.
        /// </summary>
        public void Awake() {
            transformCache = base.transform;
            
            labels.Add("levelLabel", this.levelLabel);
            labels.Add("playerNameLabel", this.playerNameLabel);
            labels.Add("rewardLabel", this.rewardLabel);
            labels.Add("rankLabel", this.rankLabel);
            
            isEven = false;
            NGUITools.SetActive(this.evenBackground, this.isEven);
            this.iconCredSprite.enabled = false;
            this.iconProdSprite.enabled = false;
            this.iconFollSprite.enabled = false;
        }

        /// <summary>
        /// Keys are optional: "EvenOrOdd" and "listController" are read if present, and without
        /// "buildingInfo" the row stays blank.
        /// </summary>
        public override void LoadData(System.Collections.Hashtable data) 
        {
        	HNDebug.Log("ITEM LOAD DATA COLLECTION LOAD DATA COLLECTION LOAD DATA COLLECTION LOAD DATA COLLECTION LOAD DATA COLLECTION ");

            if (data == null)
                return;
             
            string strEvenOrOdd = string.Empty;
            if(data.Contains("EvenOrOdd"))
			    strEvenOrOdd = data["EvenOrOdd"].ToString();
			// An "Odd" row turns evenBackground on, so with MakeAnItem's parity the rows at index
			// 1, 3, 5 get it.
			if(strEvenOrOdd.Equals("Odd"))
                NGUITools.SetActive(this.evenBackground, true);
			if(data.Contains("listController"))
				theWholeWindow = data["listController"] as CollectionReportController;

            if (!data.Contains("buildingInfo"))
                return;
        	buildingCollectInfo = data["buildingInfo"] as BuildingCollectState;

        	HNLocalizationUtils.SetUILabelText(slugLabel,HNStrings.Get(buildingCollectInfo.Slug.ToString()));

        	HNDebug.Log(">>>>HAHA>>>ID>>>"+buildingCollectInfo.Building_id);
        	string str = buildingCollectInfo.Icon;
        	if(str.Equals("cred"))
        	{
        		iconCredSprite.enabled = true;
        		iconProdSprite.enabled = false;
        		iconFollSprite.enabled = false;
        	}
        	if(str.Equals("follower"))
        	{
        		iconCredSprite.enabled = false;
        		iconProdSprite.enabled = false;
        		iconFollSprite.enabled = true;
        	}
        	if(str.Equals("product"))
        	{
        		iconCredSprite.enabled = false;
        		iconProdSprite.enabled = true;
        		iconFollSprite.enabled = false;
        	}
        	// Set for every icon type; a "time" row hides it in the next block.
        	HNLocalizationUtils.SetUILabelText(rewardLabel,buildingCollectInfo.Value.ToString());
        	// Value holds remaining seconds and the slider shows Value / Producing_time clamped at
        	// 0, e.g. 30 of 120 gives 0.25 and the label "30s".
        	if(str.Equals("time"))
        	{
                this.iconCredSprite.enabled = false;
                this.iconProdSprite.enabled = false;
        		this.iconFollSprite.enabled = false;
                this.rewardLabel.enabled = false;

                this.timeSlider.gameObject.SetActive(true);
        		NGUITools.SetActive(this.timeObjSlider, true);
        		this.timeSlider.sliderValue=buildingCollectInfo.Value*1.0f/buildingCollectInfo.Producing_time;
        		//if less than 0, then make it 0
        		if (this.timeSlider.sliderValue < 0)
        		{
        		    this.timeSlider.sliderValue = 0;
        		}
				HNLocalizationUtils.SetUILabelText(timeLabelNum,buildingCollectInfo.Value.ToString()+"s");
        	}

            if (str.Equals("time"))
            {
                // Cancelling first keeps a reloaded row from running two timers; ticks start after
                // one second and repeat each second.
                this.CancelInvoke("TimerTick");
                this.InvokeRepeating("TimerTick", 1.0f, 1.0f);
            }
	    }

	    /// <summary>
	    /// Example: Value 1 drops to 0, the timer stops and RefreshToReady runs, then the slider
	    /// and label still update to 0 and "0s".
	    /// </summary>
	    private void TimerTick()
	    {
	        if (buildingCollectInfo == null)
	            return;
	        this.buildingCollectInfo.Value--;
	        
	        if (this.buildingCollectInfo.Value <= 0)
	        {
	            this.CancelInvoke("TimerTick");
	            this.buildingCollectInfo.Value = 0;
	            RefreshToReady();

	        }
	        this.timeSlider.sliderValue=1.0f*buildingCollectInfo.Value*1.0f/buildingCollectInfo.Producing_time;
            //if less than 0, then make it 0
            if (this.timeSlider.sliderValue < 0)
            {
                this.timeSlider.sliderValue = 0;
            }
	        HNLocalizationUtils.SetUILabelText(timeLabelNum, this.buildingCollectInfo.Value.ToString() + "s");
	    }
	    /// <summary>
	    /// Needs theWholeWindow from the "listController" key. Unity's Destroy takes effect at the
	    /// end of the frame, so the resend call after it still reaches the live report.
	    /// </summary>
	    public void RefreshToReady()
	    {
	        //the time label and slider will no longer update once the time==0, just hide the time bar
	        NGUITools.SetActive(this.timeObjSlider, false);
	        this.rewardLabel.enabled = true;

            HNLocalizationUtils.SetUILabelText(rewardLabel, "OK!");

	        //now destroy the whole collection report window
	        Destroy(theWholeWindow.gameObject);
	        //and ask for the ready buildings again to repopulate the list
	        theWholeWindow.ResendBuildingCollectReadyMessage();
	    }
        /// <summary>
        /// Skips unchanged values, so with level starting at 0, setting 0 never writes the label;
        /// the text comes from the localized LEVEL_FORMAT.
        /// </summary>
        public Int32 Level
        {
            set
            {
                if (this.level == value)
                    return;
                
                var label = this.labels["levelLabel"];
                HNLocalizationUtils.SetUILabelText(label,string.Format(HNStrings.Get(HNString.LEVEL_FORMAT),value.ToString()));
                this.level = value;
            }
        }
        
        /// <summary>
        /// Same skip rule; either this setter or PlayerName rewrites both the name and rank labels.
        /// </summary>
        public Int32 LadderIndex
        {
            set
            {
                if (this.ladderIndex == value)
                    return;
                
                this.ladderIndex = value;
                UpdatePlayerLabel();
            }
        }
        
        public String PlayerName
        {
            set
            {
                if (this.playerName == value)
                    return;
                
                this.playerName = value;
                this.UpdatePlayerLabel();
            }
        }
        
        private void UpdatePlayerLabel() {
            HNLocalizationUtils.SetUILabelText(playerNameLabel, this.playerName);
        	HNLocalizationUtils.SetUILabelText(rankLabel,this.ladderIndex.ToString());
        }
        
        /// <summary>
        /// Skips unchanged values, so an empty reward never writes the label.
        /// </summary>
        public String Reward
        {
            set {
                if (this.reward == value)
                    return;
                
                var label = this.labels["rewardLabel"];
                HNLocalizationUtils.SetUILabelText(label, value);
                this.reward = value;
            }
        }
        
        /// <summary>
        /// isEven is false after Awake, so setting false first changes nothing and oddBackground
        /// stays as the prefab left it; a real change shows one background, hides the other and
        /// moves both anchors to the visible sprite.
        /// </summary>
        public Boolean IsEven
       {
            set {
                if (this.isEven == value)
                    return;
                
                this.isEven = value;
                NGUITools.SetActive(this.evenBackground, this.isEven);
                NGUITools.SetActive(this.oddBackground, !this.isEven);
                
                this.SetAnchorContainer(this.isEven ? this.evenBackgroundSprite : this.oddBackgroundSprite);
            }
        }
        
        /// <summary>
        /// Both anchors follow whichever background sprite is visible.
        /// </summary>
        private void SetAnchorContainer(UISprite activeBgSprite) {
            this.rankLabelAnchor.widgetContainer = activeBgSprite;
            this.arrowAnchor.widgetContainer = activeBgSprite;
        }
	}
