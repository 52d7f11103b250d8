/*
 * Shows the login-method choice scene: Facebook, email, an existing account, or login later. The
 * Open method picks a prefab variant per entry point and tracks every opened instance in a static
 * list. The login-later path can show a save-character dialog whose static callback only sets a
 * flag, and Update on a live instance turns that flag into backToSaloon.
 */
using ArabicSupport;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SSOLoginSelectScene : HNNGUIScene
{
	public bool force;
	IAccountEventHandler handler;
	/// <summary>
	/// This stores the dialog's confirm title so the static callback can tell confirm from other
	/// buttons.
	/// </summary>
	private static string confirmButtonTitle;
	/// <summary>
	/// Open adds each instance to this list, and OnSaveCharacter removes it.
	/// </summary>
	public static List<SSOLoginSelectScene> ssoLoginSelectScenes = new List<SSOLoginSelectScene> ();
	/// <summary>
	/// The flag is static, so the first instance whose Update sees it calls backToSaloon and clears
	/// it.
	/// </summary>
	private static bool isBackToSaloon = false;
	public static bool lastLoginWithFacebook = false;

	public void Start()
	{
		UpdateView();
	}

	public void Update(){
		if (isBackToSaloon){
			backToSaloon();
			isBackToSaloon = false;
		}
	}
	private void UpdateView()
	{
		Hashtable viewData = new Hashtable ();
		viewData.Add("forceLogin", force);

		viewController.LoadData(viewData);
	}

	public void OnLoginFacebook()
	{
		// Reset the relogin delegate.
		SSOEmailLoginScene.relogin = null;
		lastLoginWithFacebook = true;

		// Block the scene until Facebook is logged in.
		Block();
		HNFacebookConnectorWrapper.StartLogin();
		if(TutorialUtils.CurrentFixedStep == 1)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_FB_REGISTER, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FACEBOOK, true);
		}
	}

	public void OnLoginEmail()
	{
		lastLoginWithFacebook = false;
		Enable = false;
		if(TutorialUtils.CurrentFixedStep == 1)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_FB_REGISTER, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.EMAIL_GAME, true);
		}
		SSOEmailLoginScene.Open(handler);
	}

	public void OnExistAccount()
	{
		// A new FROM_GAME scene is pushed on top with force off, and this scene stays in the
		// stack.
		Open(AccountUtils.SSO_SCENE.FROM_GAME, false, handler);
	}

	public void OnSaveCharacter()
	{
		ssoLoginSelectScenes.Remove(this);
		HNSceneManager.instance.PopScene(this);
	}
	public void OnLoginLater ()
	{
		lastLoginWithFacebook = false;
		// The dialog appears only when the full chain of saveCharacterInfo is present. Otherwise
		// the user returns straight away.
		if(UserContext.instance != null && UserContext.instance.saveCharacterInfo != null && UserContext.instance.saveCharacterInfo.Dialog != null)
		{
			var dialog = UserContext.instance.saveCharacterInfo.Dialog;
			AlertDialogData alertDialogData = new AlertDialogData(null, OnAlertDialogButtonClicked);
			alertDialogData.title = dialog.Title;
			alertDialogData.message = dialog.Desc;
			alertDialogData.confirmButtonTitle = dialog.Yes_btn;
			confirmButtonTitle = dialog.Yes_btn;
			alertDialogData.cancelButtonTitle = dialog.No_btn;
			AlertDialogModule.Alert(alertDialogData);
		}
		else
		{
			backToSaloon();
		}
		if(UserContext.instance != null)
		{
			// saveCharacterInfo is cleared after the dialog is shown, so the dialog appears once
			// per stored info.
			UserContext.instance.saveCharacterInfo = null;
		}

	}
	public void backToSaloon()
	{
		Enable = false;
		if(TutorialUtils.CurrentFixedStep == 1)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_FB_REGISTER, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.NOT_NOW, true);
		}
		if(handler!=null) handler.LoginSSOLater();
	}

	public static void OnAlertDialogButtonClicked(string buttonIdentifier, string inputText, object context)
	{
		// Any button other than confirm, including cancel, sends the user back through the flag.
		if (buttonIdentifier != confirmButtonTitle) {
			isBackToSaloon = true;
			UserContext.instance.saveCharacterInfo = null;
		}
	}

	//Open Scene
	public static SSOLoginSelectScene Open(AccountUtils.SSO_SCENE _ssoScene, bool force, IAccountEventHandler handler)
	{
		// The suffix follows the entry point. For example, WELCOME loads
		// "NGUI/SSO/SSOLoginSelectSceneWelcome", and an unlisted value keeps the base name.
		string resource = "NGUI/SSO/SSOLoginSelectScene";
		switch (_ssoScene)
		{
		case AccountUtils.SSO_SCENE.WELCOME:
			resource = resource + "Welcome";
			break;
		case AccountUtils.SSO_SCENE.FROM_GAME:
			resource = resource + "Login";
			break;
		case AccountUtils.SSO_SCENE.FROM_SAVE_LIMIT:
			resource = resource + "SaveCharacter";
			break;
		default:
			break;
		}
		GameObject bg = Instantiate(Resources.Load(resource)) as GameObject;
		SSOLoginSelectScene backgroundScene = bg.GetComponent<SSOLoginSelectScene>();
		backgroundScene.force = force;
		backgroundScene.handler = handler;
		HNSceneManager.instance.PushScene(backgroundScene, HNSceneManager.SCENE_TRANSITION.ZOOMIN);
		ssoLoginSelectScenes.Add (backgroundScene);
		return backgroundScene;
	}

	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		// The loading progress object is destroyed once this scene appears. The DVA_LOAD end stage
		// is logged when it disappears.
		LogSystem.LogOpenClientStage(LogSystem.OPEN_CLIENT_STAGE.DVA_LOAD, LogSystem.OPEN_CLIENT_SUB_STAGE.DVA_LOAD_BEGIN);
        if(LoadingProgress.instance != null)
        {
            Destroy(LoadingProgress.instance.gameObject);
        }
    }

	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		LogSystem.LogOpenClientStage(LogSystem.OPEN_CLIENT_STAGE.DVA_LOAD, LogSystem.OPEN_CLIENT_SUB_STAGE.DVA_LOAD_END);
	}
}
