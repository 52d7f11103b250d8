/*
 * Shows the window for taking a city building: its title, taking time, hourly output and a list of
 * requirement rows. LoadData reads the building state and a requirement list from a Hashtable,
 * fills the labels, and grays the action button when a building requirement is unmet. It then
 * creates one TakingBuildingsItem row per group 01 requirement through MakeAnItem, passing itself
 * so rows can call ResendBuildingCollectReadyMessage. Start attaches OnClick to the child
 * colliders and places a visual clone of the building in leftBG; it reads cbs, which only LoadData
 * sets, so LoadData must run first for the clone to appear. OnClick sends the take action or
 * dismisses the window, and Awake and OnDestroy turn FingerGestures off and back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TakingBuildingsController : CityViewController
{
    /// <summary>
    /// Set in Awake, cleared in OnDestroy and by DestroyInstance.
    /// </summary>
    public static TakingBuildingsController instance;
   
    public UILabel        labelWindowTitle;
    public UILabel        labelTakeTime;
    public UILabel        currGenerate;

    public UISprite       credSprite;
    public UISprite       follSprite;
    public UISprite       prodSprite;

    public UILabel      labelExpansions;
    public UILabel      labelBuildingReady;

    
    public UILabel      labelCreds;
    public UILabel      labelProducts;
    public UILabel      labelFollowers;

    public UILabel      labelBtnCollect;

    public UIPanel      clippingPanel;

    /// <summary>
    /// Overwritten in Awake with the NGUI/LadderItem resource, replacing any value set in the
    /// inspector.
    /// </summary>
    public Object       rowPrefab;
    /// <summary>
    /// Row prefab loaded in LoadData and instantiated once for each requirement row.
    /// </summary>
    private GameObject  itemPrefab;

    public GameObject leftBG;
    public UISprite   bgUpgradeBtn;

    private Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();
    
    
    #region Other variable
    
    private static readonly int ITEMS_PER_FRAME = 20;
    /// <summary>
    /// ITEM_X, FIRST_ITEM_Y and ITEM_DISTANCE_Y place rows in the clipping panel: row n sits at y =
    /// -252 - 70n, so the row at index 2 is at -392.
    /// </summary>
    private static readonly float ITEM_X = 320;
    private static readonly float FIRST_ITEM_Y = -252;
    private static readonly float ITEM_DISTANCE_Y = 70;
    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30;
    
    private static readonly float TAB_LABEL_ALPHA_SELECTED = 1.0f;
    private static readonly float TAB_LABEL_ALPHA_UNSELECTED = (166.0f / 255.0f);

    /// <summary>
    /// Stored from the "req" entry, while the rows themselves are built from cbs.Json_requirements.
    /// </summary>
    private List<string> requirements;
    
    private CityBuildingState cbs;
    
    private FingerGestures[] gestures;

    private int nShowCred = 0;
    private int nShowProd = 0;
    private int nShowFoll = 0;

    #endregion
    
    public override void Start()
    {
        base.Start();
        this.InitUIEventListener();
        
        LoadPrefabs();

        if(CityScene.instance != null)
        {
            Building bnew = CityScene.instance.GetBuildingFromCBS(cbs);
            if(bnew != null)
            { 
                bnew.CreateVisualClone(leftBG.transform, leftBG.collider.bounds);
            }
        }
    }
    
    private void LoadPrefabs()
    {
    }
    
    /// <summary>
    /// Formats seconds into at most two truncated units: 59 gives "59s", 3599 gives "59m", 7260
    /// gives "2h1m" and 172800 gives "2d0h"; zero or negative gives "0".
    /// </summary>
    public string ProcedueSecToString(long nSecTime)
    {
        string strTime = string.Empty;
        
        if(nSecTime <= 0)
        {
            strTime += ("0");
            return strTime;
        }
        if (nSecTime < 60)
        {
            strTime += (nSecTime);
            strTime += ("s");
            return strTime;
        }
        
        if (nSecTime < 3600)
        {
            strTime += (nSecTime / 60);
            
            strTime += ("m");
            return strTime;
        }
        if (nSecTime < 86400)
        {
            strTime += (nSecTime / 60 / 60);
            strTime += ("h");
            strTime += (nSecTime / 60 % 60);
            strTime += ("m");
            return strTime;
        }
        if (nSecTime >= 86400)
        {
            strTime += (nSecTime / 60 / 60 / 24);
            strTime += ("d");
            strTime += (nSecTime / 60 / 60 % 24);
            strTime += ("h");
            
            return strTime;
        }
        
        return "--";
    }

    /// <summary>
    /// Shows at most one resource icon; any other type, such as "na", hides all three.
    /// </summary>
    public void ShowIcon(string type)
    {
        credSprite.enabled = false;
        follSprite.enabled = false;
        prodSprite.enabled = false;


        if(type.Equals("creds"))
        {
            credSprite.enabled = true;
        }
        else if(type.Equals("products"))
        {
            prodSprite.enabled = true;
        }
        else if(type.Equals("followers"))
        {
            follSprite.enabled = true;
        }

    }
  
	public override void LoadData(Hashtable data)
	{
		// A null or empty table leaves the window unchanged.
		if(data == null || data.Count == 0)
			return;
		
        HNDebug.Log("TKING itemPrefab load");
		// The row prefab is loaded from Resources on each call.
		this.itemPrefab = Resources.Load("NGUI/MyCity/TakingBuildingsItem") as GameObject;

		if(data.ContainsKey("req") && data["req"] != null)
		{
			this.requirements = data["req"] as List<string>;
		}
		
		// The building state is read from the "buidingStates" key exactly as spelled here; without
		// it LoadData returns before any label or row is set.
		if(data.ContainsKey("buidingStates") && data["buidingStates"] != null)
		{
			cbs = data["buidingStates"] as CityBuildingState;
		}
		else
		{
			return;
		}

        string slug = cbs.Slug;
        
        HNLocalizationUtils.SetUILabelText(labelWindowTitle, HNStrings.Get(slug));
        
        string strTime = ProcedueSecToString(cbs.Taking_time);
        HNLocalizationUtils.SetUILabelText(labelTakeTime, strTime);

		// Gang buildings show "-" with no icon; others show the hourly rate of their first product
		// entry.
		if(cbs.Is_gang == false)
		{
            HNDebug.Log("--t--produce----"+(cbs.Json_products != null && cbs.Json_products.Count > 0 ? cbs.Json_products[0] : null));
            HNDebug.Log("--tt--in----"+cbs.Producing_time);

            HNDebug.Log("--t--next----"+(cbs.Json_products_next != null && cbs.Json_products_next.Count > 0 ? cbs.Json_products_next[0] : null));
            HNDebug.Log("--tt--in----"+cbs.Producing_time_next);

            string type=string.Empty;
            // Only the first entry of Json_products is used; with none, type stays empty.
            if(cbs.Json_products!=null && cbs.Json_products.Count > 0 && cbs.Json_products[0]!=null&&!cbs.Json_products[0].ToString().Equals(string.Empty) )
            {
                type = cbs.Json_products[0];
            }




            // possibleNum ends as the amount made per production cycle, and the label shows
            // possibleNum * 3600 / Producing_time per hour in integer arithmetic, so 50 every 600
            // seconds gives "300/hour".
            string possibleReq=string.Empty;
            int possibleNum =0;
            // If decoding yields no table an empty one is used, so no branch below matches and the
            // rate is 0.
            Hashtable prod = MiniJSON.JsonDecode(type) as Hashtable;
            if (prod == null)
            {
                prod = new Hashtable();
            }
            // The first non-zero value among creds, followers and products, in that order, picks
            // the icon and the amount.
            if (prod["creds"] != null && !prod["creds"].ToString().Equals("0"))
            {
                ShowIcon("creds");
                possibleReq+="creds";
                possibleNum = int.Parse(string.Format("{0}", prod["creds"]));
            }
            else if (prod["followers"] != null && !prod["followers"].ToString().Equals("0"))
            {
                ShowIcon("followers");
                possibleReq+="followers";
                possibleNum = int.Parse(string.Format("{0}", prod["followers"]));
            }
            else if (prod["products"] != null && !prod["products"].ToString().Equals("0"))
            {
                ShowIcon("products");
                possibleReq+="products";
                possibleNum = int.Parse(string.Format("{0}", prod["products"]));
            }


            // Calculate generation
            HNLocalizationUtils.SetUILabelText(currGenerate, ""+possibleNum*(3600) /cbs.Producing_time+"/hour");
        }
        else
        {
            HNLocalizationUtils.SetUILabelText(currGenerate, "-");
            
            ShowIcon("na");
        }


		HNDebug.Log("TakingController: requirements:" + cbs.Json_requirements.Count);


		// The two loops below only log the group 01 and group 02 requirements; rows are built from
		// group 01 alone.
		HNDebug.Log("Group 1 to show in the require:");
		foreach(string s in Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_01))
		{
			HNDebug.Log("     " + s);
		}



		
		HNDebug.Log("Group 2:");
		foreach(string s in Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_02))
		{
			HNDebug.Log("     " + s);
		}


        int j=0;

		List<string> groupRequirements = Building.GetRequirementGroup(cbs.Json_requirements, Building.CityRequirementGroup.CITYREQUIREMENTGROUP_01);

        // The button starts with the collect sprite and turns gray if any group 01 requirement of
        // type building has "match?" false; unmet resource requirements leave it unchanged.
        bgUpgradeBtn.spriteName = "collect_button";

		for(int i=0; i<groupRequirements.Count; i++)
		{ 
            // "match?" must decode as a boolean, since it is cast with (bool).
            if(!((bool)(MiniJSON.JsonDecode(groupRequirements[i]) as Hashtable)["match?"])&&(MiniJSON.JsonDecode(groupRequirements[i]) as Hashtable)["type"].ToString().Equals("building"))
            {
                bgUpgradeBtn.spriteName = "button_gray";
			}
        }

		// Rows are created in requirement order with indices 0, 1, 2 and so on, which set each
		// row's position and even or odd flag.
		foreach(string groupReq in groupRequirements)
        {
			HNDebug.Log("EEEEEEEEEEEEEEEEEE "+groupReq);
					
			HNDebug.Log("EEEEEEEEEEEEEEEEEE "+(MiniJSON.JsonDecode(groupReq) as Hashtable)["type"].ToString());
        
			this.MakeAnItem(this.itemPrefab, groupReq, j++);

            }
    }

	/// <summary>
	/// Instantiates a row under clippingPanel, positions it by index and hands it the requirement
	/// JSON, this window, and "Even" for even indices or "Odd" for odd ones.
	/// </summary>
	private void MakeAnItem(GameObject itemPrefab, string buildingCollectInfo, int index)
	{
		Transform t = NGUITools.AddChild(this.clippingPanel.gameObject, itemPrefab).transform;
		t.localPosition = new Vector3(ITEM_X, FIRST_ITEM_Y - ITEM_DISTANCE_Y * index ,-1);


		// Removing the row's own UIPanel makes its widgets belong to clippingPanel, so they are
		// clipped with the list.
		GameObject.Destroy(t.gameObject.GetComponent<UIPanel>());


		TakingBuildingsItemController ugic = t.gameObject.GetComponent<TakingBuildingsItemController>();
		ugic.LoadData(new Hashtable{

			{"buildingInfo", buildingCollectInfo},
			{"listController", this},
			{"EvenOrOdd", index % 2 == 0 ? "Even" : "Odd"}
		});
	}
	
	#region MonoBehaviour
	/// <summary>
	/// Loads rowPrefab and disables each active FingerGestures component while the window is open.
	/// </summary>
	public void Awake()
	{
		instance = this;
        this.rowPrefab = Resources.Load("NGUI/LadderItem");

        gestures = NGUITools.FindActive<FingerGestures>();
        foreach(FingerGestures child in gestures)
        {
            child.enabled = false;
		}
		
        BoxCollider col = gameObject.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Runs as Unity's destroy callback and directly from OnClick and DestroyInstance; it clears
    /// instance, turns FingerGestures back on and then calls ScaleDestroy.
    /// </summary>
    public   void OnDestroy()
    {
        instance = null;

		foreach(FingerGestures child in NGUITools.FindActive<FingerGestures>())
        {
            child.enabled = true;
        }

	    base.ScaleDestroy();
	}
	#endregion
	
	private void InitUIEventListener()
	{
		HNDebug.Log("CLK CLK CLK INIT");
		BoxCollider[] arrCols =  gameObject.GetComponentsInChildren<BoxCollider>();
		
		foreach(BoxCollider child in arrCols)
		{
			UIEventListener.Get(child.gameObject).onClick = OnClick;
		}
	}
	
	/// <summary>
	/// Guards ResendBuildingCollectReadyMessage so one window sends at most one message even if
	/// several rows become ready.
	/// </summary>
	private bool alreadyResendBuildingCollectReadyMessage = false;
	public void ResendBuildingCollectReadyMessage()
	{
		if(alreadyResendBuildingCollectReadyMessage == true)
			return;
		
		alreadyResendBuildingCollectReadyMessage = true;



		BuildingCollectReadyMessage cm = new BuildingCollectReadyMessage();
		cm.Building_id = -1;
		
		SocketsManager.instance.Send(cm);
	}
	
	/// <summary>
	/// Dispatches on object name; the close check stands alone, so the take and mask branches are
	/// still tested after it.
	/// </summary>
	public void OnClick(GameObject src)
	{
		HNDebug.Log("CLK CLK CLK" + src.name);

        if (src.name == "CloseButton")
        {
            this.OnDestroy();

            CityScene.instance.hoverDialogName = string.Empty;
        }

        if(src.name=="TakeButton")
        {
            // Sends the take action for this building and records its id in ReopenDialogId.
            this.OnDestroy();
	        CityBuildingActionMessage cam=new CityBuildingActionMessage();
	        cam.Building_id = cbs.Building_id;
	        cam.Action = CITYBUILDING_ACTION.TAKE;
	        SocketsManager.instance.Send(cam);





	        CityScene.instance.ReopenDialogId = cbs.Building_id;

            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if(src.name.ToLower().Contains("mask"))
        {
            this.OnDestroy();

            CityScene.instance.hoverDialogName = string.Empty;
        }
   	}

    public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
	{

	}

    
    /// <summary>
    /// Tears down through OnDestroy rather than destroying the GameObject, then clears the
    /// reference; with no instance it does nothing.
    /// </summary>
    public static void DestroyInstance()
	{
		if(instance != null)
		{
            instance.OnDestroy();
            instance = null;
		}
	}

    public void RefreshAppearance()
    {
    }
}
