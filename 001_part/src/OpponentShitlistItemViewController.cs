/*
 * Drives one row of a scrolling opponent list. Start resolves cached references, removes nested
 * UIPanel components and hides the row's children. Each Update shows or hides the children as the
 * row's local y enters or leaves listController.enableRange. LoadData fills the labels from a
 * Hashtable, and SetBackground and OnSelected swap between the plain, own-player and selected
 * backgrounds.
 */
using UnityEngine;
using System.Collections;

public class OpponentShitlistItemViewController : HNViewController
{
    /// <summary>
    /// Whether the row's children are currently shown; Update switches it only when the range test
    /// changes.
    /// </summary>
    private bool isActive = false;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel rewardLabel;
    public UISprite statusIcon;
    public UISprite background;
    public UISprite backgroundMe;
    public UISlicedSprite backgroundOdd;
    public OpponentShitlistViewController listController;
    public string bgName;
    public bool selected;
    public long playerId = 0;

    /// <summary>
    /// Longer names are cut to 12 characters plus "...": a 20-character name shows as 15
    /// characters.
    /// </summary>
    private int MAX_NAME_LENGHT = 15;

    public void Start() {
        CacheReferences();

        UIPanel[] panels = objectRef.GetComponentsInChildren<UIPanel>();

        foreach (UIPanel panel in panels) {
            GameObject.Destroy(panel);
        }

        NGUITools.SetActiveChildren(objectRef, false);
    }

    public void Update() {
        if (listController == null) {
            return;
        }

        if (isActive) {
            // enableRange.x is the upper bound and enableRange.y the lower. With (0, -400), y =
            // -100 is shown and y = 50 is hidden.
            if (transformRef.localPosition.y > listController.enableRange.x ||
                transformRef.localPosition.y < listController.enableRange.y) {
                    NGUITools.SetActiveChildren(objectRef, false);
                    isActive = false;
            }
        }
        if (!isActive) {
            if (transformRef.localPosition.y <= listController.enableRange.x &&
                transformRef.localPosition.y >= listController.enableRange.y) {
                    NGUITools.SetActiveChildren(objectRef, true);
                    // The background choice is reapplied after the children are switched back on.
                    SetBackground();
                    isActive = true;
            }
        }
    }

    public override void LoadData(Hashtable data) {
        // The table must hold id, level, name, bounty and state.
        playerId = System.Convert.ToInt32(data["id"]);

        SetBackground();

        HNLocalizationUtils.SetUILabelText(levelLabel, data["level"].ToString());

        string name = data["name"].ToString();
        HNLocalizationUtils.SetUILabelText(nameLabel, name.Length > MAX_NAME_LENGHT ? name.Substring(0,MAX_NAME_LENGHT-3) + "..." : name);

        int bounty = System.Convert.ToInt32(data["bounty"]);
        // The "#,0" format groups thousands, so 12345 becomes "12,345" under the current culture's
        // separator.
        HNLocalizationUtils.SetUILabelText(rewardLabel, string.Format(HNStrings.Get(HNString.MISSION_BOUNTY), bounty.ToString("#,0")));

        int state = System.Convert.ToInt32(data["state"]);
        // State 0 uses "lv_bg"; any other value uses "lv_green_bg".
        if (state == 0) {
            statusIcon.spriteName = "lv_bg";
        }
        else {
            statusIcon.spriteName = "lv_green_bg";
        }
    }

    public void OnSelected() {
        selected = true;
        NGUITools.SetActive(background.gameObject, false);
        NGUITools.SetActive(backgroundMe.gameObject, false);
        NGUITools.SetActive(backgroundOdd.gameObject, true);
    }

    public void SetBackground() {
        background.spriteName = bgName;

        // is me
        if (playerId == UserContext.instance.me.Id) {
            NGUITools.SetActive(backgroundMe.gameObject, true);
            NGUITools.SetActive(background.gameObject, false);
        }
        else {
            NGUITools.SetActive(background.gameObject, true);
            NGUITools.SetActive(backgroundMe.gameObject, false);
        }

        NGUITools.SetActive(backgroundOdd.gameObject, false);
    }
}
