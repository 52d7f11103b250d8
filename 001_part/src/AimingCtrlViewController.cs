/*
 * Holds the aiming checkboxes. LoadData sets the two flip boxes from the hashtable the scene
 * builds, and AddCheckboxesEventReceivers points them at a receiver object and at handler names.
 */
using UnityEngine;
using System.Collections;

public class AimingCtrlViewController : HNViewController
{
    public UICheckbox flipHorCheckbox;
    public UICheckbox flipVertCheckbox;
    public GameObject aimingMethodSection; // Probably not ready for USE (no UX respond for this setting)
    public UICheckbox accelerometerCheckbox;
    public UICheckbox gyroCheckbox;


    public override void LoadData(Hashtable data)
    {
        flipHorCheckbox.isChecked = (bool)data["flipHorizontal"];
        flipVertCheckbox.isChecked = (bool)data["flipVeritcal"];
    }

    public void AddCheckboxesEventReceivers(GameObject eventReceiver)
    {
        flipHorCheckbox.eventReceiver = eventReceiver;
        flipVertCheckbox.eventReceiver = eventReceiver;
        // NGUI looks these names up as strings at runtime, so they must match the receiver's
        // public method names exactly.
        flipHorCheckbox.functionName = "OnActivateFlipHorzontail";
        flipVertCheckbox.functionName = "OnActivateFlipVertical";
    }
}
