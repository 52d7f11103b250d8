/*
 * Drives the city view: it asks the server for the city state, creates or refreshes one Building
 * object per building state, and lets the player step between depth layers by vertical swipes
 * while the camera tweens to each layer. Server replies arrive through the On...ResponseMessage
 * handlers, which this scene registers with SocketsManager in Awake. They store the latest state
 * in UserContext and in the msg field, then refresh the top and detail bars and the buildings.
 * Several handlers defer dialogs with Invoke. hoverDialogName and tap_building carry a request's
 * context until its reply comes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityScene : SaloonBaseScene
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; CityViewController reaches the detail bar through it,
	/// so it is null once the scene is gone.
	/// </summary>
	public static CityScene instance = null;
	
	public GameObject daySky;
	public GameObject nightSky;
	
	public  Transform		buildingBase;
	public CityTopBar cityTopBar;
	
	/// <summary>
	/// Scene objects for the city's buildings; matched to server states by Building_id, and scanned
	/// for scroll limits, layer visuals and tap replays.
	/// </summary>
	public List<Building> buildings = new List<Building>();

	/// <summary>
	/// Counters rebuilt from zero on each RefreshTopDetBar call; of all of them, only the gang pair
	/// depends on the current layer.
	/// </summary>
	int nCountAllGungBuildings = 0;
    int nCountGungBuildings = 0;

    int nCreds = 0;
    int nProds = 0;
    int nFollowers = 0;
    int nIdleBuildings =  0;
    int nExpansions = 0;
    int nAllExpansions = 0;
    
    /// <summary>
    /// Building hit by the last tap, kept until the reply to the tap's state request so its OnTap
    /// can run with fresh state.
    /// </summary>
    Building tap_building;
	
    public CityTopBar navBar;
    public MyCityDetailTab detBar;
	
    /// <summary>
    /// Request guard: Expansions and CollectAll set it, and while it is non-empty those two and
    /// building taps send nothing.
    /// </summary>
    public string hoverDialogName = string.Empty;

    private CollectionReportController 			collectReportDialog;
    private ExpansionsReportController 			expansionsReportDialog;
    private TakingBuildings_newController 		takingBuildingsReportDialog;
    private TakingGangBuilding_InstantController	takingGangBuildingInstantReportDialog;
    private UpgradeBuidingController			upgradeBuidingReportDialog;
	private UnlockDistrictPreviewController		unlockDistrictDialog;

	public static float ParticlesPlayingTime;

	public long OpenDialogId = -1;
	/// <summary>
	/// Building_id whose dialog UpdateBuilding reopens once that building's state changes; -1 means
	/// none, and PopupTaking stops early on an unmet requirement while it is set.
	/// </summary>
	public long ReopenDialogId = -1;

	int _Layer;
	/// <summary>
	/// Current depth layer. The setter clamps below at 0 but not above, and only a real change
	/// refreshes scroll limits, building visuals and the camera; e.g. SwipeUp on layer 0 sets -1,
	/// which clamps to 0 and changes nothing.
	/// </summary>
	public int Layer {
		get {
			return _Layer;
		}
		set {
			value = Mathf.Max(0, value);
            Debug.Log(value);
			if (value != _Layer) {
				_Layer = value;
				// _Layer is assigned first because SetXScrollLimit reads it; clampXMin then comes
				// from the buildings on the new layer and clampXMax from GetXLayerOffset.
				SetXScrollLimit();
				clampXMax = GetXLayerOffset(_Layer);
                foreach (Building b in buildings)
                {
                    b.UpdateLayerVisual(0.3f);
                }
				UpdateCameraLayer(0.3f);
			}
		}
	}

	/// <summary>
	/// Matches the building whose state equals the given object by ==, not by Building_id; returns
	/// null when none matches.
	/// </summary>
	public Building GetBuildingFromCBS(CityBuildingState cbs) {
		foreach (Building building in buildings) {
			if (building.state == cbs) {
				return building;
			}
		}
		return null;
	}
	public override void SceneDidAppear ()
	{
		base.SceneDidAppear ();
		  
		if (navBar) {
            navBar.RefreshAppearance();
        }

        if (detBar)
        {
            detBar.RefreshAppearance();
        }
		
		HNDebug.Log("SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR");
	}

	public override void Begin ()
	{
		HNDebug.Log("1111 BeginCoroutine APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR");
		StartCoroutine(BeginCoroutine());
	}

    /// <summary>
    /// Marks the player busy and blocks the current scene, opens and enables both bars if
    /// PrepareToShow left them unset, then keeps the block for one frame before unblocking.
    /// </summary>
    public IEnumerator BeginCoroutine()
    {
		HNDebug.Log("BeginCoroutine APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR SCENE APPEAR");
		base.Begin ();
		HNPlayerStateManager.MarkBusy();
		HNSceneManager.instance.currentScene.Block ();

		if (!navBar) {
			navBar = CityTopBar.Open ();
		}
		if (navBar) {
			navBar.Enable = true;
		}

		if (!detBar) {
			detBar = MyCityDetailTab.Open ();
		}
		if (detBar) {
			detBar.Enable = true;
		}

		yield return null ;

		HNSceneManager.instance.currentScene.Unblock ();
    }

    /// <summary>
    /// Sets clampXMin to the smallest x among non-null buildings on the current layer, starting
    /// from 1000, so a building at 1000 or beyond never moves it and an empty layer leaves the old
    /// limit; e.g. buildings at x 4, -2 and 7 give -2.
    /// </summary>
    public void SetXScrollLimit() {
        float minX = 1000.0f;
        foreach (Building building in buildings) {
            if (building != null && building.Layer == _Layer) {
                if (building.transform.position.x < minX) {
                    minX = building.transform.position.x;
					clampXMin = minX;
                }
            }
        }
    }
    /// <summary>
    /// instance is set before base.Awake; the scene then starts receiving server replies and opens
    /// both bars early through PrepareToShow.
    /// </summary>
    public override void Awake ()
	{
		instance = this;
		base.Awake ();
		SocketsManager.instance.RegisterMessageHandler(this);
		PrepareToShow ();
	}	
	
    /// <summary>
    /// Undoes Awake: clears instance, stops receiving replies and disables whichever bars still
    /// exist.
    /// </summary>
    protected override void OnDestroy ()
    {
        base.OnDestroy();

		instance = null;
		SocketsManager.instance.UnregisterMessageHandler(this);

        if (navBar != null)
        {
            navBar.Enable = false;
        }

        if (detBar != null)
        {
            detBar.Enable = false;
        }
    }
	
	/// <summary>
	/// Re-aims the camera whenever its z is off the layer target and no iTween is running on it,
	/// e.g. after a tween was stopped early.
	/// </summary>
	protected virtual void Update ()
	{
		base.Update ();
		if (mainCamera.transform.position.z != GetZCameraTarget() && mainCamera.GetComponent<iTween>() == null) {
			UpdateCameraLayer(0.3f);
		}
	}
	
	/// <summary>
	/// The city always shows the night sky and hides the day sky.
	/// </summary>
	public override void SceneWillAppear ()
	{
		BaseSceneWillAppear ();
		
		daySky.SetActive (false);
		nightSky.SetActive (true);
	}
	
	public override void Start ()
	{
		// World width of the screen at depth 13: the left edge's x minus the right edge's x, both
		// through CalculateTouchPositionOnAvatarPlane.
		screenWidthOnAvatarPlane = CalculateTouchPositionOnAvatarPlane(Vector2.zero).x - CalculateTouchPositionOnAvatarPlane(new Vector2(Screen.width, 0)).x;
		
		if(backgroundInitialized == false)
		{
			backgroundInitialized = true;
			// backgroundInitialized makes the background width reset happen only once.
			background.width = BACKGROUND_WIDTH_BASE;
		}
		
		// Enable finger swipe gestures with a delay to avoid situations where the item is dragged by mistake.
		StartCoroutine(AddDelayedFingerGestures());
		
		// Enable the main camera rendering and scene
		mainCamera.enabled = true;
		Enable = true;
		// Nothing else begins the city (the saloon is begun by its load procedure): its bars start listening here.
		Begin();
		
		// Ask for the city status
		CityStateMessage cs = new CityStateMessage();
		// The reply reaches OnCityStateMessageResponseMessage, which stores the state and creates
		// the buildings.
		cs.Player_id = UserContext.instance.me.Id;
		SocketsManager.instance.Send(cs);
		
        ReturnAfterSwipeVertically = true;
	}
	
	public static void Open() {	
		HNSceneManager.instance.LoadLevel("CityScene");
	}

	// The way back to the saloon, as WildcatScene.OnBack; not while a city dialog shows, whose OnDestroy unblocks the
	// current scene, which leaving the level takes away.
	public void OnBack() {
		if (FindObjectOfType(typeof(CityViewController)) == null)
			SaloonScene.Open();
	}
	
	/// <summary>
	/// Camera z for the layer: Layer times BUILDING_LAYER_OFFSET, so each layer step moves the
	/// camera by one offset.
	/// </summary>
	protected override float GetZCameraTarget ()
	{
		return Layer * Building.BUILDING_LAYER_OFFSET;
	}
	
	/// <summary>
	/// Offsets y by the x tilt of buildingBase; e.g. a 30 degree tilt and a z target of 10 give y =
	/// -10 * 0.5 = -5.
	/// </summary>
	protected override float GetYCameraTarget ()
	{
		return -GetZCameraTarget() * Mathf.Sin (buildingBase.eulerAngles.x * Mathf.Deg2Rad);
	}
	
	/// <summary>
	/// Stops any running camera tween first so the new MoveTo does not compete with it, keeps x,
	/// and eases y and z to the layer targets over the given time; the bars then refresh for the
	/// new layer's gang counts.
	/// </summary>
	private void UpdateCameraLayer (float time)
	{
		iTween.Stop (mainCamera.gameObject);
		Vector3 targetPosition = new Vector3 (mainCamera.transform.position.x, GetYCameraTarget (), GetZCameraTarget ());
		iTween.MoveTo (mainCamera.gameObject, iTween.Hash ("position", targetPosition, "time", time, "easetype", iTween.EaseType.easeOutQuint));
		
		RefreshTopDetBar();
	}

	protected override void SwipeUp ()
	{
		// The Layer setter stops this at 0.
		Layer--;
	}

	protected override void SwipeDown ()
	{
        HNDebug.Log("Layer+" + Layer);
        HNDebug.Log("UserContext.instance.City_state.Layer_level:" + UserContext.instance.City_state.Layer_level);
	    // Stepping past the last unlocked layer asks the server for that layer's requirements,
	    // answered by OnLayerRequirementsMessageResponseMessage; the layer changes anyway, e.g.
	    // with Layer_level 2 a swipe from 2 requests level 3 and shows layer 3.
	    if (Layer + 1 > UserContext.instance.City_state.Layer_level)
	    {
            LayerRequirementsMessage lrm = new LayerRequirementsMessage();
            lrm.Layer_level = Layer + 1;
            SocketsManager.instance.Send(lrm);
	    }
        
        Layer++;
	}

    /// <summary>
    /// Takes the new city state and diamond count, refreshes the bars and pulls Layer back to
    /// Layer_level if the view is beyond it, e.g. viewing layer 3 with Layer_level still 2 returns
    /// to 2.
    /// </summary>
    public void OnLayerUnlockActionMessageResponseMessage(LayerUnlockActionMessageResponseMessage msg){
       UserContext.instance.City_state = msg.City;
        UserContext.instance.me.Wampum = msg.City.Diamonds;
        RefreshTopDetBar();
        if (Layer > UserContext.instance.City_state.Layer_level)
        {
            Layer = UserContext.instance.City_state.Layer_level;
        }
    }
    
	/// <summary>
	/// Each requirement string is JSON-decoded and its boolean match? entry read; the preview
	/// dialog then receives the whole message.
	/// </summary>
	public void OnLayerRequirementsMessageResponseMessage(LayerRequirementsMessageResponseMessage msg){
		bool hasToUnlock = true;
		foreach (string reqs in msg.Json_requirements) {
			HNDebug.Log("-------unlock:" + reqs); 
			Hashtable hash = MiniJSON.JsonDecode(reqs) as Hashtable;
			
			if ( !(bool) hash["match?"] ) {
				hasToUnlock = false;
			}
		}
			
		GameObject unlockDistrictPreviewDialog = Instantiate(Resources.Load("NGUI/MyCity/UnlockDistrictPreview")) as GameObject;
		if (unlockDistrictPreviewDialog != null) {
			unlockDistrictDialog = unlockDistrictPreviewDialog.GetComponent<UnlockDistrictPreviewController>();
			if (unlockDistrictDialog != null) {
				Hashtable parameters = new Hashtable();
				parameters["message"] = msg;
				unlockDistrictDialog.LoadData(parameters);
			}
		}
	}
    
    /// <summary>
    /// Last full city snapshot; RefreshTopDetBar, AddBuildings and UpdateExpansionsPopUp read its
    /// building states and Flag.
    /// </summary>
    CityStateMessageResponseMessage msg = null;
    CityBuildingStateMessageResponseMessage msg2 = null;
    /// <summary>
    /// Stores the snapshot and its city state, copies diamonds into the player's Wampum, refreshes
    /// the bars, then defers AddBuildings with Invoke so the buildings are created after this
    /// handler returns.
    /// </summary>
    public void OnCityStateMessageResponseMessage(CityStateMessageResponseMessage msg)
    {
        this.msg = msg;   
        UserContext.instance.Building_state = msg.Buildings_states;
        UserContext.instance.City_state = msg.City_state;
        UserContext.instance.me.Wampum = msg.City_state.Diamonds;
        
        RefreshTopDetBar();
        
        Invoke("AddBuildings", 0f);
    }
    
    private void RefreshTopDetBar()
    {
        // Nothing to count until the first city snapshot has arrived.
        if (msg == null)
        {
            return;
        }
        nCountAllGungBuildings = 0;
        nCountGungBuildings = 0;
                
		nIdleBuildings =  0;
		nExpansions = 0;
		
        // Gang buildings count only on the current layer, held ones being those not
        // READYTOTAKEOVER or TAKING; idle and in-progress buildings count over all layers. E.g.
        // three gang buildings on this layer, one TAKING, show 2/3.
        foreach (CityBuildingState b in msg.Buildings_states)
        {
            if (b.Is_gang && Layer == b.Layer)
            {
                nCountAllGungBuildings++;
                
                if (!(b.State.ToString().Equals("READYTOTAKEOVER") || b.State.ToString().Equals("TAKING")))
                {
                    nCountGungBuildings++;
                }
            }
            
            if (b.State.ToString().Equals("IDLE"))
            {
                nIdleBuildings++;
            }
            if (b.State.ToString().Equals("BUILDING")
                || b.State.ToString().Equals("UPGRADING")
                || b.State.ToString().Equals("TAKING"))
            {
                nExpansions++;
            }
        }
        
        // Workers is the denominator of the in-progress text, so two upgrading buildings with
        // three workers show 2/3.
        nAllExpansions = UserContext.instance.City_state.Workers;
        
        nCreds = UserContext.instance.City_state.Creds;
        nProds = UserContext.instance.City_state.Products;
        nFollowers = UserContext.instance.City_state.Followers;
        
        
        navBar.UpdateBarWithCountGangBuldings(string.Empty + nCountGungBuildings + "/" + nCountAllGungBuildings);
        navBar.UpdateBarWithDiamondNum(Misc.NumberToMoneyFormat(UserContext.instance.City_state.Diamonds));
        
        string nReadyBulding = string.Empty + nIdleBuildings + " BUILDINGS READY";
        string nCountWorkingBuilding = string.Empty +  nExpansions + "/" + nAllExpansions;
        detBar.UpdateBarWithCredsProdFollowers(nCreds, nProds, nFollowers, nReadyBulding, nCountWorkingBuilding);
    }
    
    /// <summary>
    /// Matches each snapshot state to an existing Building by Building_id and updates it in place,
    /// or creates one through Building.AddBuilding; the snapshot's Flag then tells which request
    /// produced it.
    /// </summary>
    private void AddBuildings()
    {
        foreach(CityBuildingState cbs in msg.Buildings_states) {
            bool buildingFound = false;
            foreach(Building building in buildings) {
                if(building.state.Building_id == cbs.Building_id) {
                    building.state  = cbs;
                    building.UpdateLayerVisual(0);
                    building.VisualPing();
                    
                    buildingFound = true;
                    break;
                }
            }
            if( !buildingFound ) {
                Building.AddBuilding(this, cbs);
            }
        }
        if( msg != null && msg.Flag != null) {
            // ExpansionButton is set by Expansions; the report opens 0.1 s later.
            if(msg.Flag.Equals("ExpansionButton")) {
	            Invoke("UpdateExpansionsPopUp", 0.1f);
	        }else if(msg.Flag.Equals("building_tap")) {
	        	// building_tap replays the tap on the building hit earlier, now with fresh state,
	        	// and then forgets it.
	        	if(tap_building != null) {
	        	    tap_building.OnTap();
	        	}
	            tap_building = null;
	        }
        }
        // Recomputed last so newly added buildings count.
        SetXScrollLimit();
    }
    
    /// <summary>
    /// Handles one building's new state: stores the city state, replaces that building's entry in
    /// UserContext.Building_state by Building_id, refreshes the bars and the Building object, then
    /// acts on the Flag.
    /// </summary>
    public bool OnCityBuildingStateMessageResponseMessage(CityBuildingStateMessageResponseMessage msg)
    {
        msg2 = msg;
        UserContext.instance.City_state = msg.City_state;
        UserContext.instance.me.Wampum = msg.City_state.Diamonds;
        for (int i = 0; i < UserContext.instance.Building_state.Count; i++)
        {
            if (UserContext.instance.Building_state[i].Building_id == msg.Building_state.Building_id)
            {
                UserContext.instance.Building_state[i] = msg.Building_state;
            }
        }
        RefreshTopDetBar();
        UpdateBuilding(msg.Building_state);

        // A tap sent by OnTap comes back here and opens the building's own OnTap with its new
        // state.
        if (msg.Flag == "building_tap" && tap_building != null)
        {
            tap_building.OnTap();
        }

        // BoostPopup on a gang building: a non-idle building opens the collect dialog at once; an
        // idle one first asks the server for reselect requirements, whose reply opens the same
        // dialog.
        if (msg.Building_state.Is_gang && msg.Flag != null && msg.Flag.Equals("BoostPopup")) {
            if (msg.Building_state.State != CITYBUILDING_STATE.IDLE) {
                GameObject collectGangBuildingDialog = Instantiate(Resources.Load("NGUI/MyCity/CollectGangBuilding")) as GameObject;
                if (collectGangBuildingDialog != null) {
                    CollectGangBuildingController collectGangBuildingDialogController = collectGangBuildingDialog.GetComponent<CollectGangBuildingController>();
        
                    if (collectGangBuildingDialogController != null) {
                        Hashtable parameters = new Hashtable();
                        parameters["cbs"] = msg.Building_state;
                        collectGangBuildingDialogController.LoadData(parameters);
                    }
                }
            } else {
                GangBuildingReselectRequirementsMessage gbrm = new GangBuildingReselectRequirementsMessage();
                gbrm.Building_id = msg.Building_state.Building_id;
                SocketsManager.instance.Send(gbrm);
            }
        }
        return false;
    }
    
    /// <summary>
    /// Opens the gang collect dialog with the reselect reply under reselectmsg instead of a
    /// building state.
    /// </summary>
    public bool OnGangBuildingReselectRequirementsMessageResponseMessage(GangBuildingReselectRequirementsMessageResponseMessage msg)
    {
        GameObject collectGangBuildingDialog = Instantiate(Resources.Load("NGUI/MyCity/CollectGangBuilding")) as GameObject;
        if (collectGangBuildingDialog != null) {
            CollectGangBuildingController collectGangBuildingDialogController = collectGangBuildingDialog.GetComponent<CollectGangBuildingController>();
   
            if (collectGangBuildingDialogController != null) {
                Hashtable parameters = new Hashtable();
                parameters["reselectmsg"] = msg;
                collectGangBuildingDialogController.LoadData(parameters);
            }
        }
        return true;
    }
    
    /// <summary>
    /// Updates the matching Building: takes the new state, marks it for the expansion report if it
    /// just left BUILDING, UPGRADING or TAKING, refreshes its visuals, and reopens its dialog if it
    /// is the one waiting in ReopenDialogId.
    /// </summary>
    private void UpdateBuilding(CityBuildingState cbs)
    {
        UpdateCity(UserContext.instance.City_state);
        
        foreach (Building b in buildings)
        {
            if (b.state.Building_id == cbs.Building_id)
            {
                b.state = cbs;
                // The left state is kept on the Building; UpdateExpansionsPopUp later writes it
                // back into the snapshot entry so the report can still list the finished work.
                if (cbs.Prev_state == CITYBUILDING_STATE.UPGRADING
                    || cbs.Prev_state == CITYBUILDING_STATE.TAKING
                    || cbs.Prev_state == CITYBUILDING_STATE.BUILDING) {

                    b.bShowInExpansionReport = true;
                    b.bStateShowInExpansionReport = b.state.Prev_state;
                    
                    HNDebug.Log("MARK THE ING BUILDING" + b.state.Building_id + " AS:" + b.bShowInExpansionReport + " " + b.bStateShowInExpansionReport);
                    
                }
                b.UpdateLayerVisual(0);
                b.VisualPing ();
                HNDebug.Log ("RE OPEN OR NOT" + ReopenDialogId);
                HNDebug.Log ("RE OPEN OR NOT" + b.state.Building_id);
                // Reopens only when the state really changed; ReopenDialogId is reset before OnTap
                // so the reopen happens once.
                if (ReopenDialogId == b.state.Building_id && b.state.Prev_state != b.state.State)
                {
                    // Only a dialog still showing: one whose button sent the action is already popping off.
                    if (AlertDialogModule.CurrentAlerting)
                    {
                        AlertDialogModule.CurrentDialog.PopOff();
                    }
                    ReopenDialogId = -1;
                    b.OnTap();
                }
                break;
            }
        }
    }
    
    public void UpdateCity(CityState cs)
    {
    }


	/// <summary>
	/// Right scroll limit for a layer: minus tan(0.35 * fov) times the layer's depth times 3. Layer
	/// 0 gives 0; e.g. with fov 60 and a depth of 10, tan 21 degrees is about 0.384, giving about
	/// -11.5.
	/// </summary>
	public float GetXLayerOffset(int layer){
		return -Mathf.Tan(0.35f * mainCamera.fov * Mathf.Deg2Rad) * ((float)( Building.BUILDING_LAYER_OFFSET * layer)) * 3.0f;
	}
	
	/// <summary>
	/// Ignores taps over UI and taps by any finger but the first; a hit on a building sends a
	/// building_tap state request and centres the view on it, and the reply handlers then call the
	/// building's OnTap.
	/// </summary>
	protected override void OnTap (int fingerIndex, Vector2 pos, int tapCount)
	{
		if (UICamera.hoveredObject != null)
		{
			return;
		}
        HNDebug.Log("CTY SCENE ONTAP");
		base.OnTap (fingerIndex, pos, tapCount);
		
		if (fingerIndex > 0) {
			return;
		}

		Ray ray = mainCamera.ScreenPointToRay (new Vector3 (pos.x, pos.y, 0.0f));
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit)) {
			// Stored even when the guard below blocks the request, and set to null when the hit
			// object has no Building.
			tap_building = hit.collider.GetComponent<Building> ();
			if (tap_building != null && hoverDialogName.Equals(string.Empty))
            {
                hoverDialogName = string.Empty;
                
                CityBuildingStateMessage cbs = new CityBuildingStateMessage ();
                cbs.Flag = "building_tap";
                cbs.Building_id = tap_building.state.Building_id;
                SocketsManager.instance.Send (cbs);
                tap_building.CenterViewToBuilding (0.3f);
            }
			
		}
		
	}

	/// <summary>
	/// Keeps the reply for UpdateCollectAllPopUp and opens the collection report 0.1 s later.
	/// </summary>
	public void OnBuildingCollectReadyMessageResponseMessage(BuildingCollectReadyMessageResponseMessage msg){
        HNDebug.Log("CNT CNT " + msg.Building_collect_states.Count);

        HNDebug.Log("OOOOOOOOOOOnBuildingCollectReadyMessageResponseMessage");
        foreach (BuildingCollectState bcs in msg.Building_collect_states)
        {
            HNDebug.Log("##" + bcs);
        }

        lastBuildingCollectReadyMsg = msg;	
		Invoke("UpdateCollectAllPopUp", 0.1f);
	}

    BuildingCollectReadyMessageResponseMessage lastBuildingCollectReadyMsg = null;
    
	/// <summary>
	/// The ready-count text uses nIdleBuildings from the last bar refresh, not from the collect
	/// reply.
	/// </summary>
	private void UpdateCollectAllPopUp() {
		GameObject collectionReportDialog = Instantiate(Resources.Load("NGUI/MyCity/CollectionReport")) as GameObject;
		if (collectionReportDialog != null) {
			collectReportDialog = collectionReportDialog.GetComponent<CollectionReportController>();

			if (collectReportDialog != null) {
				Hashtable parameters = new Hashtable();
				
                string nReadyBulding = string.Empty + nIdleBuildings + " BUILDINGS READY";
                parameters["nReady"] = nReadyBulding;
                parameters["buidingCollectStates"] = lastBuildingCollectReadyMsg.Building_collect_states; 
                
				collectReportDialog.LoadData(parameters);
			}
		}
	}
	
    /// <summary>
    /// Sends a city state request flagged ExpansionButton; AddBuildings opens the expansions report
    /// when the snapshot returns. Does nothing while the guard is already set.
    /// </summary>
    public void Expansions() {
        if (hoverDialogName.Equals(string.Empty)) {
            hoverDialogName = "expansion";
        } else {
            return;
        }
        
        CityStateMessage cs = new CityStateMessage ();
        cs.Player_id = UserContext.instance.me.Id;
        cs.Flag = "ExpansionButton";
        SocketsManager.instance.Send (cs);
    }
    
	/// <summary>
	/// Lists snapshot buildings now in progress or just out of it, plus buildings marked by
	/// UpdateBuilding, each at most once.
	/// </summary>
	private void UpdateExpansionsPopUp() {
	    
	    HNDebug.Log("Prompt Window ExpansionsReport");
		GameObject expansionsReportDialog = Instantiate (Resources.Load ("NGUI/MyCity/ExpansionsReport")) as GameObject;
		
		if (expansionsReportDialog != null) {
			this.expansionsReportDialog = expansionsReportDialog.GetComponent <ExpansionsReportController> ();
            
            List<CityBuildingState> buildingsICare = new List<CityBuildingState>();
            
            foreach (CityBuildingState cbs in msg.Buildings_states)
            {
                if (cbs.State == CITYBUILDING_STATE.TAKING
                    || cbs.State == CITYBUILDING_STATE.UPGRADING
                    || cbs.State == CITYBUILDING_STATE.BUILDING
                    || cbs.Prev_state == CITYBUILDING_STATE.UPGRADING
                    || cbs.Prev_state == CITYBUILDING_STATE.TAKING
                    || cbs.Prev_state == CITYBUILDING_STATE.BUILDING)
                {
                    buildingsICare.Add(cbs);
                    HNDebug.Log("ADD ING BUILDINGS:" + cbs);
                }
                HNDebug.Log(cbs.Building_id + ":" + cbs.State + "-" + cbs.Prev_state);
                foreach (Building b in buildings)
                {
                    if (b.state.Building_id == cbs.Building_id)
                    {
                        HNDebug.Log("Check building state " + b.state.Building_id + ":" + b.bShowInExpansionReport + " " + b.bStateShowInExpansionReport);
                        if (b.bShowInExpansionReport == true)
                        {
                            HNDebug.Log("FALSE " + b.state.Building_id);
                            b.bShowInExpansionReport = false;
                            // A marked building not yet listed gets its remembered previous state
                            // written back into the snapshot entry, so the report sees what
                            // finished.
                            if (!buildingsICare.Contains(cbs))
                            {
                                cbs.Prev_state = b.bStateShowInExpansionReport;
                                buildingsICare.Add(cbs);
                                HNDebug.Log("ADD MARKED BUILDINGS:" + cbs);
                            }
                            // Clearing the mark means a building is added from it only once.
                            b.bStateShowInExpansionReport = CITYBUILDING_STATE.AVAILABLE;
                        }
                    }
                }
            }
            
			if (this.expansionsReportDialog != null) {
				Hashtable parameters = new Hashtable();
				
                parameters["buildingsICare"] = buildingsICare;
                
				this.expansionsReportDialog.LoadData(parameters);
			}
		}
	}

    /// <summary>
    /// Opens the upgrade dialog with the building's requirement strings and state.
    /// </summary>
    public void PopupUpgrading(CityBuildingState cbs) {
		GameObject upgradingBuildingDialog = Instantiate(Resources.Load("NGUI/MyCity/UpgradeBuiding")) as GameObject;

		if (upgradingBuildingDialog != null) {
			upgradeBuidingReportDialog = upgradingBuildingDialog.GetComponent<UpgradeBuidingController>();

			if (upgradeBuidingReportDialog != null) {
				Hashtable parameters = new Hashtable();
				parameters["req"] = cbs.Json_requirements;
				parameters["buidingStates"] = cbs;
				upgradeBuidingReportDialog.LoadData(parameters);
			}
		}
	}

    /// <summary>
    /// While ReopenDialogId is set, the first unmet requirement ends the call without a dialog; a
    /// null requirement list skips the check.
    /// </summary>
    public void PopupTaking(CityBuildingState cbs)
    {
        bool canTake = false;
        if (cbs.Json_requirements != null)
        {
            foreach (string reqs in cbs.Json_requirements)
            {
                HNDebug.Log("Can take?" + (bool) (MiniJSON.JsonDecode(reqs) as Hashtable)["match?"] + " " + reqs);
                if ((bool) (MiniJSON.JsonDecode(reqs) as Hashtable)["match?"]) {
                    canTake = true;
                }
                else if (ReopenDialogId != -1)
                {
                    // not able to open the reopen dialog
                    return;
                }
            }
        }
        
        HNDebug.Log("TKING Instantiate");
        
        // Gang buildings get the instant take dialog, others the regular one; both receive the
        // same parameters.
        if (!cbs.Is_gang)
        {
            GameObject takingBuildingsDialog = Instantiate(Resources.Load("NGUI/MyCity/TakingBuildings_new")) as GameObject;

            if (takingBuildingsDialog != null)
            {
                takingBuildingsReportDialog = takingBuildingsDialog.GetComponent<TakingBuildings_newController>();

                if (takingBuildingsReportDialog != null)
                {
                    Hashtable parameters = new Hashtable();
                    parameters["req"] = cbs.Json_requirements;
                    parameters["buidingStates"] = cbs;
                    takingBuildingsReportDialog.LoadData(parameters);
                }
            }
        }
        else
        {
            GameObject takingBuildingsDialog = Instantiate(Resources.Load("NGUI/MyCity/TakingGangBuilding_Instant")) as GameObject;

            if (takingBuildingsDialog != null)
            {
                takingGangBuildingInstantReportDialog = takingBuildingsDialog.GetComponent<TakingGangBuilding_InstantController>();

                if (takingGangBuildingInstantReportDialog != null)
                {
                    Hashtable parameters = new Hashtable();
                    parameters["req"] = cbs.Json_requirements;
                    parameters["buidingStates"] = cbs;
                    takingGangBuildingInstantReportDialog.LoadData(parameters);
                }
            }
        }
	}
    
    /// <summary>
    /// Requests collect-ready info with Building_id -1; the reply reaches
    /// OnBuildingCollectReadyMessageResponseMessage. Skipped while the guard is already set.
    /// </summary>
    public void CollectAll() {
		HNDebug.Log("FAKE FAKE>>>>>BuildingCollectReadyMessage");
        if (hoverDialogName.Equals(string.Empty)) {
            hoverDialogName = "collectall";
        } else {
            return;
        }
        BuildingCollectReadyMessage msg = new BuildingCollectReadyMessage();
        msg.Building_id = -1;
        SocketsManager.instance.Send (msg);
	}

    /// <summary>
    /// Dialog button callback: only the Collect all! button sends a COLLECT action for Building_id
    /// -1; any other button does nothing.
    /// </summary>
    public void OnCollectAll(string buttonIdentifier, string inputText, object context)
    {
        if (buttonIdentifier == "Collect all!") {
        
	        HNDebug.Log("CLT ALL CLT ALL CLT ALL CLT ALL CLT ALL CLT ALL CLT ALL CLT ALL CLT ALL");
	        
            CityBuildingActionMessage bam = new CityBuildingActionMessage();
            bam.Building_id = -1;

            bam.Action = CITYBUILDING_ACTION.COLLECT;

            SocketsManager.instance.Send(bam);
        }
    }
    
    /// <summary>
    /// Called from Awake so both bars exist before Start runs Begin; a bar already assigned in the
    /// scene is kept.
    /// </summary>
    public void PrepareToShow() {
        HNDebug.Log("PrepareToShowPrepareToShowPrepareToShowPrepareToShowPrepareToShow");
        
		if (!navBar) {
			navBar = CityTopBar.Open ();
		}

		if (!detBar) {
			detBar = MyCityDetailTab.Open ();
		}
    }
    
    /// <summary>
    /// Screen point to world at 13 units from the camera; mainCamera falls back to Camera.main when
    /// unset.
    /// </summary>
    protected override Vector3 CalculateTouchPositionOnAvatarPlane(Vector2 screenTouchPos)
	{
		if (mainCamera == null) {
			mainCamera = Camera.main;
		}
	
		Vector3 posOnMenuPlane = mainCamera.ScreenToWorldPoint(new Vector3(screenTouchPos.x, screenTouchPos.y, 13));			
		return posOnMenuPlane;
	}
	
	/// <summary>
	/// The city opens no player or opponent detail scene; both overrides are empty.
	/// </summary>
	public override void GoToPlayerDetailScene (bool isMyDetail, HNPlayer playerInfo, SaloonCharacter character, Transform rootTransform)
	{
	}
	
	public override void GoToOpponentDetailScene (HNPlayer oppInfo, SaloonCharacter oppChar, Transform rootTransform)
	{
	}
}
