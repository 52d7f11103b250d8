/*
 * Drives Facebook sign-in against the game's account service. A static wrapper picks a connector
 * type from the running platform, creates one shared instance on first use, and forwards every
 * call to it; Init gives that instance the event handler that receives outcomes. After the
 * platform login succeeds, DidFinishLogin fetches the user's profile, caches the email in
 * PlayerPrefs, and then either links the Facebook token to an existing anonymous session or logs
 * in with it. Server status codes then lead to handler callbacks, a second login when the account
 * is already linked elsewhere, or alert dialogs whose buttons end the flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class HNFacebookConnectorBase
{
    /// <summary>
    /// Receives the outcome callbacks; every use below is null-checked, so without a handler the
    /// flow still runs but reports to no one.
    /// </summary>
    public IAccountEventHandler handler;
     
    /// <summary>
    /// Static, so it is shared by every connector instance; DidGetMyInfo clears it at the end of a
    /// successful profile fetch.
    /// </summary>
    protected static bool shouldCheckLaunchUrl = false;

    public virtual void StartLogin()
    {

    }
    
    public virtual void StartLogout()
    {
        
    }
    
    /// <summary>
    /// Base answer is false; platform subclasses may override this.
    /// </summary>
    public virtual bool OpenedFromFacebook()
    {
        return false;
    }

    public virtual void FinishedLaunchFacebook()
    {

    }

    /// <summary>
    /// Base token is empty; the login and link requests below send whatever the wrapper's
    /// GetAccessToken returns.
    /// </summary>
    public virtual string GetAccessToken()
    {
        return string.Empty;
    }
    
    public virtual void DidFinishLogin()
    {
        HNDebug.Log("==========DidFinishLogin==========");
        // The profile lookup is asynchronous; its result comes back as (error, info) to
        // DidGetMyInfo, which continues the flow.
        Facebook.instance.graphRequest("me", DidGetMyInfo);
    }

    public virtual void DidLoginFailed()
    {
        HNDebug.Log("==========DidLoginFailed==========");

        if (handler != null)
        {
            handler.FacebookLoginSSOFailed();
        }
    }

    protected void DidGetMyInfo(string error, object info)
    {
        HNDebug.Log("==========DidGetMyInfo==========");
        // Either a non-empty error or a null info counts as failure, e.g. an empty error with null
        // info still reports FacebookLoginSSOFailed and stops here.
        if (!string.IsNullOrEmpty(error) || info == null)
        {
            HNDebug.Log("==========DidGetMyInfo==========" + error);
            if (handler != null)
            {
                handler.FacebookLoginSSOFailed();
            }
            return;
        }
        else
        {
            // The profile may arrive as a generic dictionary or a Hashtable; both are handled the
            // same way, and when there is no email key or info is neither type the flow simply
            // goes on without caching an email.
            if (info is Dictionary<string, object>)
            {
                Dictionary<string, object> infoDict = info as Dictionary<string, object>;

                if (infoDict.ContainsKey("email"))
                {
                    string email = infoDict["email"] as string;
                    PlayerPrefs.SetString("FB_EMAIL", email);
                    PlayerPrefs.Save();
                }
            }
            else if (info is Hashtable)
            {
                Hashtable infoDict = info as Hashtable;

                if (infoDict.ContainsKey("email"))
                {
                    Hashtable ht = info as Hashtable;
                    string email = ht["email"] as string;
                    PlayerPrefs.SetString("FB_EMAIL", email);
                    PlayerPrefs.Save();
                }
            }
        }

        HNDebug.Log("==========DidFinishFBLogin==========" + PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON"));
        // The current scene, if there is one, is switched off before the server request goes out;
        // nothing in this class turns it back on.
        if (HNSceneManager.instance.currentScene != null)
        {
            HNSceneManager.instance.currentScene.Enable = false;
        }

        // An existing anonymous session is upgraded by linking the token to it; without one, a
        // fresh login by token is made instead.
        if (AccountUtils.HaveAnonymousSession())
        {
            LinkFBToAnonymousSession();
        }
        else
        {
            LoginByFB();
        }

        shouldCheckLaunchUrl = false;
    }

    /// <summary>
    /// Handles the link reply: success clears the anonymous state, an already-linked account
    /// triggers a login to that other account, email verification opens the verify prompt, and any
    /// other code shows the server's message.
    /// </summary>
    protected void OnLinkCompleted(BaseResponse response)
    {
        StatusInfo status = response.Status;

        HNDebug.Log("====OnLinkCompleted===status code======="+status.status_code);
        if (status.status_code == StatusInfo.SUCCESS)
        {
            LinkFBSucceed();
        }
        else if (status.status_code == StatusInfo.FACEBOOK_ALREADY_LINKED)
        {
            FBLoginToAnotherSSOAccount();
        }
        else if (status.status_code == StatusInfo.EMAIL_NEEDS_VERIFICATION) // "need verify email"
        {
            HNDebug.Log(string.Format("Failed to login sso by facebook, status_code:{0}, {1}", status.status_code, status.message));
            VerifyEmail();
        }
        else
        {
            ShowErrorAlert(status);
        }
    }

    /// <summary>
    /// The other account's session id is stored under NEW_ACCOUNT_SESSION_ID, leaving
    /// ACCOUNT_SESSION_ID as it is; the handler is then told through ReplaceSSOAccount.
    /// </summary>
    protected void OnAnotherAccountLoginSSOCompleted(UserInfoResponse response)
    {
        StatusInfo status = response.Status;

        HNDebug.Log("====OnAnotherAccountLoginSSOCompleted===status code======="+status.status_code);
        if (status.status_code == StatusInfo.SUCCESS)
        {
            ServiceContext context = response.Context;
            // Only whether a session id exists is logged, never its value.
            HNDebug.Log("===another sessionid==" + (string.IsNullOrEmpty(context.session_id) ? string.Empty : "<set>"));
            PlayerPrefs.SetString("NEW_ACCOUNT_SESSION_ID", context.session_id);
            if (handler != null)
            {
                handler.ReplaceSSOAccount();
            }
        }
        else if (status.status_code == StatusInfo.EMAIL_NEEDS_VERIFICATION) // "need verify email"
        {
            VerifyEmail();
        }
        else
        {
            ShowErrorAlert(status);
        }
    }
    
    protected void OnLoginSSOCompleted(UserInfoResponse response)
    {
        StatusInfo status = response.Status;

        HNDebug.Log("====OnLoginSSOCompleted===status code======="+status.status_code);
        // Tutorial logging happens only at fixed step 2, recording SUCCESS or FAIL from the status
        // code.
        if( TutorialUtils.CurrentFixedStep == 2 )
            LogSystem.LogTutorialStage( LogSystem.TUTORIAL_SUBSTAGE.SSO_LOGIN, status.status_code == StatusInfo.SUCCESS ?LogSystem.TUTORIAL_ACTION.SUCCESS:LogSystem.TUTORIAL_ACTION.FAIL );
        if (status.status_code == StatusInfo.SUCCESS)
        {
            OnLoginSSOSucceeded(response);
        }
        else if (status.status_code == StatusInfo.EMAIL_NEEDS_VERIFICATION)  // "need verify email"
        {
            VerifyEmail();
        }
        else
        {
            ShowErrorAlert(status);
        }
    }

    protected void OnLoginSSOSucceeded(UserInfoResponse response)
    {
        ServiceContext context = response.Context;
        
        // The session id is saved before UpdateFBInfo runs, so it is kept even if reading the
        // session data fails.
        PlayerPrefs.SetString("ACCOUNT_SESSION_ID", context.session_id);
        HNDebug.Log("===sessionid==" + (string.IsNullOrEmpty(context.session_id) ? string.Empty : "<set>"));
        
        Hashtable sessionData = context.custom_session_data;
        
        UpdateFBInfo(sessionData);
        
        if (handler != null)
        {
            handler.LoginSSOSucceed();
        }
    }

    private void LinkFBToAnonymousSession()
    {
        // Sends the current token together with the stored anonymous session id; OnLinkCompleted
        // receives the reply.
        HappyUserServiceController.instance.LinkFBToAnonymousSession(HNFacebookConnectorWrapper.GetAccessToken(), PlayerPrefs.GetString("ACCOUNT_SESSION_ID"), OnLinkCompleted);
    }

    private void LoginByFB()
    {
        HappyUserServiceController.instance.LoginByFB(HNFacebookConnectorWrapper.GetAccessToken(), OnLoginSSOCompleted);
        if( TutorialUtils.CurrentFixedStep == 2 )
            LogSystem.LogTutorialStage( LogSystem.TUTORIAL_SUBSTAGE.SSO_LOGIN, LogSystem.TUTORIAL_ACTION.REQUEST );
    }

    private void LinkFBSucceed()
    {
        // Clears the anonymous marker both in PlayerPrefs and in the in-memory UserContext so the
        // two agree.
        PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
        PlayerPrefs.Save();
        if (UserContext.instance != null)
        {
            UserContext.instance.accountSessionIsAnonymous = false;
        }

        if (handler != null)
        {
            handler.LinkSSOSucceed();
        }
    }

    private void FBLoginToAnotherSSOAccount()
    {
        // Uses the same token as the link attempt, but routes the reply to
        // OnAnotherAccountLoginSSOCompleted.
        HappyUserServiceController.instance.LoginByFB(HNFacebookConnectorWrapper.GetAccessToken(), OnAnotherAccountLoginSSOCompleted);
    }
    
    private void VerifyEmail()
    {
        ShowAskVerifyEmailAlert();
    }

    private void UpdateFBInfo(Hashtable sessionData)
    {
        string fbToken = (string)sessionData["facebook_access_token"];
        // Requires facebook_expiration to be present and boxed as a double, since the direct unbox
        // of a missing key or another numeric type throws; the server timestamp is converted to
        // local time through the current socket.
        double expires = SocketsManager.instance.curSocket.ConvertToLocalTime((double)sessionData["facebook_expiration"]);

        UserContext.SaveFBAccessInfo(fbToken, expires);

        HNDebug.Log("===token==" + (string.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken()) ? string.Empty : "<set>"));
        HNDebug.Log("===expires==" + PlayerPrefs.GetString("FB_EXPIRE_DATE"));

        PlayerPrefs.Save();
    }

	private void ShowAskVerifyEmailAlert()
	{
		// Offers Cancel and OK; AskVerifyEmailAlert decides from the button id which handler
		// callback runs.
		AlertDialogModule.Alert( HNStrings.Get(HNString.FAIL),
		                        HNStrings.Get(HNString.EMAIL_ALREADY_REGISTERED),
		                        HNStrings.Get(HNString.CANCEL),
		                        HNStrings.Get(HNString.OK),
		                        AskVerifyEmailAlert,
                                null);
	}
    
    private void ShowErrorAlert(StatusInfo status)
    {
		// Shows the server's status message with only an OK button; ErrorAlert then clears the
		// cached email and reports failure.
		AlertDialogModule.Alert( HNStrings.Get(HNString.FAIL),
        						 status.message,
        						 null,
		                         HNStrings.Get(HNString.OK),
        						 ErrorAlert,
                                 null);
	}

	private void AskVerifyEmailAlert(string buttonId, string inputText, object context)
	{
        if (handler == null)
        {
            return;
        }

		// The button id is compared with the localized OK text, so any other id, Cancel included,
		// counts as a failed login.
		if (buttonId == HNStrings.Get(HNString.OK))
		{
			handler.VerifyFacebookEmail();
		}
		else
		{
			handler.FacebookLoginSSOFailed();
		}
	}
    
	private void ErrorAlert(string buttonId, string inputText, object context)
	{
        // Removes the email cached by DidGetMyInfo before failure is reported.
        PlayerPrefs.DeleteKey("FB_EMAIL");
        PlayerPrefs.Save();
        
        if (handler != null)
        {
            handler.FacebookLoginSSOFailed();
        }
	}
}

/// <summary>
/// Used everywhere but iPhone and Android: login, logout and token requests only log a warning, and
/// the token is empty.
/// </summary>
public class HNFacebookConnectorEditor : HNFacebookConnectorBase
{
    public override void StartLogin()
    {
        PrintWarning();
    }
    
    public override void StartLogout()
    {
        PrintWarning();
    }
    
    public override string GetAccessToken()
    {
        PrintWarning();
        return string.Empty;
    }

    /// <summary>
    /// Static so that the wrapper can call it through reflection without needing an instance.
    /// </summary>
    public static void StartStaticLogout()
    {
        PrintWarning();
    }

    // private
    
    private static void PrintWarning()
    {
        HNDebug.LogWarning("Editor doesn't support facebook connection");
    }
}

/// <summary>
/// Overrides nothing, so on iPhone every call gets the base defaults.
/// </summary>
public class HNFacebookConnectorIOS : HNFacebookConnectorBase
{
}

public class HNFacebookConnectorWrapper
{
    /// <summary>
    /// Creates the shared connector if needed and sets its handler; calling this before starting a
    /// login lets results reach the handler.
    /// </summary>
    public static void Init(IAccountEventHandler handler)
    {
        HNFacebookConnectorBase cn = connector;
        cn.handler = handler;
    }
    
    public static bool OpenedFromFacebook()
    {
        return connector.OpenedFromFacebook();
    }

    public static void StartLogin()
    {
        connector.StartLogin();
    }

    public static void DidFinishLogin()
    {
        connector.DidFinishLogin();
    }

    /// <summary>
    /// The connector's own failure path notifies the handler, and the wrapper then also shows a
    /// notice alert.
    /// </summary>
    public static void DidLoginFailed()
    {
        connector.DidLoginFailed();
        AlertDialogModule.Alert(HNStrings.Get(HNString.NOTICE_TITLE),
                                HNStrings.Get(HNString.UPDATE_FACEBOOK_NOTICE),
                                null,
                                HNStrings.Get(HNString.OK),
                                null, null);
    }

    public static void StartLogout()
    {
        connector.StartLogout();
    }

    public static void StartStaticLogout()
    {
        // Looks up a public method by name on the chosen type and calls it with a null target,
        // which suits a static method; if the type has no such method, nothing happens.
        System.Reflection.MethodInfo mi = _connectorClass.GetMethod("StartStaticLogout");
        if (mi != null)
        {
            mi.Invoke(null, null);
        }
    }
    
    public static string GetAccessToken()
    {
        return connector.GetAccessToken();
    }

    public static void FinishedLaunchFacebook()
    {
        connector.FinishedLaunchFacebook();
    }

    // initialize
    
    static HNFacebookConnectorWrapper()
    {
        // Any platform other than iPhone or Android, the editor and desktop included, gets the
        // editor connector.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _connectorClass = typeof(HNFacebookConnectorIOS);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            _connectorClass = typeof(HNFacebookConnectorAndroid);
        }
        else
        {
            _connectorClass = typeof(HNFacebookConnectorEditor);
        }
    }

    // private
    
    private static Type _connectorClass;
    private static HNFacebookConnectorBase _connector;
    private static HNFacebookConnectorBase connector
    {
        get
        {
            if (_connector == null)
            {
                // Built once on first use through the parameterless constructor, then reused by
                // every wrapper call.
                _connector = Activator.CreateInstance(_connectorClass) as HNFacebookConnectorBase;
            }

            return _connector;
        }
    }
}
