/*
 * Runs the email login and registration scene. On submit it reads the email and password from its
 * view controller, rejects empty values, blocks the scene and takes one of three server paths:
 * link the email to an anonymous session, verify a Facebook email, or check availability and then
 * register or log in. Each server callback unblocks the scene, then either shows an alert or
 * stores session data in PlayerPrefs and notifies the handler. Alert callbacks set Enable back to
 * true so the user can retry. The static relogin delegate lets other code rerun the same path
 * choice with the stored email and password.
 */
using ArabicSupport;
using System.Collections;
using UnityEngine;

public class SSOEmailLoginScene : HNNGUIScene
{
	public delegate void ReLoginDelegate();
	/// <summary>
	/// Start assigns this to the newest scene's ProcessReLogin, and
	/// SSOLoginSelectScene.OnLoginFacebook sets it to null. Because it is static, only the latest
	/// started instance is reachable through it.
	/// </summary>
	public static ReLoginDelegate relogin;
	/// <summary>
	/// The email and password are captured when the user submits and are read again by later
	/// callbacks. ResetEmailPassword overwrites email with the address typed into the reset dialog.
	/// </summary>
	public string email = string.Empty;
	public string password = string.Empty;
	public IAccountEventHandler handler;
	/// <summary>
	/// CreateAccountByEmail sets this to true and LoginByEmail sets it to false. OnLoginCompleted
	/// uses it to choose between the register-success alert and finishing the login directly.
	/// </summary>
	public bool register = false;

	public void Start()
	{
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.SHOW, LogSystem.TUTORIAL_CLICK_TYPE.COMPLETE, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP);
		}
		UpdateView();
		relogin = new ReLoginDelegate(ProcessReLogin);
	}

	private void UpdateView()
	{
		Hashtable viewData = new Hashtable();
		// Fill user email if Facebook is linked.
		string email = AccountUtils.GetFacebookEmail();
		if (!string.IsNullOrEmpty(email))
		{
			viewData["email"] = email;
		}

		viewController.LoadData(viewData);
	}

	public void OnForgotPassword()
	{
		// Enable stays false until an alert callback sets it back to true.
		Enable = false;
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FORGOT_PASSWORD, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.FORGOT_PASSWORD);
		}
		ShowResetPasswordAlert();
	}

	public void OnBack()
	{
		Enable = false;
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.BACK, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.BACK);
		}
		HNSceneManager.instance.PopScene(this);
	}

	public void OnLoginOrRegister()
	{
		Enable = false;
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.LOGIN, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.LOGIN);
		}
		email = (viewController as SSOEmailLoginViewController).GetEmail();
		password = (viewController as SSOEmailLoginViewController).GetPassword();
		// Only empty values are rejected here. Error alerts return early before Block, so the
		// scene is not left blocked.
		if (string.IsNullOrEmpty(email))
		{
			ShowEmailErrorAlert();
			return;
		}
		if (string.IsNullOrEmpty(password))
		{
			ShowPasswordErrorAlert();
			return;
		}

		// On the anonymous-link path, the scene stays blocked through an EMAIL_ALREADY_LINKED
		// result until OnAnotherAccountLoginCompleted unblocks it.
		Block();
		// The anonymous session is checked first. A Facebook email is used only when it matches
		// the typed email exactly.
		if (AccountUtils.HaveAnonymousSession())
		{
			LinkEmailToAnonymousSession();
		}
		else if (UseFBEmail())
		{
			VerifyFBEmail();
		}
		else
		{
			// Delete the FB_Email key when using non-FB Email.
			PlayerPrefs.DeleteKey("FB_EMAIL");
			PlayerPrefs.Save();
			CheckEmailAvailable();
		}
	}

	//Delegate:
	public void OnCheckEmailAvailableCompleted(BaseResponse response)
	{
		Unblock(false);
		// SUCCESS means the email is free, so the user is asked to register. EMAIL_ALREADY_EXIST
		// means an account exists, so a plain login is tried instead.
		if (response.Status.status_code == StatusInfo.SUCCESS) {
			ShowRegisterAlert();
		} else if(response.Status.status_code == StatusInfo.EMAIL_ALREADY_EXIST) {
			LoginByEmail();
		} else {
			ShowErrorAlert(response.Status);
		}
	}
	
	public void OnLoginCompleted(UserInfoResponse response)
	{
		Unblock(false);
		StatusInfo status = response.Status;
		// The outcome is logged only during fixed tutorial step 2.
		if(TutorialUtils.CurrentFixedStep == 2)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP_DONE, response.Status.status_code == StatusInfo.SUCCESS ? LogSystem.TUTORIAL_ACTION.REGISTE_LOGIN_SUCCESSFUL : LogSystem.TUTORIAL_ACTION.FAIL, LogSystem.TUTORIAL_CLICK_TYPE.COMPLETE);
		}
		if (status.status_code == StatusInfo.SUCCESS)
		{
			if (register)
			{
				ShowRegisterSuccessAlert(response);
			}
			else
			{
				OnLoginSucceed(response);
			}
		}
		else
		{
			ShowErrorAlert(status);
		}
	}

	public void OnLoginSucceed(UserInfoResponse response)
	{
		// The session id and email are persisted before the handler is told, so the handler sees
		// the new session.
		PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
		PlayerPrefs.SetString("NORMAL_EMAIL", email);
		PlayerPrefs.Save();
		
		if (handler != null) handler.LoginSSOSucceed();
	}

	public void OnAnotherAccountLoginCompleted(UserInfoResponse response)
	{
		Unblock(false);
		StatusInfo status = response.Status;
		if (status.status_code == StatusInfo.SUCCESS)
		{
			// On this path the session id goes to NEW_ACCOUNT_SESSION_ID instead of
			// ACCOUNT_SESSION_ID, and the handler is asked to replace the account.
			PlayerPrefs.SetString("NORMAL_EMAIL", email);
			PlayerPrefs.SetString("NEW_ACCOUNT_SESSION_ID", response.Context.session_id);
			if(handler!=null) handler.ReplaceSSOAccount();
		}
		else
		{
			ShowErrorAlert(status);
		}
	}

	public void OnVerifyEmailCompleted(BaseResponse response)
	{
		Unblock(false);
		StatusInfo status = response.Status;
		if (status.status_code != StatusInfo.SUCCESS)
		{
			ShowErrorAlert(status);
			return;
		}

		// Verified.
		HNFacebookConnectorWrapper.DidFinishLogin();
	}

	public void OnLinkCompleted(BaseResponse response)
	{
		StatusInfo status = response.Status;
		// The success and EMAIL_ALREADY_LINKED branches do not unblock here. OnLinkEmailSucceed or
		// OnAnotherAccountLoginCompleted does it later.
		if (response.Status.status_code == StatusInfo.SUCCESS)
		{
			OnLinkEmailSucceed();
		}
		else if (status.status_code == StatusInfo.EMAIL_ALREADY_LINKED) // Email was used to link.
		{
			// The email already belongs to another account, so that account is logged in with the
			// same credentials.
			EmailLoginToAnotherSSOAccount();
		}
		else
		{
			Unblock(false);
			ShowErrorAlert(status);
		}
	}
	
	public void OnLinkEmailSucceed()
	{
		Unblock(false);
		// Removing this key and clearing accountSessionIsAnonymous marks the session as no longer
		// anonymous.
		PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
		PlayerPrefs.SetString("NORMAL_EMAIL", email);
		PlayerPrefs.Save();
		if (UserContext.instance != null)
		{
			UserContext.instance.accountSessionIsAnonymous = false;
		}
		if(handler!=null) handler.LinkSSOSucceed();
	}

	public void OnResetPasswordCompleted(BaseResponse response)
	{
		Unblock(false);
		string title;
		string msg;
		if (response.Status.status_code == StatusInfo.SUCCESS)
		{
			title = HNStrings.Get(HNString.EMAIL_SENT);
			msg = HNStrings.Get(HNString.RESET_PASS_MSG);
		}
		else
		{
			title = HNStrings.Get(HNString.SSO_LOGIN_EMAIL_PASSWORD_ERROR_TITLE);
			// On failure, the server's own status message is shown.
			msg = response.Status.message;
		}
		AlertDialogModule.Alert(title, msg, HNStrings.Get(HNString.CLEAN_CONFIRM), null, ResetPasswordCompletedAlert, null);
	}
	
	//NGUI Funcs:
	void ShowRegisterAlert()
	{
		// Callbacks receive the button title as buttonId, so AskRegsiterAlert compares it with the
		// CLEAN_CONFIRM text to detect confirmation.
		AlertDialogModule.Alert(HNStrings.Get(HNString.WELCOME),
		                        HNStrings.Get(HNString.WELCOME_MSG),
		                        HNStrings.Get(HNString.OK),
		                        HNStrings.Get(HNString.CLEAN_CONFIRM),
		                        AskRegsiterAlert,
		                        null);
	}

	void ShowRegisterSuccessAlert(UserInfoResponse response)
	{
		// The response is passed as context so RegsiterSuccessAlert can finish the login with it.
		AlertDialogModule.Alert(HNStrings.Get(HNString.EMAIL_SENT),
		                        HNStrings.Get(HNString.REGISTER_SUCCESS),
		                        HNStrings.Get(HNString.CLEAN_CONFIRM),
		                        null,
		                        RegsiterSuccessAlert,
		                        response);
	}

	void ShowResetPasswordAlert()
	{
		// The dialog is prefilled with the current email and has an email input. Its confirm
		// button sends the typed text to ResetEmailPassword.
		AlertDialogModule.Alert(new AlertDialogData(null, ResetPasswordAlert)
		                        {
			title = HNStrings.Get(HNString.FORGOT_PASSWORD_TIPS),
			message = email,
			cancelButtonTitle = HNStrings.Get(HNString.OK),
			confirmButtonTitle = HNStrings.Get(HNString.SSO_LOGIN_FORGET_PASSWORD),
			inputHint = HNStrings.Get(HNString.SSO_RESET_PASSWORD_INPUT_HINT),
			keyboardType = UIInput.KeyboardType.EmailAddress
		});
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.FORGET_PASSWORD, LogSystem.TUTORIAL_ACTION.SHOW, LogSystem.TUTORIAL_CLICK_TYPE.COMPLETE, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.FORGET_PASSWORD);
		}
	}

	void ShowEmailErrorAlert()
	{
		AlertDialogModule.Alert(HNStrings.Get(HNString.SSO_LOGIN_EMAIL_PASSWORD_ERROR_TITLE),
		                        HNStrings.Get(HNString.SSO_LOGIN_EMAIL_FORMAT_ERROR),
		                        null,
		                        HNStrings.Get(HNString.CLEAN_CONFIRM),
		                        ErrorAlert,
		                        null);
	}

	void ShowPasswordErrorAlert()
	{
		AlertDialogModule.Alert(HNStrings.Get(HNString.SSO_LOGIN_EMAIL_PASSWORD_ERROR_TITLE),
		                        HNStrings.Get(HNString.SSO_LOGIN_PASSWORD_FORMAT_ERROR),
		                        null,
		                        HNStrings.Get(HNString.CLEAN_CONFIRM),
		                        ErrorAlert,
		                        null);
	}

	void ShowErrorAlert(StatusInfo status)
	{
		AlertDialogModule.Alert(HNStrings.Get(HNString.SSO_LOGIN_EMAIL_PASSWORD_ERROR_TITLE),
		                        status.message,
		                        null,
		                        HNStrings.Get(HNString.CLEAN_CONFIRM),
		                        ErrorAlert,
		                        null);
	}

	//Alert Callback
	
	//Register
	public void AskRegsiterAlert(string buttonId, string inputText, object context)
	{
		// Confirming creates the account, while OK cancels and re-enables the scene.
		if (buttonId == HNStrings.Get(HNString.CLEAN_CONFIRM))
		{
			CreateAccountByEmail();
		}
		else
		{
			Enable = true;
		}
	}

	//RSuccess
	public void RegsiterSuccessAlert(string buttonId, string inputText, object context)
	{
		// Without a response as context, the login cannot be completed, so nothing happens.
		if (context == null)
		{
			return;
		}
		OnLoginSucceed(context as UserInfoResponse);
	}

	//Forgot Pwd
	public void ResetPasswordAlert(string buttonId, string inputText, object context)
	{
		// Only the forget-password button starts a reset. Any other button re-enables the scene.
		if (buttonId == HNStrings.Get(HNString.SSO_LOGIN_FORGET_PASSWORD))
		{
			ResetEmailPassword(inputText);
		} 
		else
		{
			Enable = true;
		}
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.FORGET_PASSWORD, LogSystem.TUTORIAL_ACTION.CLICK, buttonId == HNStrings.Get(HNString.SSO_LOGIN_FORGET_PASSWORD) ? LogSystem.TUTORIAL_CLICK_TYPE.RESET_PASSWORD : LogSystem.TUTORIAL_CLICK_TYPE.BACK, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.FORGET_PASSWORD, LogSystem.TUTORIAL_ACTION.CLICK, buttonId == HNStrings.Get(HNString.SSO_LOGIN_FORGET_PASSWORD) ? LogSystem.TUTORIAL_CLICK_TYPE.RESET_PASSWORD : LogSystem.TUTORIAL_CLICK_TYPE.BACK);
		}
	}

	public void ResetPasswordCompletedAlert(string buttonId, string inputText, object context)
	{
		Enable = true;
	}
	
	public void ErrorAlert(string buttonId, string inputText, object context)
	{
		Enable = true;
	}

	void EmailLoginToAnotherSSOAccount()
	{
		HappyUserServiceController.instance.Login(email, 
		                                          password,
		                                          OnAnotherAccountLoginCompleted);
	}

	void LinkEmailToAnonymousSession()
	{
		HappyUserServiceController.instance.LinkEmailToAnonymousSession(email, 
		                                                                password, 
		                                                                PlayerPrefs.GetString("ACCOUNT_SESSION_ID"),
		                                                                OnLinkCompleted);
	}

	bool UseFBEmail()
	{
		string fbEmail = AccountUtils.GetFacebookEmail();
		return (!string.IsNullOrEmpty(fbEmail)) && (fbEmail == email);
	}

	void VerifyFBEmail()
	{
		HappyUserServiceController.instance.VerifyEmailByPassword(email,
		                                                          password,
		                                                          HNFacebookConnectorWrapper.GetAccessToken(),
		                                                          OnVerifyEmailCompleted);
		// Remove the FB EMAIL key after verifying.
		PlayerPrefs.DeleteKey("FB_EMAIL");
		PlayerPrefs.Save();
	}

	void CheckEmailAvailable()
	{
		HappyUserServiceController.instance.CheckEmailAvailable(email,
		                                                        OnCheckEmailAvailableCompleted);
	}

	void LoginByEmail()
	{
		// register is reset so that OnLoginCompleted takes the plain login branch.
		register = false;
		HappyUserServiceController.instance.Login(email,
		                                          password,
		                                          OnLoginCompleted);
		if(TutorialUtils.CurrentFixedStep == 2)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP_DONE, LogSystem.TUTORIAL_ACTION.LOGIN_DIRECT, LogSystem.TUTORIAL_CLICK_TYPE.COMPLETE);
		}
	}

	void CreateAccountByEmail()
	{
		register = true;
		// The scene is blocked again here because OnCheckEmailAvailableCompleted unblocked it
		// before the register prompt was shown.
		Block();
		HappyUserServiceController.instance.CreateAccount(email,
		                                                  password,
		                                                  OnLoginCompleted);
		if(TutorialUtils.CurrentFixedStep == 2)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.WELCOME_SIGN_UP_DONE, LogSystem.TUTORIAL_ACTION.LOGIN_DIRECT, LogSystem.TUTORIAL_CLICK_TYPE.COMPLETE);
		}
	}

	void ResetEmailPassword(string resetEmail)
	{
		Block();
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.START_GAME_POPUP, LogSystem.TUTORIAL_SUBSTAGE.FORGET_PASSWORD, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.RESET_PASSWORD, false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.FORGET_PASSWORD, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.RESET_PASSWORD);
		}
		// An empty input returns without calling the server.
		if(string.IsNullOrEmpty(resetEmail))
		{
			Unblock();
			return;
		}		
		email = System.Uri.UnescapeDataString(resetEmail);
		if (string.IsNullOrEmpty(email))
		{
			Unblock();
			return;
		}
		HappyUserServiceController.instance.ResetPassword(email,
		                                                  OnResetPasswordCompleted);
	}

	//Open Scene
	public static SSOEmailLoginScene Open(IAccountEventHandler handler)
	{
		GameObject bg = Instantiate(Resources.Load("NGUI/SSO/SSOEmailLoginScene")) as GameObject;
		SSOEmailLoginScene backgroundScene = bg.GetComponent<SSOEmailLoginScene>();
		backgroundScene.handler = handler;

		// The handler is set before the push so every later callback can reach it.
		HNSceneManager.instance.PushScene(backgroundScene, HNSceneManager.SCENE_TRANSITION.ZOOMIN);
		return backgroundScene;
	}

	public void ProcessReLogin()
	{
		// This uses the same path choice as OnLoginOrRegister, but it does not validate the input,
		// block the scene or log anything.
		if (AccountUtils.HaveAnonymousSession())
		{
			LinkEmailToAnonymousSession();
		}
		else if (UseFBEmail())
		{
			VerifyFBEmail();
		}
		else
		{
			// Delete the FB_Email key when using non-FB Email.
			PlayerPrefs.DeleteKey("FB_EMAIL");
			PlayerPrefs.Save();
			CheckEmailAvailable();
		}
	}
}
