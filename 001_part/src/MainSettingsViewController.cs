/*
 * Holds the main settings widgets. LoadData copies the scene's hashtable into the checkboxes and
 * the account label, and UpdateLanguage keeps the English and Arabic boxes mutually exclusive.
 * AddCheckboxesEventReceivers points each checkbox at the scene's handler names. The vibration
 * checkbox may be null, and it is then skipped in both loading and wiring.
 */
using UnityEngine;
using System.Collections;

public class MainSettingsViewController : HNViewController
{
    public UICheckbox vibrationCheckbox;
    public UICheckbox soundEffectsCheckbox;
    public UICheckbox ambientSoundCheckbox;
    public UILabel accountIdentifierLabel;
    public UICheckbox englishCheckbox;
    public UICheckbox arabicCheckbox;

    private const float TOP_PADDING = 100;

    [SerializeField]
    private UIPanel clipPanel;
    [SerializeField]
    private UIWidget topView;
    [SerializeField]
    private UIWidget bottomView;
    [SerializeField]
    private NGUIUtilScalableUIRoot root;
    [SerializeField]
    private UIDraggablePanel draggable;

    void UpdateClipPanel()
    {
    }

    public override void LoadData(Hashtable data)
    {
        soundEffectsCheckbox.isChecked = (bool)data["soundEffectsSetting"];
        ambientSoundCheckbox.isChecked = (bool)data["ambientSoundsSetting"];
        if (vibrationCheckbox != null)
        {
            vibrationCheckbox.isChecked = (bool)data["vibrationEnabled"];
        }
        HNLocalizationUtils.SetUILabelText(accountIdentifierLabel, data["accountIdentifier"] as string);
        // ToString needs currentLanguage to be present, and the scene always adds it, defaulting
        // to English.
        UpdateLanguage(data["currentLanguage"].ToString());

        UpdateClipPanel();
    }

    public void UpdateLanguage(string lang)
    {
        // Any name other than "English" or "Arabic" leaves both boxes as they were.
        if(lang == "English")
        {
            englishCheckbox.isChecked = true;
            arabicCheckbox.isChecked = false;
        }
        else if(lang == "Arabic")
        {
            englishCheckbox.isChecked = false;
            arabicCheckbox.isChecked = true;
        }
    }

    public void AddCheckboxesEventReceivers(GameObject eventReceiver)
    {
        soundEffectsCheckbox.eventReceiver = eventReceiver;
        ambientSoundCheckbox.eventReceiver = eventReceiver;
        soundEffectsCheckbox.functionName = "OnActivateSoundEffect";
        ambientSoundCheckbox.functionName = "OnActivateAmbientSound";
        
        if (vibrationCheckbox != null)
        {
            vibrationCheckbox.eventReceiver = eventReceiver;
            vibrationCheckbox.functionName = "OnActivateVibrate";
        }

        englishCheckbox.eventReceiver = eventReceiver;
        arabicCheckbox.eventReceiver = eventReceiver;
        // These strings must match the scene's public method names exactly, because NGUI looks
        // them up by name when a box changes.
        englishCheckbox.functionName = "OnSelectEnglish";
        arabicCheckbox.functionName = "OnSelectArabic";
    }
}
