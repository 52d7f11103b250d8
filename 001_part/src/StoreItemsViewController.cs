/*
 * Builds the store's icon grid from nested item lists. LoadDataCo clears old children, creates one
 * group object per inner list and runs PopulateItemsUnderGroup for each in turn. That coroutine
 * orders the items, instantiates an icon per item, feeds it through
 * StoreItemIconController.LoadData and indexes it by slug in singleIconTransformDict. UpdateQty
 * and ItemIsLocked find icons through that index, and ResetColor rewrites icon names and reloads
 * images for the parent store's selected color. isLoadingData stays true from the start of loading
 * until the final table reposition.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class StoreItemsViewController : StoreBaseIconGroupViewController {
	
	// prefabs
	public GameObject itemGroupPrefab;
	
	public UITable    rootTable;
	
	#region ItemInfo
	private string pageName;
	private UIEventListener.VoidDelegate onClick;
	private bool onlyOne;
	
	private Dictionary<string, TItem> itemCriticalInfos;
	private int myLevel;
	#endregion

    #region Tutorial
    private List<GameObject> tutorialItems = new List<GameObject>(); 
    #endregion
	
	protected override void Init ()
	{
		bgTransformPath = "Button/Background";
		selectedImageName = "wear-selected-bg";
		selectedImageScale = new Vector3(108, 108, 1);
		unselectedImageName = "room-items-background";
		unselectedImageScale = new Vector3(94, 94, 1);
	}
	
	public override IEnumerator LoadDataCo(Hashtable data) {
		isLoadingData = true;
		Clear();
		
		onClick = data["onClick"] as UIEventListener.VoidDelegate;
		onlyOne = (bool)(data["onlyOne"]);
		pageName = data["pageName"].ToString();
		myLevel = (int) (data["myLevel"]);
		
		List<List<StoreItemInfo>> allItems = data["itemInfos"] as List<List<StoreItemInfo>>;
		// Every slug in itemInfos must be a key here, because the Dictionary indexer throws on a
		// missing key; a key mapped to null is allowed.
		itemCriticalInfos = data["itemCriticalInfos"] as Dictionary<string, TItem>;
		
		int groupCount = 0;
        foreach (List<StoreItemInfo> groupInfo in allItems) {
            GameObject group = NGUITools.AddChild(gameObject, itemGroupPrefab);
			group.name = string.Format("{0:000}-ItemGroup", groupCount);
			
			string autoPopUpSlug = string.Empty;
			if (data["autoPopUpSlug"] != null) {
				autoPopUpSlug = data["autoPopUpSlug"].ToString();
			}
			
            // Groups are filled one at a time, each named by its index, so the third group is
            // 002-ItemGroup.
            yield return StartCoroutine(PopulateItemsUnderGroup(groupInfo, group, autoPopUpSlug));
			++groupCount;
        } // foreach - each group info
		
		yield return 0;
		rootTable.Reposition();
		isLoadingData = false;
	}
		
	public override void Clear ()
	{
		base.Clear();
		
        foreach(Transform t in transform) {
            Destroy(t.gameObject);
        }
        tutorialItems.Clear();
	}
	
	/// <summary>
	/// Populates the items under a group.
	/// </summary>
	/// <returns>
	/// The items under group.
	/// </returns>
	/// <param name='groupItems'>
	/// Group items. Which should not contain null items.
	/// </param>
	/// <param name='group'>
	/// Group. The item group, a empty item.
	/// </param>
	IEnumerator PopulateItemsUnderGroup(List<StoreItemInfo> groupItems, GameObject group, string autoPopUpSlug) {
		// Items without a TItem come first and the rest follow by absolute required level, so
		// levels -5, 3 and 0 end up as 0, 3, -5. List.Sort is not stable, so items with equal
		// levels may swap.
		groupItems.Sort(delegate (StoreItemInfo a, StoreItemInfo b) {
			TItem aItem = itemCriticalInfos[a.slug];
			TItem bItem = itemCriticalInfos[b.slug];
			if (aItem == null) {
				return bItem == null ? 0 : -1;
			} else if (bItem == null) {
				return 1;
			}
			return Mathf.Abs(aItem.Required_level) - Mathf.Abs(bItem.Required_level);
		});
		
		// Move the default dressing items to the begining of groupItems
		// so that the default clothes are the first item
		Hashtable femaleDefaultDressing = GameUtils.GetDefaultDressing(true);
		Hashtable maleDefaultDressing = GameUtils.GetDefaultDressing(false);
		List<StoreItemInfo> defaultItems = new List<StoreItemInfo>();
		foreach (StoreItemInfo sii in groupItems) {
			if (femaleDefaultDressing.ContainsValue(sii.slug) || maleDefaultDressing.ContainsValue(sii.slug)) {
				defaultItems.Add(sii);
			}
		}
		// Each default item is inserted at index 0 in turn, so the defaults end up first in
		// reverse of their sorted order: defaults A then B become B, A, then the rest.
		foreach (StoreItemInfo sii in defaultItems) {
			groupItems.Remove(sii);
			groupItems.Insert(0, sii);
		}
		
        for(int i = 0; i < groupItems.Count; ++i) {			
			GameObject item = NGUITools.AddChild(group, singleIconPrefab);

            // Destroy the added panel
            UIPanel autoGenPanel = item.GetComponent<UIPanel>();
            if (autoGenPanel != null)
                Destroy(autoGenPanel);

			StoreItemInfo itemInfo = groupItems[i];
			string slug = itemInfo.slug;
			string fullSlug = slug;
			
			// Names like 003-Item-hat_1 are parsed later, since StoreItemImageLoader and
			// ResetColor take the text after Item- as the slug.
			item.name = string.Format("{0:000}-Item-{1}", i, fullSlug);
			
			GameObject button = item.transform.Find("Button").gameObject;
			InitButtonScript(button, Color.white, onClick);
			
			StoreItemIconController iconController = item.GetComponent<StoreItemIconController>();
			iconController.LoadData(new Hashtable
									{ {"itemInfo", itemInfo},
									  {"itemCriticalInfo", itemCriticalInfos[slug]},
									  {"onlyOne", onlyOne},
									  {"pageName", pageName},
									  {"myLevel", myLevel} } );
			
			// A repeated slug overwrites the earlier entry, so lookups reach the last icon created
			// for it.
			singleIconTransformDict[slug] = item.transform;
			
			// If received push notification, mark the item as seen.
			if (slug == autoPopUpSlug) {
				iconController.HideNewBadgeLabel();
			}

            // Tutorial
            if (TutorialUtils.TUT_STORE_ITEM_SLUGS.Contains(slug)) {
                // Tutorial item buttons are collected here and released in Clear.
                tutorialItems.Add(item.transform.Find("Button").gameObject);
            }
			
		    rootTable.Reposition();
        } // for - each item with in the group
		
		yield return 0;
		group.GetComponent<UIGrid>().Reposition();
	}
		
	public void UpdateQty(string itemSlug) {
		// Unknown slugs are ignored.
		if (!(singleIconTransformDict.ContainsKey(itemSlug))) {
			return;
		}
		StoreItemIconController sic = singleIconTransformDict[itemSlug].gameObject.GetComponent<StoreItemIconController>();
		sic.UpdateQty();
	}

    /// <summary>
    /// Determines whether the controller has the item with the specified itemSlug locked.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the controller has locked the specified itemSlug; otherwise, <c>false</c>.
    /// </returns>
    /// <param name='itemSlug'>
    /// Item slug.
    /// </param>
    public bool ItemIsLocked(string itemSlug) {
		// A slug with no icon counts as unlocked.
		if (!(singleIconTransformDict.ContainsKey(itemSlug))) {
			return false;
		}
		StoreItemIconController sic = singleIconTransformDict[itemSlug].gameObject.GetComponent<StoreItemIconController>();
		return sic.IsLocked;
	}
	
	public void ResetColor() {
		StoreViewController storeVC = NGUITools.FindInParents<StoreViewController>(gameObject);
		// Without a StoreViewController above this object there is no selected color, so nothing
		// changes.
		if (!storeVC) {
			return;
		}
		
		StoreItemIconController[] storeItemIconControllers = gameObject.GetComponentsInChildren<StoreItemIconController>();
		foreach (StoreItemIconController storeItemIconController in storeItemIconControllers) {
			GameObject go = storeItemIconController.gameObject;
        	string slug = Regex.Split(go.name, "Item-")[1];
			if (string.IsNullOrEmpty(slug)) {
				continue;
			}
        	string[] segments = slug.Split("_"[0]);
			// The fourth underscore-separated part of the slug is taken as the color, and slugs
			// with fewer parts keep their name.
			if (segments.Length < 4) {
				continue;
			}
			string colorName = segments[3];
			// Every occurrence of that text in the full name is replaced, so
			// 002-Item-shirt_a_b_red with SelectedColor blue becomes 002-Item-shirt_a_b_blue.
			string sluggedName = go.name.Replace(colorName, storeVC.SelectedColor);
			go.name = sluggedName;
			
			StoreItemImageLoader storeItemImageLoader = go.GetComponentInChildren<StoreItemImageLoader>();
			if (storeItemImageLoader != null) {
				GameObject imageLoaderObject = storeItemImageLoader.gameObject;
				// The loader is swapped for a new component so that a fresh Start runs after the
				// rename.
				Destroy(storeItemImageLoader);
				imageLoaderObject.AddComponent<StoreItemImageLoader>();
			}
		}
	}
	
}
