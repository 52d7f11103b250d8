/*
 * Runs a store screen that switches between an index page of shop buttons and a right-hand panel
 * listing categories, colors and items for one store page. LoadData reads a hashtable for the
 * page. When the path changes, it starts SetupLayout, which can clear the three child controllers,
 * resizes the category area and starts loading categories. SelectCategory then loads colors, fits
 * the scroll panel's clipping around the color rows, loads items and highlights the worn item.
 * Every resize starts from the layout values captured in Awake. UpdateCategoryHeight rewrites the
 * two category clip fields that PositionScrollPanel_OnCategoryChange later reads, so the category
 * resize has to run before color positioning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ArabicSupport;

public class StoreViewController : HNViewController
{
	public const float SCREEN_HEIGHT = 480;
	public const float SCROLL_PANEL_BASE_Y = 200;
	public const float CLIPPING_CENTER_X = 50F;
	public const float CLIPPING_SIZE_X = 640f;
	/// <summary>
	/// Extra height that GetGridHeight adds to any grid with a height above 0.01, so a grid with no
	/// children gets no offset.
	/// </summary>
	public const float GRID_OFFSET_Y = 8;
	public const float COLOR_GRID_POS_Y = -53;
	public const float TOP_SPACE_Y = 20f;
	
	/// <summary>
	/// Page path from the last LoadData. A differing value marks a new page. OnlyOne searches it
	/// for "general-store" and UpdateSelectedItem searches it for "gun-shop". ClearLayouts empties
	/// it so the next LoadData always rebuilds.
	/// </summary>
	private string path;
	private int myLevel;
	private bool needColors;
	private StoreGenderFreePageInfo genderFreePageInfo;
	public StorePopupController popupController;
	public StoreCategoriesViewController categoriesController;
	public StoreColorsViewController colorsController;
	public StoreItemsViewController itemsController;
	
	public GameObject panelMain;
	public GameObject panelRight;
	public GameObject panelPopup;
	
	public CustomUIButton gunShopIndexButton;
	public CustomUIButton generalStoreIndexButton;
	public CustomUIButton westernWearIndexButton;
	public CustomUIButton barberShopIndexButton;
	public CustomUIButton indianTradingIndexButton;
	public CustomUIButton wampumIndexButton;
	public CustomUIButton expressionIndexButton;

	public UILabel gunShopIndexBadgesLabel;
	public UILabel generalStoreIndexBadgesLabel;
	public UILabel westernWearIndexBadgesLabel;
	public UILabel barberShopIndexBadgesLabel;
	public UILabel indianTradingIndexBadgesLabel;
	
	/// <summary>
	/// Category icons per row. UpdateCategoryHeight rounds the category count up to whole rows
	/// using this value.
	/// </summary>
	private int CATEGORY_NUM_PER_LINE = 4;
	public UISprite categoryBG;
	public UISprite itemlistBG;
	
	public GameObject categoryGo;
	public GameObject topBarPosGo;
	public GameObject topBarHeightGo;
	
	/// <summary>
	/// Baseline sizes captured in Awake. Layout changes compute from these rather than from the
	/// current transforms, so repeated resizes do not build on each other.
	/// </summary>
	private float fCategoryLineHeight;
	private float fCategoryBGPosY;
	private float fItemsListHeight;
	
	/// <summary>
	/// Clip range from Awake in NGUI form: x and y are the center, z and w the width and height.
	/// </summary>
	private Vector4 clippingRange;
	private float fClippingPanelY;
	private float fCategoryGoPosY;
	
	/// <summary>
	/// Clip center Y and scroll panel Y after the last category resize.
	/// PositionScrollPanel_OnCategoryChange offsets from these. Awake sets them, and
	/// UpdateCategoryHeight rewrites them on every path except the too-many-categories return.
	/// </summary>
	private float fClipRangeCenterY_Category;
	private float fClipPosY_Category;
	
	private bool lockGunShop;
	public GameObject gunShopIndexLock;
	private bool lockIndianTrading;
	public GameObject indianTradingIndexLock;
	private bool lockExpression;
	public GameObject expressionIndexLock;
	/// <summary>
	/// Collider center given to each lock overlay that ConfigIndexPage keeps active.
	/// </summary>
	private static Vector3 INDEX_LOCK_COLLIDER_CENTER = new Vector3(2.66f, 0f, 0f);
	
	/// <summary>
	/// Panels are hidden by moving them away rather than deactivating them: the index panel moves
	/// 1000 units up, the right panel 1000 units to the right.
	/// </summary>
	public static Vector3 PANEL_DISPLAY_POS_INDEX = new Vector3(0f, 0f, 0f);
	public static Vector3 PANEL_HIDE_POS_INDEX = new Vector3(0f, 1000f, 0f);
	public static Vector3 PANEL_DISPLAY_POS_RIGHT = new Vector3(0f, 0f, 0f);
	public static Vector3 PANEL_HIDE_POS_RIGHT = new Vector3(1000f, 0f, 0f);
	
	[HideInInspector]
	public bool couldClickIndexButton;

	public GameObject backBtn;
	private bool backBtnMaskedInTut;
	public bool BackBtnMaskedInTut {
		get {
			return backBtnMaskedInTut;
		}
	}
	
	public GameObject colorsRoot;
	public UIGrid colorsGrid;
	public UIGrid categoryGrid;
	public GameObject scrollOutline;
	public GameObject scrollPanel;
	
	public GameObject clickProtector;
	
	public UIRoot uiRoot;
	
	public string SelectedCategory {
		get {
			if (categoriesController == null)
				return null;
			return categoriesController.SelectedIconKey;
		}
	}
	
	/// <summary>
	/// False until a path is loaded, then true for any path without "general-store". The value is
	/// passed to the item list and to the popup.
	/// </summary>
	public bool OnlyOne {
		get {
			if (path == null)
				return false;
			return !path.Contains("general-store");
		}
	}
	
	public string SelectedColor {
		get {
			if (colorsController == null)
				return null;
			return colorsController.SelectedIconKey;
		}
	}
	
	public string SelectedItem {
		get {
			if (itemsController == null)
				return null;
			return itemsController.SelectedIconKey;
		}
	}
	
	public bool NeedColors {
		get {
			return needColors;
		}
	}
	public StoreGenderFreePageInfo PageInfo {
		get {
			return genderFreePageInfo;
		}
	}
	
	public bool IsLoading {

		// Reads all four child controllers without null checks, unlike the Selected* properties.
		// The store counts as busy while the popup is shown, even when nothing is loading.
		get { return 
			colorsController.IsLoadingData 
			|| itemsController.IsLoadingData 
			|| categoriesController.IsLoadingData  
			|| popupController.IsLoadingData 
			|| popupController.IsShowing;}
		
	}

	private bool isInIndex = false;
	public bool IsInIndexPage {
		get{ return isInIndex;}
	}

	/// <summary>
	/// Must run before any layout call, because the later methods treat these captured values as
	/// the untouched layout.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		fCategoryLineHeight = categoryBG.transform.localScale.y;
		fCategoryBGPosY = categoryBG.transform.localPosition.y;
		fItemsListHeight = itemlistBG.transform.localScale.y;
		
		UIPanel clippingPanel = scrollPanel.GetComponent<UIPanel>();
		clippingRange = clippingPanel.clipRange;
		
		fClippingPanelY = scrollPanel.transform.localPosition.y;		
		fCategoryGoPosY = categoryGo.transform.localPosition.y;
		
		fClipRangeCenterY_Category = clippingPanel.clipRange.y;
		fClipPosY_Category = scrollPanel.transform.localPosition.y;
	}
	
	/// <summary>
	/// Locked buttons are skipped so they keep the appearance LockButton gave them.
	/// </summary>
	public void ResetIndexButtonColor()
	{
		if (!lockGunShop)	gunShopIndexButton.Reset();
		generalStoreIndexButton.Reset();
		westernWearIndexButton.Reset();
		barberShopIndexButton.Reset();
		if (!lockIndianTrading)	indianTradingIndexButton.Reset();
		wampumIndexButton.Reset();
		if (!lockExpression)	expressionIndexButton.Reset();
	}
	
	/// <summary>
	/// Sets isInIndex and re-arms couldClickIndexButton, so the next index or lock click is
	/// accepted again.
	/// </summary>
	public void ReturnToIndexPage()
	{

		isInIndex = true;
		ShowIndexOrRight(true);
		couldClickIndexButton = true;
	}

	/// <summary>
	/// Rows times cell height. Subtracting 0.5 before Ceil gives whole rows: 4 children with 4 per
	/// line give Ceil(0.875) = 1 row, 5 children give Ceil(1.125) = 2 rows, and 0 children give 0
	/// with no offset. A maxPerLine of 0 is treated as one row of a single cell height, without the
	/// offset.
	/// </summary>
	private static float GetGridHeight(UIGrid grid) {
		int childCount = grid.transform.childCount;
		if (grid.maxPerLine == 0)
			return childCount == 0 ? 0 : grid.cellHeight;
		float gridHeight = Mathf.Ceil((childCount - 0.5f) / grid.maxPerLine) * grid.cellHeight;
		if (gridHeight > 0.01f)
			gridHeight += GRID_OFFSET_Y;
		return gridHeight;
	}
	
	private void PositionColorSelector()
	{

	}
	
	/// <summary>
	/// With color rows, gg = rows × cell height; for example, 2 rows of 40 give 80. The panel drops
	/// by gg, the clip center rises by gg/2 and the clip height shrinks by gg, so the clipped
	/// area's bottom edge stays fixed and only its top moves down to leave room for the colors. The
	/// height also loses the shift that UpdateCategoryHeight applied, which is zero when categories
	/// fit in the space above. Without colors, the center and height go back to the
	/// category-adjusted values while the current x and z are kept.
	/// </summary>
	private void PositionScrollPanel_OnCategoryChange() 
	{
		UIPanel clippingPanel = scrollPanel.GetComponent<UIPanel>();
		if (colorsController.colorLineNum > 0) {
			Vector4 clipRange = clippingRange;
            float gg = colorsController.colorLineNum * colorsGrid.cellHeight;
            TransformUtils.SetLocalPositionY(scrollPanel.transform, fClipPosY_Category - gg);
            clipRange.y = fClipRangeCenterY_Category + gg / 2f;
            clipRange.w -= (fClippingPanelY - fClipPosY_Category) + gg;
            clippingPanel.clipRange = clipRange;
		} else {
			Vector4 clipRange2 = clippingPanel.clipRange;
			clipRange2.y = fClipRangeCenterY_Category;
			clipRange2.w = clippingRange.w - (fClippingPanelY - fClipPosY_Category);
			clippingPanel.clipRange = clipRange2;
            TransformUtils.SetLocalPositionY(scrollPanel.transform, fClipPosY_Category);
		}
	}
	
	/// <summary>
	/// Each locked shop gets the locked look, and clicks on its lock overlay go to
	/// OnClickWithObject, where the "Lock" gate applies. Each unlocked shop has its overlay
	/// destroyed and the field nulled. Badge counts come from GetStorePageNotSeen, and the label's
	/// parent object is toggled, showing it only for counts above zero. General store, western wear
	/// and barber shop are never locked, so their badges are always refreshed. The expression shop
	/// has no badge.
	/// </summary>
	public void ConfigIndexPage(bool lockGunShop, bool lockIndianTrading, bool lockExpression)
	{
		this.lockGunShop = lockGunShop;
		this.lockIndianTrading = lockIndianTrading;
		this.lockExpression = lockExpression;

		if (lockGunShop)
		{
			LockButton(gunShopIndexButton);
			gunShopIndexLock.GetComponent<BoxCollider>().center = INDEX_LOCK_COLLIDER_CENTER;
			UIEventListener.Get(gunShopIndexLock.gameObject).onClick = OnClickWithObject;
		}
		else
		{
			int storePageNotSeen = UserContext.storeInfo.GetStorePageNotSeen("gun-shop");
			if (storePageNotSeen > 0)
			{
				this.gunShopIndexBadgesLabel.text = string.Empty + storePageNotSeen;
				this.gunShopIndexBadgesLabel.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				this.gunShopIndexBadgesLabel.transform.parent.gameObject.SetActive(false);
			}

			if (gunShopIndexLock != null)	Destroy(gunShopIndexLock);
			gunShopIndexLock = null;
		}

		if (lockIndianTrading)
		{
			LockButton(indianTradingIndexButton);
			indianTradingIndexLock.GetComponent<BoxCollider>().center = INDEX_LOCK_COLLIDER_CENTER;
			UIEventListener.Get(indianTradingIndexLock.gameObject).onClick = OnClickWithObject;
		}
		else
		{

			int storePageNotSeen = UserContext.storeInfo.GetStorePageNotSeen("indian-trading-post");
			if (storePageNotSeen > 0)
			{
				this.indianTradingIndexBadgesLabel.text = string.Empty + storePageNotSeen;
				this.indianTradingIndexBadgesLabel.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				this.indianTradingIndexBadgesLabel.transform.parent.gameObject.SetActive(false);
			}


			UnlockButton(indianTradingIndexButton);
			if (indianTradingIndexLock != null)	Destroy(indianTradingIndexLock);
			indianTradingIndexLock = null;
		}
		
		if (lockExpression)
		{
			LockButton(expressionIndexButton);
			expressionIndexLock.GetComponent<BoxCollider>().center = INDEX_LOCK_COLLIDER_CENTER;
			UIEventListener.Get(expressionIndexLock.gameObject).onClick = OnClickWithObject;
		}
		else
		{
			if (expressionIndexLock != null)	Destroy(expressionIndexLock);
			expressionIndexLock = null;
		}



		int gsnsp = UserContext.storeInfo.GetStorePageNotSeen("general-store");
		if (gsnsp > 0)
		{
			this.generalStoreIndexBadgesLabel.text = string.Empty + gsnsp;
			this.generalStoreIndexBadgesLabel.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.generalStoreIndexBadgesLabel.transform.parent.gameObject.SetActive(false);
		}


		int wwnsp = UserContext.storeInfo.GetStorePageNotSeen("western-wear");
		if (wwnsp > 0)
		{
			this.westernWearIndexBadgesLabel.text = string.Empty + wwnsp;
			this.westernWearIndexBadgesLabel.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.westernWearIndexBadgesLabel.transform.parent.gameObject.SetActive(false);
		}


		int barnsp = UserContext.storeInfo.GetStorePageNotSeen("barber-shop");
		if (barnsp > 0)
		{
			this.barberShopIndexBadgesLabel.text = string.Empty + barnsp;
			this.barberShopIndexBadgesLabel.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.barberShopIndexBadgesLabel.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Requires "path", a boxed int in "myLevel" (another type makes the cast throw) and
	/// "pageInfo". If pageInfo is missing or of another type, the as-cast yields null and the next
	/// line throws. "needClear" is read only when the path changed, and "autoPopupItemSlug" is
	/// optional.
	/// </summary>
	public override void LoadData (Hashtable data)
	{
		isInIndex = false;
		bool newPath = path != data["path"].ToString();
		path = data["path"].ToString();
		myLevel = (int)data["myLevel"];
		genderFreePageInfo = data["pageInfo"] as StoreGenderFreePageInfo;
		needColors = genderFreePageInfo.needColors;
		string autoPopupItemSlug = data.ContainsKey("autoPopupItemSlug") ? data["autoPopupItemSlug"].ToString() : null;
		
		if (newPath)
		{
			StartCoroutine(SetupLayout(genderFreePageInfo.needCategories, autoPopupItemSlug, (bool)data["needClear"]));
		}
		
		ShowIndexOrRight(false);
		
		// Dragging the item list is turned off while the tutorial's fixed step is at most 22.
		if (TutorialUtils.currentFixedStep <= 22)
			scrollPanel.GetComponent<UIDraggablePanel>().enabled = false;
	}
	
	/// <summary>
	/// Runs as a coroutine so that, when clearing, the rebuild waits a frame after the three Clear
	/// calls.
	/// </summary>
	private IEnumerator SetupLayout(bool needCategories, string autoPopupItemSlug,bool needClear)
	{
		if (needClear){
			categoriesController.Clear();
			colorsController.Clear();
			itemsController.Clear();
			yield return 0; // wait 1 frame...
		}
			
		Hashtable data = new Hashtable();
		data.Add("genderName", this.genderFreePageInfo.genderName);
		data.Add("needCategories", needCategories);
		data.Add("onClick", new UIEventListener.VoidDelegate(OnClickEvent));
		data.Add("categoryInfos", genderFreePageInfo.categories);
		data.Add("autoPopupItemSlug", autoPopupItemSlug);
		// The category area is resized before category loading starts, which also refreshes the
		// fClip*_Category fields a later category selection depends on. The loader coroutine is
		// started on categoriesController, so its lifetime follows that object.
		UpdateCategoryHeight(needCategories ? this.genderFreePageInfo.categories.Count : 0);
		this.categoriesController.StartCoroutine(this.categoriesController.LoadDataCo(data));
	}
	
	/// <summary>
	/// Emptying the path makes the next LoadData count as a new page and rebuild the layout.
	/// </summary>
	public void ClearLayouts()
	{
		path = string.Empty;
		categoriesController.Clear();
		colorsController.Clear();
		itemsController.Clear();
	}
	
	/// <summary>
	/// Example with 4 per line: 9 categories give lineNum = (9 + 3) / 4 = 3, so incrementY = 2 ×
	/// line height. Up to 4 categories restore the Awake layout. If the space between the category
	/// background and the top bar's lower edge fits incrementY, the category area grows upward and
	/// the item list and clip stay at their baseline. Otherwise it grows down into the item list.
	/// If even the whole list height is smaller than incrementY, it warns and returns with the
	/// previous layout kept.
	/// </summary>
	public void UpdateCategoryHeight(int categoryNum)
	{
		if (categoryNum <= CATEGORY_NUM_PER_LINE)
		{
            TransformUtils.SetLocalScaleY(categoryBG.transform, fCategoryLineHeight);
            TransformUtils.SetLocalPositionY(categoryBG.transform, fCategoryBGPosY);
            TransformUtils.SetLocalScaleY(itemlistBG.transform, fItemsListHeight);
            TransformUtils.SetLocalPositionY(categoryGo.transform, fCategoryGoPosY);
            TransformUtils.SetLocalPositionY(scrollPanel.transform, fClippingPanelY);
			UIPanel clippingPanel = scrollPanel.GetComponent<UIPanel>();
			clippingPanel.clipRange = clippingRange;
			
			fClipRangeCenterY_Category = clippingPanel.clipRange.y;
			fClipPosY_Category = scrollPanel.transform.localPosition.y;
		}
		else
		{
			int lineNum = (categoryNum + CATEGORY_NUM_PER_LINE - 1) / CATEGORY_NUM_PER_LINE;
			float incrementY = fCategoryLineHeight * (lineNum - 1);
			
			float availableSpace = topBarPosGo.transform.localPosition.y - topBarHeightGo.transform.localScale.y - categoryBG.transform.localPosition.y;
			if (availableSpace >= incrementY)
			{
                TransformUtils.SetLocalScaleY(itemlistBG.transform, fItemsListHeight);
				UIPanel clippingPanel = scrollPanel.GetComponent<UIPanel>();
				clippingPanel.clipRange = clippingRange;
                TransformUtils.SetLocalPositionY(scrollPanel.transform, fClippingPanelY);
				
				fClipRangeCenterY_Category = clippingPanel.clipRange.y;
				fClipPosY_Category = scrollPanel.transform.localPosition.y;
				TransformUtils.SetLocalPositionY(categoryBG.transform, fCategoryBGPosY + incrementY);
                TransformUtils.SetLocalPositionY(categoryGo.transform, fCategoryGoPosY + incrementY);
                TransformUtils.SetLocalScaleY(categoryBG.transform, fCategoryLineHeight + incrementY);
			}
			else
			{
				if (fItemsListHeight < incrementY)
				{
					HNDebug.LogWarning("StoreViewController.UpdateCategoryHeight() Too many categories: " + categoryNum);
					return;
				}
                // The item list shrinks and the scroll panel moves down by incrementY. Raising the
                // clip center by half of incrementY while cutting the height by incrementY keeps
                // the clipped area's bottom edge in place.
                TransformUtils.SetLocalScaleY(categoryBG.transform, fCategoryLineHeight + incrementY);
                TransformUtils.SetLocalPositionY(categoryGo.transform, fCategoryGoPosY);
                TransformUtils.SetLocalPositionY(categoryBG.transform, fCategoryBGPosY);
                TransformUtils.SetLocalScaleY(itemlistBG.transform, fItemsListHeight - incrementY);
                TransformUtils.SetLocalPositionY(scrollPanel.transform, fClippingPanelY - incrementY);
				UIPanel clippingPanel = scrollPanel.GetComponent<UIPanel>();
				Vector4 clipRange = clippingRange;
				clipRange.y += incrementY / 2f;
				clipRange.w -= incrementY;
				clippingPanel.clipRange = clipRange;
				
				fClipRangeCenterY_Category = clippingPanel.clipRange.y;
				fClipPosY_Category = scrollPanel.transform.localPosition.y;
			}
		}
	}
	
	/// <summary>
	/// Order matters: colorLineNum is read only after the colors finish loading, items load after
	/// the scroll panel is positioned, and UpdateSelectedItem runs last so the item icons exist.
	/// The data needs categoryName, colorInfos, selectedColorSlug, itemInfos, itemCriticalInfos,
	/// pageName and autoPopUpSlug.
	/// </summary>
	public IEnumerator SelectCategory(Hashtable data) {
		ShowIndexOrRight(false);
		categoriesController.SelectIcon(data["categoryName"].ToString());
		PositionColorSelector();
		yield return StartCoroutine(colorsController.LoadDataCo(new Hashtable {
			{ "onClick", new UIEventListener.VoidDelegate(OnClickEvent) },
			{ "colorInfos", data["colorInfos"] },
			{ "selectedColorSlug", data["selectedColorSlug"] },
		}));
		PositionScrollPanel_OnCategoryChange();
		yield return StartCoroutine(itemsController.LoadDataCo(new Hashtable {
			{ "onlyOne", OnlyOne },
			{ "onClick", new UIEventListener.VoidDelegate(OnClickItem) },
			{ "itemInfos", data["itemInfos"] },
			{ "itemCriticalInfos", data["itemCriticalInfos"] },
			{ "pageName", data["pageName"] },
			{ "myLevel", myLevel },
			{ "autoPopUpSlug", data["autoPopUpSlug"] },
		}));
		UpdateSelectedItem();
	}
	
	/// <summary>
	/// Always selects the color icon, but changes the outfit only for a category present in
	/// StoreCommon.selectedDressing. The worn slug is split on '_'. With four parts, only "head" is
	/// recolored by replacing the last segment, so "a_b_c_red" with "blue" becomes "a_b_c_blue".
	/// Other categories log a warning and re-broadcast the slug unchanged. With five parts, hair or
	/// beard whose last segment differs from the chosen color is broadcast with that segment
	/// dropped, so "a_b_c_d_red" sends "a_b_c_d".
	/// </summary>
	public void SelectColor(string colorSlug)
	{
		string selectedCategory = SelectedCategory;
		colorsController.SelectIcon(colorSlug);
		if (StoreCommon.selectedDressing.ContainsKey(selectedCategory)) {
			string slug = StoreCommon.selectedDressing[selectedCategory].ToString();
			int slugParamNum = slug.Split(new char[]{'_'}).Length;

			if (slugParamNum == 4) // includes color
			{
				if ("head" != selectedCategory)
				{
					HNDebug.LogWarning(string.Format("[StoreViewController] invalid cloth slug : {0}", slug));
					Messenger.Broadcast<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, "TakeIt", slug);
					return;
				}
				
				string newSlug = slug.Substring(0, slug.LastIndexOf("_") + 1) + colorSlug;
				if (slug == newSlug) return;
				Messenger.Broadcast<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, "TakeIt", newSlug);
			}
			else if (slugParamNum == 5) // includes severalColors
			{
				if ("hair" == selectedCategory || "beard" == selectedCategory)
				{
					string newSlug = slug.Substring(0, slug.LastIndexOf("_") + 1) + colorSlug;
					
					if (slug != newSlug) {
						newSlug= slug.Substring(0, slug.LastIndexOf("_"));
						Messenger.Broadcast<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, "TakeIt", newSlug);
					}
				}
				else {
					HNDebug.LogWarning(string.Format("[StoreViewController] invalid cloth slug : {0}", slug));
				}
			}
		}
	}
	
	/// <summary>
	/// Gun shop pages always look up "weapon". Hair and beard slugs drop their last underscore
	/// segment before matching an item icon. With no category or no worn entry, an empty slug is
	/// passed on.
	/// </summary>
	public void UpdateSelectedItem() {
		string selectedCategory = SelectedCategory;
		if (path.Contains("gun-shop")) selectedCategory = "weapon";
		string slug;
		if (selectedCategory == null || !StoreCommon.selectedDressing.ContainsKey(selectedCategory)) {
			slug = string.Empty;
		}
		else {
			slug = StoreCommon.selectedDressing[selectedCategory].ToString();
			if (selectedCategory == "beard" || selectedCategory == "hair")
				slug = slug.Substring(0, slug.LastIndexOf('_'));
		}
		itemsController.SelectIcon(slug);
	}
	
	public void UpdateItemQty(string itemSlug)
	{
		itemsController.UpdateQty(itemSlug);
	}
	
	/// <summary>
	/// Ignored when the data carries no StoreItemInfo or a popup is already showing. It writes
	/// "onlyOne" into the caller's hashtable before showing the popup, then broadcasts TryOn with
	/// the item slug.
	/// </summary>
	public void ShowItemDetail(Hashtable data)
	{
		StoreItemInfo itemInfo = data["itemInfo"] as StoreItemInfo;
		if (itemInfo == null || popupController.IsShowing)
			return;
		
		data["onlyOne"] = OnlyOne;
		popupController.Show(data);
		Messenger.Broadcast<string, string>(MessengerEventType.CHANGE_DRESS_EVENT, "TryOn", itemInfo.slug);
	}
	
	public void EnableBackBtn(bool enabled)
	{
		backBtn.collider.enabled = enabled;
	}
	
	/// <summary>
	/// The clicked object's parent holds the icon controller, and its name is broadcast as the UI
	/// event. The new badge is hidden first.
	/// </summary>
	private void OnClickItem(GameObject go)
	{
		if(!isEnable)return;
		
		string name = go.transform.parent.name;
		
		//-- if new
		StoreItemIconController iconController = go.transform.parent.GetComponent<StoreItemIconController>();
		if (iconController != null)
		{
			iconController.HideNewBadgeLabel();
		}
		
		Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, name);
	}

	public bool ItemIsLocked(string slug)
	{
		return itemsController.ItemIsLocked(slug);
	}
	
	/// <summary>
	/// The flag is cleared before the base handler runs, so a second "Index…" click is dropped
	/// until the flag is set again. Other objects pass straight through.
	/// </summary>
	public override void OnClickEvent(GameObject go)
	{
		if(!isEnable)return;
		if (go.name.StartsWith("Index"))
		{
			if (couldClickIndexButton){
				couldClickIndexButton = false;
				base.OnClickEvent(go);
			}
		}
		else
		{
			base.OnClickEvent(go);
		}
	}
	
	/// <summary>
	/// Same one-shot gate as OnClickEvent, applied to lock overlays named "Lock".
	/// </summary>
	public override void OnClickWithObject(GameObject go)
	{
		if(!isEnable)return;
		if (go.name == "Lock")
		{
			if (couldClickIndexButton){
				couldClickIndexButton = false;
				base.OnClickWithObject(go);
			}
		}
		else
		{
			base.OnClickWithObject(go);
		}
	}
	
	/// <summary>
	/// Only moves the panels. isInIndex is set by LoadData and ReturnToIndexPage, not here, so
	/// SelectCategory shows the right panel without changing it.
	/// </summary>
	public void ShowIndexOrRight(bool isShowIndex)
	{
		if(isShowIndex)
		{
			panelMain.transform.localPosition = PANEL_DISPLAY_POS_INDEX;
			panelRight.transform.localPosition = PANEL_HIDE_POS_RIGHT;
		}
		else
		{
			panelMain.transform.localPosition = PANEL_HIDE_POS_INDEX;
			panelRight.transform.localPosition = PANEL_DISPLAY_POS_RIGHT;
		}
	}
}
