/*
 * Drives one store icon's overlays. Awake caches the lock, ownership, count, buy-prompt, ribbon
 * and unlock-hint children under Button and hides them all. LoadData then reads one item's entry
 * from a Hashtable and chooses between a locked view and a quantity view. UpdateQty can be called
 * again later to refresh ownership, and it relies on requiredLevel, pageName and onlyOne having
 * been set by LoadData. HideNewBadgeLabel records the item as seen in the shared store info before
 * hiding the badge.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Store item icon controller.
/// </summary>
public class StoreItemIconController : HNViewController {
	
	public GameObject newItemBadgeLabel;
	private UISprite clickToBuy;
	private UILabel  countLabel;
	private UISprite lockSprite;
	private UISprite possession;
	private UISprite ribbon;
	private UILabel  unlockHintLabel;	
	
	/// <summary>
	/// True while the lock sprite is shown, which only ShowUnlockLevel turns on, or when no lock
	/// sprite has been cached.
	/// </summary>
	public bool IsLocked {
		get {
			return (lockSprite == null || lockSprite.gameObject.active);
		}
	}
	
	#region Iteminfo
	private StoreItemInfo itemInfo;
	private bool onlyOne;
	private string pageName;
	private TItem itemCriticalInfo;
	private int requiredLevel = 0;
	private string slug;
	#endregion
	
	public override void Awake () {
		transformRef = transform;
		clickToBuy   = transformRef.Find("Button/ClickToBuy") .GetComponent<UISprite>();
		countLabel   = transformRef.Find("Button/CountLabel") .GetComponent<UILabel> ();
		lockSprite   = transformRef.Find("Button/LockSprite") .GetComponent<UISprite>();
		possession   = transformRef.Find("Button/Possession") .GetComponent<UISprite>();
		ribbon	     = transformRef.Find("Button/Ribbon")     .GetComponent<UISprite>();
		unlockHintLabel     = transformRef.Find("Button/UnlockHintLabel")     .GetComponent<UILabel> ();
		
		NGUITools.SetActive(clickToBuy.gameObject, false);
		NGUITools.SetActive(countLabel.gameObject, false);
		NGUITools.SetActive(lockSprite.gameObject, false);
		NGUITools.SetActive(possession.gameObject, false);
		NGUITools.SetActive(ribbon.gameObject    , false);
		NGUITools.SetActive(unlockHintLabel.gameObject    , false);
	}
	
	public override void LoadData(Hashtable data) {
		itemInfo = data["itemInfo"] as StoreItemInfo;
		
		// The Hashtable must hold onlyOne and myLevel as boxed bool and int and a non-null
		// pageName, or the casts and ToString throw.
		onlyOne = (bool)(data["onlyOne"]);
		pageName = data["pageName"].ToString();
		itemCriticalInfo = data["itemCriticalInfo"] as TItem;		
		int myLevel = (int)(data["myLevel"]);
		
		slug = itemInfo.slug;
		
		if (itemCriticalInfo != null) {
			requiredLevel = itemCriticalInfo.Required_level;
		}
		else if (slug == string.Empty) {
			requiredLevel = 0;
		}
		 
		// The new badge shows only for a non-empty slug that the store info has not marked seen at
		// this required level.
		if (!string.IsNullOrEmpty (itemInfo.slug) && !UserContext.storeInfo.GetStoreItemSeen(itemInfo.slug, requiredLevel)) {
			ShowNewBadgeLabel(true);
		}
		else {
			ShowNewBadgeLabel(false);	
		}
		
        // do Not show unlock if required level is 0 (we assume those items are always unlocked)
		if (requiredLevel == 0) {
			UpdateQty();
		}
		// otherwise if our default state is LOCKED, show unlock level
		else if (requiredLevel > myLevel) {
			ShowUnlockLevel();
		}
		// need to own the item for it to be unlocked.
		else if (itemCriticalInfo != null) {
			UpdateQty();
		}
		else 
			ShowUnlockLevel();
	}
	
	void ShowNewBadgeLabel(bool show) {
		newItemBadgeLabel.SetActive(show);
	}
	
	public void HideNewBadgeLabel() {
		UserContext.storeInfo.SetStoreItemSeen(itemInfo.slug);
		ShowNewBadgeLabel(false);
	}
	
	void ShowUnlockLevel() {
		NGUITools.SetActive(lockSprite.gameObject, true);
		// A zero or negative required level gets the lock sprite without a level hint.
		if (requiredLevel > 0) {
			NGUITools.SetActive(unlockHintLabel.gameObject, true);
			HNLocalizationUtils.SetUILabelText(unlockHintLabel, string.Format (HNStrings.Get(HNString.REQUIRED_LEVEL), requiredLevel));
		}
	}
	
	public void UpdateQty() {
		// With no level requirement, ownership marks are drawn only on the gun-shop and
		// general-store pages; elsewhere the overlays stay as Awake hid them.
		if (requiredLevel == 0 && pageName != "gun-shop" && pageName != "general-store") return;
		
		int qty = 0;
		if (itemCriticalInfo != null) {
			qty = itemCriticalInfo.Owned_qty;
		}

        // Tutorial Hack:
        // if tutorial is on dynamite step, draw it as available in the store because its already in the database
        if (TutorialUtils.CurrentFixedStep >= 16
          && TutorialUtils.CurrentFixedStep <= 23
          && itemCriticalInfo != null && itemCriticalInfo.Slug == "dynamite_1")
              qty++;
        
		if (qty > 0) {
			NGUITools.SetActive(clickToBuy .gameObject, false);
			NGUITools.SetActive(possession .gameObject, true);
			if (onlyOne) {
				possession.spriteName = "room-items-mark";
				NGUITools.SetActive(countLabel .gameObject, false);
			} else {
				possession.spriteName = "room-items-quantity";
				NGUITools.SetActive(countLabel .gameObject, true);
				// Counts above 999 are capped in the label, so 1500 displays as 999.
				HNLocalizationUtils.SetUILabelText(countLabel, qty < 1000 ? qty.ToString() : "999");
			}
			possession.transform.localScale = new Vector3(108, 108, 1);
		}
		else if (requiredLevel >= 0) {
			NGUITools.SetActive(possession .gameObject, false);
			NGUITools.SetActive(countLabel .gameObject, false);
			NGUITools.SetActive(clickToBuy .gameObject, pageName=="general-store"? true : requiredLevel>0);
		}
	}
	
}
