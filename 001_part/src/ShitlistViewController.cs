/*
 * Builds the scrolling list inside clippingPanel from a Hashtable supplied by ShitlistScene. Items
 * are instantiated in fixed 70-unit rows, a few per frame, and indexed by player id so that later
 * responses can update their checkboxes. On its first Update, the controller derives the clip
 * rectangle from layout transforms. After that, every frame it publishes EnableRange, which each
 * ShitlistItemBaseViewController polls to switch its children on or off. A "view more" row is
 * placed under the last item when the server reports entries left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShitlistViewController : HNViewController {
    /// <summary>
    /// LoadDataCo yields after every 20th item; with 50 items it pauses after indices 19 and 39.
    /// </summary>
    private static readonly int ITEMS_PER_FRAME = 20;

    private Color LABEL_COLOR_CHECKED = new Color(0f, 0f, 0f, 1f);
    private Color LABEL_COLOR_UNCHECKED = new Color(0.35f, 0.35f, 0.51f, 1f);

    /// <summary>
    /// Row layout: item i sits at y = -252 - 70*i, so index 0 is at -252 and index 3 is at -462.
    /// </summary>
    private static readonly float ITEM_X = 320f;
    private static readonly float FIRST_ITEM_Y = -252f;
    private static readonly float ITEM_DISTANCE_Y = 70f;

    private static readonly float VIEW_MORE_GROUP_OFFSET_Y = 60f;

    private static readonly float TAB_LABEL_ALPHA_SELECTED = 1f;
    private static readonly float TAB_LABEL_ALPHA_UNSELECTED = 166f / 255f;

    public UIPanel clippingPanel;
    public UIDraggablePanel draggablePanel;
    public Transform info;
    public Transform infoBg;
    public NGUIUtilScalableUIRoot scalableUIRoot;
    public UILabel myShitlistTabLabel;
    public UILabel reverseShitlistTabLabel;
    public UICheckbox myShitlistTab;
    public UICheckbox reverseShitlistTab;

    public Transform instruction;
    public UILabel instructionLabel;
    public UILabel myIDLabel;

    public Transform fullBG;
    public Transform topBG;
    public Transform tabBG;
    public Transform bottomLine;
    public Transform contentBG;

    private GameObject reverseShitlistItemPrefab;
    private GameObject myShitlistItemPrefab;

    private Transform viewMoreGroup;
    private UILabel viewMoreNumText;

    private bool isReverse = false;

    private Dictionary<long, Transform> itemTransforms = new Dictionary<long, Transform>();

    private bool scrollRangeInited = false;
    private float clipHeight = 0f;
    private float top = 0f;
    private Vector2 enableRange = Vector2.zero;
    public Vector2 EnableRange {
    	get { return enableRange; }
    }

    void Start() {
    	EnableDraggablePanel(false);
        InitViewMoreGroup();
    	LoadPrefabs();
    	InitInstructionText();
        UpdateTabLabels(isReverse);
        // Sizes the content background to the full background height minus the top bar and tab bar
        // heights.
        contentBG.localScale = new Vector3(contentBG.localScale.x, fullBG.localScale.y - topBG.localScale.y - tabBG.localScale.y, contentBG.localScale.z);
    }

    void InitInstructionText() {
    	HNLocalizationUtils.SetUILabelText(instructionLabel, HNStrings.Get(HNString.CMSG_SHITLIST_INSTRUCTION));
    }

    public void ShowInstruction(bool show) {
    	// SetActive is called only when the state actually changes.
    	if (instruction.gameObject.active != show) NGUITools.SetActive(instruction.gameObject, show);
    }

    public void UpdateTabLabels(bool isReverse) {
        myShitlistTabLabel.color = (!isReverse) ? LABEL_COLOR_CHECKED : LABEL_COLOR_UNCHECKED;
        reverseShitlistTabLabel.color = isReverse ? LABEL_COLOR_CHECKED : LABEL_COLOR_UNCHECKED;
    }

    void InitViewMoreGroup() {
        viewMoreGroup = NGUITools.AddChild(clippingPanel.gameObject, Resources.Load("NGUI/Social/ViewMorePeople") as GameObject).transform;
        viewMoreNumText = viewMoreGroup.Find("Textdescription/Number").GetComponent<UILabel>();
        
        GameObject btn = viewMoreGroup.Find("ViewMorePeopleBtn").gameObject;
        AddUIEventListenerForCollider(btn.GetComponent<BoxCollider>());
        
        // The prefab's own UIPanel is removed so the group is drawn and clipped by clippingPanel.
        // It stays hidden until ShowViewMoreGroupIfNeeded.
        Destroy(viewMoreGroup.GetComponent<UIPanel>());
        NGUITools.SetActive(viewMoreGroup.gameObject, false);
    }
    
    void LoadPrefabs() {
        myShitlistItemPrefab = Resources.Load("NGUI/Social/MyShitlistItem") as GameObject;
        reverseShitlistItemPrefab = Resources.Load("NGUI/Social/ReverseShitlistItem") as GameObject;
    }

    void Update() {
    	// The clip rectangle is computed lazily on the first Update, once the layout transforms
    	// have been placed.
    	if (!scrollRangeInited) InitScrollRange();
        UpdateEnableRange();
    }

    /// <summary>
    /// The range spans 1.5 clip heights above and below the clip centre. For example, a centre of
    /// -300 and clipHeight 400 give x=300 and y=-900, and rows whose local y lies between these
    /// keep their children active.
    /// </summary>
    void UpdateEnableRange() {
    	float centerY = clippingPanel.clipRange.y;
    	enableRange.x = centerY + 1.5f * clipHeight;
        enableRange.y = centerY - 1.5f * clipHeight;
    }

    void InitScrollRange() {
    	scrollRangeInited = true;

    	clippingPanel.transform.localPosition = Vector3.zero;

    	// top is derived only while it is still about zero, so later calls reuse the first value.
    	if (top < 0.01f && top > -0.01f) {
    		top = info.localPosition.y + infoBg.localPosition.y * 1.5f;
    	}

    	// bottom is the upper edge of bottomLine (its centre plus half its height).
    	float bottom = bottomLine.localPosition.y + bottomLine.localScale.y / 2f;

    	clipHeight =  scalableUIRoot.manualHeight + top - bottom;
    	// A centre of top - clipHeight/2 puts the clip window's upper edge exactly at top.
    	clippingPanel.clipRange = new Vector4(clippingPanel.clipRange.x, top - clipHeight / 2f, clippingPanel.clipRange.z, clipHeight);
    	HNDebug.Log("[ShitlistViewControler InitScrollRange] clipRange: " + clippingPanel.clipRange);
    }

    /// <summary>
    /// The callback runs only after LoadDataCo has finished, including all of its per-frame yields;
    /// ShitlistScene uses this to re-enable input.
    /// </summary>
    public IEnumerator LoadDataCoWithCallback(Hashtable data, Action callback) {
        yield return StartCoroutine(LoadDataCo(data));
        if (callback != null) callback();
    }

    public override IEnumerator LoadDataCo(Hashtable data) {
        // Must run first, because it updates isReverse, which picks the item prefab on the next
        // lines.
        ResetListView((bool)data["isReverse"]);

        List<TPlayerInfo> oppInfos = data["shitlistInfos"] as List<TPlayerInfo>;
        
        if (oppInfos == null) oppInfos = new List<TPlayerInfo>();

        GameObject itemPrefab = isReverse ? reverseShitlistItemPrefab : myShitlistItemPrefab;
        
        // The instruction appears only when there are no items and the server reports none left to
        // load.
        ShowInstruction(oppInfos.Count <= 0 && !(Convert.ToInt32(data["shitlistLeft"]) > 0));

        for (int i = 0; i < oppInfos.Count; ++i) {
            MakeAnItem(itemPrefab, oppInfos[i], i, data["shitlistSet"] as HashSet<long>);
            if (i % ITEMS_PER_FRAME == ITEMS_PER_FRAME - 1) yield return 0;
        }

        // Evaluates to 252 + 70*n; with 10 items that is 952, so dragging is enabled only when
        // clipHeight is 952 or less.
        float totalHeight = -(FIRST_ITEM_Y - ITEM_DISTANCE_Y * oppInfos.Count);
        EnableDraggablePanel(totalHeight >= clipHeight);

        ShowViewMoreGroupIfNeeded((int)data["shitlistLeft"], oppInfos.Count);

        HNLocalizationUtils.SetUILabelText(myIDLabel, data["myHnId"] == null ? string.Empty : data["myHnId"].ToString());

        HNDebug.Log("[ShitlistViewController] LoadDataCo completed");
    }

    public void EnableDraggablePanel(bool enabled) {
        if(draggablePanel) draggablePanel.enabled = enabled;
    }

    void ResetListView(bool newIsReverse) {
        NGUITools.SetActive(viewMoreGroup.gameObject, false);
        
        // Every row built by MakeAnItem is destroyed, so each load rebuilds the whole list from
        // the entries passed in.
        foreach (Transform t in itemTransforms.Values) {
            Destroy(t.gameObject);
        }
        itemTransforms.Clear();

        // Switching tabs recomputes the clip rectangle. The first load of the default tab relies
        // on the call made from Update instead.
        if (newIsReverse != isReverse) {
            InitScrollRange();
            isReverse = newIsReverse;
        }
    }

    void MakeAnItem(GameObject itemPrefab, TPlayerInfo oppInfo, int index, HashSet<long> shitlistSet) {
        
        Transform t = NGUITools.AddChild(clippingPanel.gameObject, itemPrefab).transform;
        // z = -1 places the row in front of the panel's other children.
        t.localPosition = new Vector3(ITEM_X, FIRST_ITEM_Y - ITEM_DISTANCE_Y * index, -1f);

        // Remove panel component in case nesting
        Destroy(t.gameObject.GetComponent<UIPanel>());
        
        // Register event delegate for all colliders
        BoxCollider[] cans = t.gameObject.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider can in cans) {
            AddUIEventListenerForCollider(can);
        }

        // A repeated id overwrites the earlier entry, so only the later row is reachable through
        // the map.
        itemTransforms[oppInfo.Id] = t;

        t.gameObject.GetComponent<ShitlistItemBaseViewController>().LoadData(new Hashtable{
                                                                    {"oppInfo", oppInfo},
                                                                    {"shitlistSet", shitlistSet},
                                                                    {"state", oppInfo.State},
                                                                    {"listController", this},
                                                                    {"EvenOrOdd", (index % 2 == 0) ? "Even" : "Odd"}
                                                                });
    }

    /// <summary>
    /// The reverse tab picks a singular or plural string by count. With 20 items, the group sits at
    /// -252 - 70*21 + 60 = -1662, just under the last row at -1582.
    /// </summary>
    void ShowViewMoreGroupIfNeeded(int shitlistLeft, int listLength) {
        if (shitlistLeft > 0) {
            NGUITools.SetActive(viewMoreGroup.gameObject, true);

            HNLocalizationUtils.SetUILabelText(viewMoreNumText, string.Format(isReverse ? (shitlistLeft == 1 ? HNStrings.Get(HNString.HNSTRING_REVERSE_SHITLIST_VIEW_MORE_1) : HNStrings.Get(HNString.HNSTRING_REVERSE_SHITLIST_VIEW_MORE_MORE)) : HNStrings.Get(HNString.HNSTRING_VIEW_MORE_PEOPLE_X), shitlistLeft));
            viewMoreGroup.localPosition = new Vector3(0f, FIRST_ITEM_Y - ITEM_DISTANCE_Y * (listLength + 1) + VIEW_MORE_GROUP_OFFSET_Y, 0f);
        }
    }
    
    /// <summary>
    /// An unknown id is ignored, and nothing changes unless the reverse tab is shown and the row
    /// carries a ReverseShitlistItemViewController.
    /// </summary>
    public void ToggleShitlistChecked(long oppId, bool flag) {
        if (!itemTransforms.ContainsKey(oppId)) return;
		ReverseShitlistItemViewController controller = itemTransforms[oppId].gameObject.GetComponent<ReverseShitlistItemViewController>();
		if (!isReverse || controller == null) return;
		controller.ToggleShitlistChecked(flag);
	}
}
