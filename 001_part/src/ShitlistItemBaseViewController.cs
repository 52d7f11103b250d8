/*
 * Lays out one row of the list and keeps its child objects switched off while the row is far from
 * the visible window. LoadData is called once with a Hashtable and fills in the labels, status
 * icon, row background and checkbox. Afterwards, UpdateActiveness runs every frame and compares
 * the row's local y against the EnableRange published by the owning ShitlistViewController.
 * Children are switched on or off only when the row crosses that range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShitlistItemBaseViewController : HNViewController {
    private static readonly string CHECKBOX_NAME_FORMAT = "{0}-ShitlistCheckbox";
    private static readonly string ITEM_NAME_FORMAT = "{0}-ShitlistItem";
    private static readonly string AVATAR_NAME_FORMAT = "{0}-ShitlistAvatar";

    public UILabel oppNameLabel;
    public UILabel levelAndRewardLabel;
    public UILabel levelLabel;
    public UILabel rewardLabel;
    public UIDragPanelContents dragPanelContentsScript;
    public UISprite statusIcon;
    public UISprite itemBgEven;
    public UISprite itemBgOdd;
    public UICheckbox shitlistCheckbox;

    private ShitlistViewController listController;
    private ShitlistCharacterController character;

    private bool childrenActive = false;

    public override void LoadData(Hashtable data) {
        TPlayerInfo oppInfo = data["oppInfo"] as TPlayerInfo;

        // Naming the object "{id}-ShitlistItem" produces the id-prefixed, suffix-tagged form that
        // ShitlistScene.HandleUIEvent parses back into an opponent id.
        gameObject.name = string.Format(ITEM_NAME_FORMAT, oppInfo.Id);

        HNLocalizationUtils.SetUILabelText(oppNameLabel, oppInfo.Name);
        HNLocalizationUtils.SetUILabelText(levelLabel, oppInfo.Level.ToString());
        HNLocalizationUtils.SetUILabelText(rewardLabel, string.Format(HNStrings.Get(HNString.UI_SLOT_REWARD), oppInfo.Bounty));

        // Only OFFLINE gets the plain "lv_bg" sprite; every other state shows the green one.
        PLAYER_STATE state = (PLAYER_STATE)data["state"];
        if (state == PLAYER_STATE.OFFLINE) {
            statusIcon.spriteName = "lv_bg";
        } else {
            statusIcon.spriteName = "lv_green_bg";
        }

        listController = data["listController"] as ShitlistViewController;

        // Only the exact string "Even" selects the even background; any other value falls to the
        // odd one.
        if (data["EvenOrOdd"].ToString() == "Even") {
			itemBgEven.enabled = true;
			itemBgOdd.enabled = false;
		} else {
			itemBgOdd.enabled = true;
			itemBgEven.enabled = false;
		}

		HashSet<long> shitlistSet = data["shitlistSet"] as HashSet<long>;
        // The checkbox starts out showing whether the set held this id at build time, and later
        // changes come through ToggleShitlistChecked.
        shitlistCheckbox.isChecked = shitlistSet.Contains(oppInfo.Id);
        // Renamed so that a checkbox click reaches the scene as "{id}-ShitlistCheckbox", which is
        // routed separately from a row click.
        shitlistCheckbox.gameObject.name = string.Format(CHECKBOX_NAME_FORMAT, oppInfo.Id);
    }

    void Start() {
    	CacheReferences();

    	// Call this in Start() instead of Awake() because Awake() is called on instantiate
    	// and character's parent transform is set in the listController's LoadDataCo coroutine,
    	// so at both Awake() and Start(), gameObject.active == true. Causing all character to load unnecessarily.
    	NGUITools.SetActiveChildren(objectRef, false);
    }

    void Update() {
    	UpdateActiveness();
    }

    /// <summary>
    /// Stays inert until LoadData has set listController. childrenActive starts false to match the
    /// deactivation done in Start.
    /// </summary>
    void UpdateActiveness() {
    	if (listController == null) return;

    	// EnableRange.x is the upper y bound and EnableRange.y the lower one. For example, with
    	// x=300 and y=-900, a row at -952 is switched off and a row at -322 is switched on, and
    	// SetActiveChildren runs only on that change.
    	if (childrenActive) {
    		if (transformRef.localPosition.y > listController.EnableRange.x ||
    			transformRef.localPosition.y < listController.EnableRange.y) {
    			NGUITools.SetActiveChildren(objectRef, false);
    			childrenActive = false;
    		}
    	} else {
    		if (transformRef.localPosition.y <= listController.EnableRange.x &&
    			transformRef.localPosition.y >= listController.EnableRange.y) {
    			NGUITools.SetActiveChildren(objectRef, true);
    			childrenActive = true;
    		}
    	}
    }

	/// <summary>
	/// Changes only the displayed check state; it sends nothing to the server.
	/// </summary>
	public void ToggleShitlistChecked(bool flag) {
		shitlistCheckbox.isChecked = flag;
	}
}
