/*
 * Controls the map's shop icons and their lock state. Start indexes every child
 * SaloonMapIconController by GameObject name. HitIcon starts that icon's press coroutine, disables
 * it, and keeps the colours DisableButton returned so that ResetIcon can restore the button later.
 * A tap on a child named Lock instead prompts the locked feature named by its parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaloonMapController : HNViewController {
	public UIButton gunShop;
	public UIButton indianTrading;
	public UIButton expressionShop;

    private GameObject hitIcon;
	BetterList<Color> hitIconColors;
    
    Dictionary<string, SaloonMapIconController> icons = new Dictionary<string, SaloonMapIconController>();
    
    void Start() {
        AddIcons();
    }
    
    private void AddIcons () {
        var iconCtrls = gameObject.GetComponentsInChildren<SaloonMapIconController>();
        foreach (var ctrl in iconCtrls) {
            // Dictionary.Add throws on a repeated key, so icon GameObject names must be unique.
            icons.Add(ctrl.gameObject.name, ctrl);
        }
    }
    
    /// <summary>
    /// A null list leaves all buttons as they are; otherwise each of the three buttons is locked or
    /// unlocked, so the latest list fully decides their state.
    /// </summary>
    public void UpdateLocks(List<TutorialUtils.LOCKED_BUTTONS> lockedFeatures) {
        if (lockedFeatures == null)
            return;
        
        if (lockedFeatures.Contains(TutorialUtils.LOCKED_BUTTONS.GUN))
            LockButton(gunShop);
        else
            UnlockButton(gunShop);
        
        if (lockedFeatures.Contains(TutorialUtils.LOCKED_BUTTONS.INDIAN))
            LockButton(indianTrading);
        else
            UnlockButton(indianTrading);
        
        if (lockedFeatures.Contains(TutorialUtils.LOCKED_BUTTONS.EXPRESSION))
            LockButton(expressionShop);
        else
             UnlockButton(expressionShop);
    }

    public bool HitIcon(Transform iconTransform) {
        if (icons.ContainsKey(iconTransform.name)) {
            var ctrl = icons[iconTransform.name];
            StartCoroutine(ctrl.Pressed());

			hitIconColors = HNSceneManager.DisableButton(ctrl.gameObject);
			hitIcon = ctrl.gameObject;

            return true;
        }

        // Which prevent user to enter shop we have already locked
        if (iconTransform.name == "Lock" && iconTransform.parent != null)
        {
            switch (iconTransform.parent.name) {
                case "gun-shop":
                    TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.GUN);
                    break;
                case "indian-trading-post":
                    TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.INDIAN);
                    break;
                case "expression":
                    TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.EXPRESSION);
                    break;
           }
        }

        return false;
    }

    public void ResetIcon() {
        // Does nothing when no icon is pressed; clearing hitIcon keeps a second call from
        // restoring the button twice.
        if (hitIcon == null)
            return;
        HNSceneManager.EnableButton(hitIcon, hitIconColors);
        hitIcon = null;
    }
}
