/*
 * Builds a vertical list of building rows from the buildings passed to LoadData, and manages the
 * window that holds them. Each CityBuildingState becomes a row under clippingPanel, placed by its
 * index and given the building, a reference back to this controller and its even/odd parity. Awake
 * registers the window in the static instance and turns off every active FingerGestures component.
 * OnDestroy turns those back on, clears instance, unblocks the current scene and calls
 * ScaleDestroy. Clicks on child colliders reach OnClick, which runs that same cleanup for the
 * close button or any mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpansionsReportController : CityViewController
{
    /// <summary>
    /// Set in Awake and cleared on close, so other code can reach the open window or close it
    /// through DestroyInstance.
    /// </summary>
    public static ExpansionsReportController instance;
    public UILabel labelExpansions;
    public UILabel labelBuildingReady;
    public UILabel labelCreds;
    public UILabel labelProducts;
    public UILabel labelFollowers;
    public UILabel labelBtnCollect;
    public UIPanel clippingPanel;
    
    public Object rowPrefab;

    private GameObject itemPrefab;
    /// <summary>
    /// Row transforms keyed by Building_id; a repeated id overwrites the earlier entry, leaving
    /// only its last row here.
    /// </summary>
    Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();

    FingerGestures[] gestures;
    private static readonly int ITEMS_PER_FRAME = 20;
    /// <summary>
    /// Every row shares this x; its y starts at FIRST_ITEM_Y and drops ITEM_DISTANCE_Y per index,
    /// so row 3 sits at -252 - 70 * 3 = -462.
    /// </summary>
    private static readonly float ITEM_X = 320f;    // item position
    private static readonly float FIRST_ITEM_Y = -252f;
    private static readonly float ITEM_DISTANCE_Y = 70f;    // distance bewtwen item and item
    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 30f; // additional offset when view_more button appears

	// creds++
	private int nShowCred = 0;
	private int nShowProd = 0;
	private int nShowFoll = 0;

	// colors
	private static readonly float TAB_LABEL_ALPHA_SELECTED = 1f;
	private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 0.6509804f;

    #region ViewController implementation

    public override void Start()
    {
        base.Start();

        InitUIEventListener();
        LoadPrefabs();
    }

    void LoadPrefabs()
    {
        itemPrefab = Resources.Load("NGUI/MyCity/CollectionReportItem") as GameObject;
    }

    void MakeAnItem(GameObject itemPrefab,CityBuildingState buildingStateInfo, int index)
    {
        GameObject item = NGUITools.AddChild(clippingPanel.gameObject, itemPrefab);
        Transform transform = item.transform;

        transform.localPosition = new Vector3(
            ITEM_X,
            FIRST_ITEM_Y - ITEM_DISTANCE_Y * index,
            -1);

        // Removing the row's own UIPanel leaves its widgets under clippingPanel, so the list panel
        // draws and clips them.
        Destroy(item.gameObject.GetComponent<UIPanel>());
        itemTransforms[buildingStateInfo.Building_id] = transform;

        ExpansionsReportItemController hlc = item.gameObject.GetComponent<ExpansionsReportItemController>();
        // These keys must match those ExpansionsReportItemController.LoadData reads; index 0 is
        // tagged Even, index 1 Odd, and so on.
        hlc.LoadData(new Hashtable() { 
            { "buildingInfo", buildingStateInfo }, 
            { "listController", this }
            ,{ "EvenOrOdd", index % 2 == 0 ? "Even" : "Odd" }
        });
    }

    /// <summary>
    /// Expects a List&lt;CityBuildingState&gt; under buildingsICare; null data returns without
    /// building any rows.
    /// </summary>
    public override void LoadData(Hashtable data)
    {
        if (data == null)
            return;

        List<CityBuildingState> buildingsICare = data["buildingsICare"] as List<CityBuildingState>;
        // Replaces the prefab loaded in Start, so every row made here comes from
        // ExpansionsReportItem.
        itemPrefab  = Resources.Load("NGUI/MyCity/ExpansionsReportItem") as GameObject;
        for(int i = 0; i < buildingsICare.Count; i++)
        {
            HNDebug.Log("##"+ buildingsICare[i]);  
        
            MakeAnItem(itemPrefab, buildingsICare[i], i);
        }
    }   
    #endregion

    #region MonoBehaviour implementation

    public void Awake()
    {
        instance = this;
        rowPrefab = Resources.Load("NGUI/LadderItem");
    
        // Touch gestures stay disabled while this window exists; OnDestroy re-enables the ones
        // active at that time.
        gestures = NGUITools.FindActive<FingerGestures>();
        foreach (FingerGestures item in gestures)
        {
            item.enabled = false;
        }
        
        BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
    }

    public void OnDestroy()
    {
        instance = null;
        FingerGestures[] gestures = NGUITools.FindActive<FingerGestures>();
        foreach (FingerGestures item in gestures)
        {
            item.enabled = true;
        }
        HNSceneManager.instance.currentScene.Unblock();

        this.ScaleDestroy();
    }
    #endregion

    #region Public interface
    #endregion

    #region Events
    void InitUIEventListener()
    {
        HNDebug.Log("CLK CLK CLK INIT");
    
        // Only colliders that exist and are active beneath this object at Start get OnClick.
        BoxCollider[] boxs = this.gameObject.GetComponentsInChildren<BoxCollider>();
        for(int i = 0; i < boxs.Length; i++)
        {
            UIEventListener.Get(boxs[i].gameObject).onClick = OnClick;
        }
    }

    bool alreadyResendBuildingCollectReadyMessage = false;
    /// <summary>
    /// Guarded by the flag above, so the message goes out at most once per window.
    /// </summary>
    public void ResendBuildingCollectReadyMessage() {
        if ( alreadyResendBuildingCollectReadyMessage ) return;
        alreadyResendBuildingCollectReadyMessage = true;
        BuildingCollectReadyMessage m = new BuildingCollectReadyMessage();        
        m.Building_id = -1; // Do not set the Ready flag on a building because we just want to update the overall count

        SocketsManager.instance.Send(m);
    }

    
    /// <summary>
    /// Dispatches on the clicked object's name; the mask test lowercases it first, so any collider
    /// whose name contains Mask in any case closes the window like CloseButton.
    /// </summary>
    public void OnClick(GameObject src)
    {
        HNDebug.Log("CLK CLK CLK ExpansionReport" + src.name);

        if (src.name == "UseDiamondFinishButton")
        {
            HNDebug.Log("CLK CLK CLK UseDiamondFinishButton");

            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name == "CloseButton")
        {
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }
        else if (src.name.ToLower().Contains("mask"))
        {
            OnDestroy();
            CityScene.instance.hoverDialogName = string.Empty;
        }

    }
    #endregion

    public void UpdateBarWithCredsProdFollowers(int nCreds, int nProd, int nFoll)
    {
    }

	public void RefreshAppearance()
	{
    }
    /// <summary>
    /// Does nothing when no window is registered; otherwise runs its cleanup and clears the
    /// reference.
    /// </summary>
    public static void DestroyInstance()
    {
        if ( instance != null ) {
            instance.OnDestroy();
            instance = null;
        }
    }
}
