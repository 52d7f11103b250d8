/*
 * Shows a dialog for a city building whose requirements are not yet met, prices the missing creds,
 * products and followers in diamonds, and sends the chosen action to the server. LoadData reads
 * the building state, the action name and a parent view from a Hashtable. It adds the diamond
 * buy-out of each resource requirement into nDiamond, grays the finish button when the player
 * cannot afford that total, and prints how much of each resource is missing. Start attaches
 * OnClick to the child BoxColliders, and OnClick dispatches on the clicked object's name using
 * cbs, action, canClickInstant and the boost choice nChoose recorded by ChooseBoostTick. Awake
 * disables the active FingerGestures components and OnDestroy enables them again and unblocks the
 * current scene; the close, finish, change and done handlers call OnDestroy before acting.
 */
using UnityEngine;
using System.Collections;

public class NotEnoughResoucesController : CityViewController
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; DestroyInstance uses it to remove whichever dialog is
    /// open.
    /// </summary>
    public static NotEnoughResoucesController instance;
    
    public GameObject ojDiamondButton;
    public GameObject ojCloseButton;
	/// <summary>
	/// ChangeButton reads its Building_id, so it must be assigned before that button is clicked.
	/// </summary>
	public GangBuildingReselectRequirementsMessageResponseMessage remsg; 
	
#region Labels

	public UILabel        labelDiamond;
    public UILabel      labelBuildingName;
    public UILabel      labelDescOne;
    public UILabel      labelEffectOne;
    public UILabel      labelDescTwo;
    public UILabel      labelEffectTwo;
    public UILabel      labelExpansions;
    public UILabel      labelBuildingReady;

    public UILabel      labelCreds;
    public UILabel      labelProducts;
    public UILabel      labelFollowers;
    public UISprite     tickSprite1;
    public UISprite     tickSprite2;
 
    private HNViewController ojFather = null;

#endregion
    /// <summary>
    /// True only when the diamond total from LoadData does not exceed the player's diamonds;
    /// FinishButton uses it to choose between spending diamonds and opening the purchase scene.
    /// </summary>
    private bool    canClickInstant = false;

    public UISprite bgInstantBtn;
    public UISprite iconInstantDiamond;
    public UISlider      timeSlider;
    public UILabel      timeLabelNum;
    public UILabel              labelDesc;

    /// <summary>
    /// Running total of diamond buy-out costs, added to by each LoadData call.
    /// </summary>
    private long nDiamond = 0;
    /// <summary>
    /// Boost choice from ChooseBoostTick: -1 for none, 1 for the left avatar, 2 for the right; the
    /// change and done handlers send nChoose - 1.
    /// </summary>
    int nChoose = -1;

    /// <summary>
    /// Together with itemNumPlayerAlreadyChoosed, decides in ChooseBoostTick whether picking an
    /// item shows the diamond button or the close button.
    /// </summary>
    private bool playerChoosed = false;
    private int  itemNumPlayerAlreadyChoosed = -1;

    #region Other variable

	private CityBuildingState cbs;
	private CITYBUILDING_ACTION action;

	private FingerGestures[] gestures;
	
	#endregion

	/// <summary>
	/// Attaches OnClick to the child colliders that exist when Start runs; colliders added later
	/// get no handler.
	/// </summary>
	public override void Start()
	{
		base.Start();
		this.InitUIEventListener();
	}

	public override void LoadData(Hashtable data)
	{
		// A null table leaves the dialog unchanged.
		if(data == null)
			return;
		
		if(data.ContainsKey("cbs") && data["cbs"] != null)
		{
            HNDebug.Log("we set cbs");
			cbs = data["cbs"] as CityBuildingState;

            HNDebug.Log("we set cbs :"+cbs);
		}

		// The "action" entry must be present; "upgrade" and "take" map to the enum, and any other
		// value keeps the previous action.
		if(data["action"].ToString().Equals("upgrade"))
			action = CITYBUILDING_ACTION.UPGRADE;
		else if(data["action"].ToString().Equals("take"))
			action = CITYBUILDING_ACTION.TAKE;
		if(data.ContainsKey("fatherobject") && data["fatherobject"] != null)
		{
			ojFather = data["fatherobject"] as HNViewController;
		}
		// Without a building state nothing is drawn, but the action and parent view above are
		// still stored.
		if(cbs==null)
			return;

		HNLocalizationUtils.SetUILabelText(labelBuildingName, HNStrings.Get(cbs.Slug));

        HNLocalizationUtils.SetUILabelText(labelDesc, "Buy the missing resources?");


        // First pass: only requirements with a non-empty buy_out whose type is creds, products or
        // followers add their buy_out diamonds, so buy-outs of 30 and 12 give a total of 42.
        foreach (string req in cbs.Json_requirements)
        {

            string type = Misc.GetKeyValueFromAJsonString(req, "type");
            string buy_out = Misc.GetKeyValueFromAJsonString(req, "buy_out");
                
            if(!buy_out.Equals(string.Empty))
            {
                if(type.Equals("creds")||
                  type.Equals("products")||
                  type.Equals("followers"))
                {
                Hashtable hashResults = MiniJSON.JsonDecode(req) as Hashtable;
                Hashtable hashBuyout = hashResults["buy_out"] as Hashtable;

                // Formatting the boxed JSON number to text before long.Parse accepts whichever
                // numeric type the decoder produced.
                nDiamond += long.Parse(string.Format("{0}", hashBuyout["diamonds"]));
                    

                    HNDebug.Log("++++"+nDiamond);
                }
            }
        }

                HNLocalizationUtils.SetUILabelText(labelDiamond, ""+nDiamond);
            
            // The button starts enabled and is grayed below only if the player cannot afford the
            // total.
            canClickInstant = true;
            bgInstantBtn.spriteName = "button_finish_instant_bg";
            iconInstantDiamond.spriteName = "diamond_icon";

            // Strictly greater: a cost of 42 with 40 diamonds grays the button, while exactly 42
            // diamonds keeps it clickable.
            if(nDiamond>UserContext.instance.City_state.Diamonds)
            {
                bgInstantBtn.spriteName = "button_gray_bg";
                iconInstantDiamond.spriteName = "diamond_gray_icon";
                canClickInstant = false;
            }

            #region update 3 icon tick

                    // Second pass: fills the three resource labels with the amount still missing.
                    foreach (string req in cbs.Json_requirements)
        {
            HNDebug.Log("   Req:"+req);

        string type = Misc.GetKeyValueFromAJsonString(req, "type");
            string buy_out = Misc.GetKeyValueFromAJsonString(req, "buy_out");

            // A requirement without a buy_out shows 0 for its resource.
            if(buy_out.Equals(string.Empty))
            {
                if(type.Equals("creds"))
                {
                    HNLocalizationUtils.SetUILabelText(labelCreds, "0");
                }
                else if(type.Equals("followers"))
                {
                    HNLocalizationUtils.SetUILabelText(labelFollowers, "0");
                }
                else if(type.Equals("products"))
                {
                    HNLocalizationUtils.SetUILabelText(labelProducts, "0");
                }
               
            }
            else
            {

                Hashtable hashResults = MiniJSON.JsonDecode(req) as Hashtable;
                Hashtable hashBuyout = hashResults["buy_out"] as Hashtable;




                if(type.Equals("creds"))
                {
                    // Missing amount is the required value minus the amount owned, so 500 required
                    // with 320 owned shows 180.
                    long price = -UserContext.instance.City_state.Creds +
                        long.Parse(string.Format("{0}", hashResults[type]));

                    HNLocalizationUtils.SetUILabelText(labelCreds, ""+price);

                }
                else if(type.Equals("followers"))
                {


                    long price = -UserContext.instance.City_state.Followers+
                        long.Parse(string.Format("{0}", hashResults[type]));

                    HNLocalizationUtils.SetUILabelText(labelFollowers, ""+price);

                }
                else if(type.Equals("products"))
                {


                    long price = -UserContext.instance.City_state.Products+
                        long.Parse(string.Format("{0}", hashResults[type]));

                    HNLocalizationUtils.SetUILabelText(labelProducts, ""+price);

                }
            }
        }
        
        #endregion
    }

    /// <summary>
    /// Removes the dialog when the countdown ends and stores the building id in
    /// CityScene.ReopenDialogId.
    /// </summary>
    private void DoWhenConntToZero()
    {
        GameObject.Destroy(this.gameObject);

         CityScene.instance.ReopenDialogId = cbs.Building_id;

        this.CancelInvoke("TimerTick");
    }

    /// <summary>
    /// Stopped by name through CancelInvoke("TimerTick") in several places, so renaming it
    /// disconnects those calls.
    /// </summary>
    private void TimerTick()
    {
        if(cbs == null)
			return;

        // When time runs out the countdown is cancelled, clamped to 0 and the dialog removed;
        // Unity's Destroy takes effect at the end of the frame, so the slider and label below are
        // still updated once.
        if(cbs.Time_left<=0)
        {
            this.CancelInvoke("TimerTick");
            cbs.Time_left = 0;
            DoWhenConntToZero();
        }
		
		// Fraction of time remaining, so 90 of 360 seconds gives 0.25; the float factor keeps the
		// division from being integer.
		timeSlider.sliderValue = cbs.Time_left * 1.0f / cbs.Time_all;
		
		if(timeSlider.sliderValue < 0)
			timeSlider.sliderValue = 0;

		string strTime = ProcedueSecToString(cbs.Time_left);

		HNLocalizationUtils.SetUILabelText(timeLabelNum, strTime);
	}

	/// <summary>
	/// Formats seconds as a short duration of at most two truncated units: 45 gives "45s", 150
	/// gives "2m", 3725 gives "1h2m" and 90000 gives "1d1h"; zero or negative gives "0".
	/// </summary>
	public string ProcedueSecToString(long nSecTime)
    {
        string strTime = string.Empty;

        HNDebug.Log("nSecTime iiiiiiiis:"+nSecTime);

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
            HNDebug.Log("here");
            strTime += (nSecTime / 60);

            strTime += ("m");
            return strTime;
        }
        if (nSecTime < 86400)
        {
            HNDebug.Log("here hah???");
            strTime += (nSecTime / 60 / 60);
            strTime += ("h");
            // Minutes left within the hour: 3725 seconds is 62 minutes, and 62 % 60 = 2.
            strTime += (nSecTime / 60 % 60);
            strTime += ("m");
            return strTime;
        }
        if (nSecTime >= 86400)
        {
            strTime += (nSecTime / 60 / 60 / 24);
            strTime += ("d");
            // Hours left within the day: 90000 seconds is 25 hours, and 25 % 24 = 1.
            strTime += (nSecTime / 60 / 60 % 24);
            strTime += ("h");

            return strTime;
        }

        return "--";
    }

    /// <summary>
    /// Records the boost choice and moves the tick: -1 hides both ticks without clearing nChoose, 1
    /// ticks the left item and 2 the right; other values change nothing.
    /// </summary>
    public void ChooseBoostTick(int choose)
    {
        if(choose==-1)
        {
            tickSprite1.enabled = false;
            tickSprite2.enabled = false;
        }
        else if(choose == 1)
        {
            // Shows the diamond button instead of close only when an earlier choice exists and
            // differs from this one.
            if(playerChoosed && itemNumPlayerAlreadyChoosed != -1 && itemNumPlayerAlreadyChoosed != choose)
            {
                ojDiamondButton.SetActive(true);
                ojCloseButton.SetActive(false);
            }
            else
            {
                ojDiamondButton.SetActive(false);
                ojCloseButton.SetActive(true);
            }
            nChoose = 1;
            tickSprite1.enabled = true;
            tickSprite2.enabled = false;
        }
        else if(choose == 2)
        {
            if(playerChoosed && itemNumPlayerAlreadyChoosed != -1 && itemNumPlayerAlreadyChoosed != choose)
            {
                ojDiamondButton.SetActive(true);
                ojCloseButton.SetActive(false);
            }
            else
            {
                ojDiamondButton.SetActive(false);
                ojCloseButton.SetActive(true);
            }
            nChoose = 2;
            tickSprite1.enabled = false;
            tickSprite2.enabled = true;
        }
       
    }
    
    #region MonoBehaviour
	/// <summary>
	/// Disables each active FingerGestures component while the dialog is open; OnDestroy enables
	/// them again.
	/// </summary>
	public void Awake()
	{
		instance = this;
		gestures = NGUITools.FindActive<FingerGestures>();
		foreach(FingerGestures child in gestures)
		{
			child.enabled = false;
		}
		
		BoxCollider col = gameObject.GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// Runs both as Unity's destroy callback and directly from the click handlers, so its steps
	/// repeat on each call.
	/// </summary>
	public   void OnDestroy()
	{
        base.ScaleDestroy();

		instance  = null;
		
		FingerGestures[] gestures = NGUITools.FindActive<FingerGestures>();
		foreach(FingerGestures child in gestures)
		{
			child.enabled = true;
		}
		HNSceneManager.instance.currentScene.Unblock();
	}
	#endregion
	
	/// <summary>
	/// Each child BoxCollider routes its clicks to OnClick, so a new button only needs a collider
	/// and a name handled there.
	/// </summary>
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
	/// Dispatches on the GameObject name, so renaming a button in the prefab disconnects it.
	/// </summary>
	public void OnClick(GameObject src)
	{
		HNDebug.Log("CLK CLK CLK GangBuilding->"+src.name);

        if(src.name=="CloseButton")
        {
            this.OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if(src.name=="FinishButton")
        {
            this.OnDestroy();



            // Without enough diamonds it opens the purchase scene instead of sending the action.
            if(!canClickInstant)
            {
                HNDebug.LogError("  >>>>goto diamond buy scene");
            
                PurchaseScene.Open(true);
            
                this.CancelInvoke("TimerTick");
            
                CityScene.instance.detBar.Mask(false);
                
                Destroy(ojFather);
            }
            else
            {
                // Spends diamonds: the server gets the building id, the stored action and
                // Use_diamond set.
                CityBuildingActionMessage cam=new CityBuildingActionMessage();
                cam.Building_id = cbs.Building_id;
                cam.Use_diamond = true;
                cam.Action = action;
                SocketsManager.instance.Send(cam);
                CityScene.instance.detBar.Mask(false);
                Destroy(ojFather);
                this.CancelInvoke("TimerTick");
            }
        }

		// Reselect sends remsg's building id and sends nothing when no item is chosen.
		if(src.name=="ChangeButton")
		{
            this.OnDestroy();

			GangBuildingReselectMessage gbr= new GangBuildingReselectMessage();
			if(remsg==null) HNDebug.Log("remsg is null");
				gbr.Building_id = remsg.Building_id;
			if(nChoose == -1 || nChoose == 0)
				return;
			// Choice 1 is sent as 0 and choice 2 as 1.
			gbr.Param = nChoose-1;
			SocketsManager.instance.Send(gbr);

			CityScene.instance.hoverDialogName = string.Empty;
        }
        else if(src.name=="DoneButton")
        {
            this.OnDestroy();
		
            CityScene.instance.hoverDialogName = string.Empty;

			CityBuildingActionMessage bMsg = new CityBuildingActionMessage();
			bMsg.Action =  CITYBUILDING_ACTION.BOOST;

			// The boost message is sent only with a building state and a chosen item, with Param
			// again nChoose - 1.
			if(cbs==null)
				return;
		
			bMsg.Building_id = this.cbs.Building_id;
		
			bMsg.Flag = "BoostBtn";
			if(nChoose == -1 || nChoose == 0)
				return;
			
			bMsg.Param = nChoose-1;
		
			SocketsManager.instance.Send(bMsg);
		}
        else if(src.name=="Sprite - AvatarBgRight")
        {
            HNDebug.Log("right");
            // The right avatar maps to choice 2 and the left to choice 1.
            ChooseBoostTick(2);
        }
        else if(src.name=="Sprite - AvatarBgLeft")
        {
            HNDebug.Log("left");
            ChooseBoostTick(1);
        }
             
    }


    public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
	{

	}

    public void RefreshAppearance()
    {
    }

    /// <summary>
    /// Destroys the open dialog's GameObject, if any, and clears the reference; with no instance it
    /// does nothing.
    /// </summary>
    public static void DestroyInstance()
	{
		if(instance != null)
		{
            GameObject.Destroy(instance.gameObject);
            instance = null;
		}
	}

}
