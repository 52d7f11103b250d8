/*
 * Runs the main settings screen. Open picks the vibration or plain prefab by whether the device
 * has a vibrator and pushes the scene. Start marks the player busy and hands the current sound,
 * language and vibration values to the view controller, and OnDestroy clears the busy mark.
 * Checkbox handlers update UserContext or other managers and save the change, while each
 * navigation handler sets Enable to false before opening another scene or sending a request.
 * Logout and language changes go through alert dialogs, and their callbacks decide whether to act
 * by comparing the pressed button's title.
 */
using UnityEngine;
using System.Collections;

public class MainSettingsScene : HNNGUIScene
{
    private static readonly string PREFAB_PATH = "NGUI/Settings/MainSettings_Vibration";
    private static readonly string PREFAB_PATH_NO_VIBRATION = "NGUI/Settings/MainSettings";

	public static void Open()
	{
        // HasVibrator also sets the hasVibrator flag below, so the chosen prefab and the data sent
        // to the view agree.
        GameObject current = Instantiate(Resources.Load(HNToolsController.HasVibrator ? PREFAB_PATH : PREFAB_PATH_NO_VIBRATION)) as GameObject;
		MainSettingsScene scene = current.GetComponent<MainSettingsScene>();
		HNSceneManager.instance.PushScene(scene);
	}

	public void Start()
	{
        // This is paired with UnmarkBusy in OnDestroy, so the busy mark lasts for the scene's
        // whole lifetime.
        HNPlayerStateManager.MarkBusy();
        PrepareAndLoadData();
    }

    private void PrepareAndLoadData()
    {
        Hashtable data = new Hashtable();
        data.Add("soundEffectsSetting", UserContext.instance.soundEffectsSetting > 0);
        data.Add("ambientSoundsSetting", UserContext.instance.ambientSoundsSetting > 0);
        data.Add("accountIdentifier", string.Empty);
        // Falls back to "English" when no language is set, which is one of the two names
        // UpdateLanguage recognizes.
        data.Add("currentLanguage", Localization.instance.currentLanguage != null ? Localization.instance.currentLanguage : "English");
        data.Add("hasVibrator", HNToolsController.HasVibrator);
        data.Add("vibrationEnabled", HNPlayerPrefsManager.VibrationEnabled);

        viewController.LoadData(data);
    }

    public void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    public void OnCredits()
    {
        Enable = false;
        CreditsScene.Open();
    }

    public void OnAccount() {
        Enable = false;

        // An anonymous session goes straight to account management, and any other session is first
        // asked to confirm logout.
        if (AccountUtils.HaveAnonymousSession())
        {
            AccountManageScene.Open(AccountUtils.SITUATION.NO_NAME_ACCOUNT_ACCESS);
        }
        else
        {
            ShowAskLogoutAlert();
        }        
    }
    
    public void OnFAQ()
    {
        Enable = false;
        InstructionsScene.Open();
    }

    private void ShowAskLogoutAlert()
    {
        AlertDialogModule.Alert(
            new AlertDialogData(null, LogoutAlertDialogCallback) {
                title = HNStrings.Get(HNString.ARE_YOU_SURE_TO_LOGOUT_PROMPT),
                message = HNStrings.Get(HNString.ARE_YOU_SURE_TO_LOGOUT_MSG),
                cancelButtonTitle = HNStrings.Get(HNString.CANCEL),
                confirmButtonTitle = HNStrings.Get(HNString.OK),
                buttonLayout = TDIALOG_STYLE.TDIALOG_STYLE_CANCEL_CONFIRM,
            }
        );
    }

    public void OnGunAimingControls()
    {
        Enable = false;
        AimingCtrlSettingsScene.Open();
    }

    public void OnPushNotifications()
    {
        Enable = false;
        GetAPNSettingsInfoMessage msg = new GetAPNSettingsInfoMessage();
        SocketsManager.instance.Send(msg);
    }

    public void OnBack()
    {
        Enable = false;
        HNSceneManager.instance.PopScene(this);
    }

    private void LogoutAlertDialogCallback(string identifier, string inputText, object context)
    {
        // Buttons are told apart by their localized titles, so the identifier must match the
        // current HNStrings text exactly. Any other identifier leaves Enable unchanged.
        if (identifier == HNStrings.Get(HNString.OK))
        {
            Enable = false;
            AppController.instance.PlayerLogOut();
            AccountManageScene.Open(AccountUtils.SITUATION.NO_NAME_ACCOUNT_ACCESS);
        }
        else if (identifier == HNStrings.Get(HNString.CANCEL))
        {
            // Cancel re-enables the screen that OnAccount disabled.
            Enable = true;
        }
    }

    public bool OnGetAPNSettingsInfoResponseMessage(GetAPNSettingsInfoResponseMessage msg)
    {
        NotiSettingsScene.Open( msg );
        return true;
    }

    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        MainSettingsViewController v = viewController as MainSettingsViewController;
        v.AddCheckboxesEventReceivers(this.gameObject);
    }

    public void OnActivateSoundEffect(bool active)
    {
        UserContext.instance.soundEffectsSetting = active ? 1 : 0;
        // The 0 or 1 setting doubles as the NGUI sound volume, so checked plays at full volume and
        // unchecked mutes.
        NGUITools.soundVolume = UserContext.instance.soundEffectsSetting;
        
        // This is stored with SetFloat, not SetInt, so reading it back needs GetFloat under the
        // same key.
        PlayerPrefs.SetFloat("SOUND_EFFECTS_VALUE_SETTING", UserContext.instance.soundEffectsSetting);
        PlayerPrefs.Save();
    }

    public void OnActivateAmbientSound(bool active)
    {
        UserContext.instance.ambientSoundsSetting = active ? 1 : 0;
        SaloonAudioController.instance.SetVolume(UserContext.instance.ambientSoundsSetting);
        
        PlayerPrefs.SetFloat("SOUND_AMBIENT_SOUNDS_VALUE_SETTING", UserContext.instance.ambientSoundsSetting);
        PlayerPrefs.Save();
    }

    public void OnActivateVibrate(bool active)
    {
        // The preference is saved in both states, but only enabling shows the prompt and disables
        // the screen until the prompt closes.
        HNPlayerPrefsManager.VibrationEnabled = active;
        
        if (active)
        {
            Enable = false;
            AlertDialogModule.Alert(null, HNStrings.Get("ENABLE_VIBRATION_PROMPT"), null, HNStrings.Get(HNString.OK), OnActivateVibrateDialogHide, null);
        }
    }

    private void OnActivateVibrateDialogHide(string buttonId, string inputText, object context)
    {
        // Unity's overloaded equality makes a destroyed scene compare equal to null, so a dialog
        // that closes after the scene is gone does nothing.
        if (this == null)
        {
            return;
        }
        
        Enable = true;
    }

    public void OnSelectEnglish(bool active)
    {
        if( active )
        {
            TryToSetLanguage("en");
        }
    }

    public void OnSelectArabic(bool active)
    {
        if( active )
        {
            TryToSetLanguage("ar");
        }
    }
    
    private void TryToSetLanguage(string newLangCode)
    {
        string currentLang = UserContext.GetUserLanguage();
        // Picking the language that is already in use shows no dialog.
        if ( currentLang == newLangCode)
        {
            return;
        }

        string alertMessage = HNStrings.Get(HNString.RESTART_APP_TO_CHANGE_LANGUAGE);

        // The new code is passed as the dialog context and comes back in OnClickDialogButton.
        AlertDialogModule.Alert(null, alertMessage, HNStrings.Get(HNString.CANCEL), HNStrings.Get(HNString.YES), OnClickDialogButton, newLangCode);
    }

    private void OnClickDialogButton(string buttonId, string message, object context)
    {
        if(this == null)
        {
            return;
        }

        if(context == null)
        {
            return;
        }

        // Only a context whose exact type is string is accepted as the language code.
        if(context.GetType() != typeof(string))
        {
            return;
        }

        string newLangCode = context as string;

        if (buttonId == HNStrings.Get(HNString.CANCEL))
        {
            MainSettingsViewController vc = viewController as MainSettingsViewController;
            // Cancel re-checks the boxes for the active language, which undoes the selection the
            // user just made.
            vc.UpdateLanguage(Localization.instance.currentLanguage != null ? Localization.instance.currentLanguage : "English");
        }
        else if (buttonId == HNStrings.Get(HNString.YES))
        {
            UserContext.SetUserLanguage(newLangCode);

            AppController.instance.ForceAppToReSignInFromStart();
        }
    }
}
