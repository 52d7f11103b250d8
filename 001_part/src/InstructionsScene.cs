/*
 * Shows the FAQ and help site in an embedded web view and acts on messages the page sends back.
 * Start clears cached reward and duel state, loads a URL chosen by platform and language, and
 * marks the player busy until the scene is destroyed. Page messages can open an external browser,
 * open one after fetching a session token, compose a support mail, or return to the pre-saloon
 * scene.
 */
using System;
using UnityEngine;

public class InstructionsScene : HN3DScene {

    WebViewObject webviewObject;
    string accountToken = string.Empty;
    string ssoUrl = string.Empty;

    void Start()
    {
        // disable cached reward when start instructions
        if (UserContext.instance != null)
        {
            UserContext.instance.needToPlayRewardAnim = false;
            UserContext.instance.cachedDuelResultMessage = null;
        }

        // clear the last duel info
        DuelContext.instance = null;
        LoadWebview();

        HNPlayerStateManager.MarkBusy();
    }

    void LoadWebview()
    {
        webviewObject = (new GameObject("WebviewObject")).AddComponent<WebViewObject>();
        webviewObject.Init(CallbackFromJS);
        webviewObject.LoadURL(GetURL());
        webviewObject.SetVisibility(true);
    }

    #region Load SSO Website
    void GetSessionToken()
    {
        // The stored account session id is used to request a token; the result is handled in
        // GetSessionTokenFinished.
        string accountId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
        HappyUserServiceController.instance.GetSessionToken(accountId, GetSessionTokenFinished);
    }

    void GetSessionTokenFinished(TokenResponse response)
    {
        var status = response.Status;
        if (status.status_code == StatusInfo.SUCCESS)
        {
            TokenInfo token = response.Token;
            accountToken = token.token;
        }
        // with token or not, always load SSO website
        LoadSSOWebsite();
    }

    void LoadSSOWebsite()
    {
        // There is nothing to open unless a browser_sso message set ssoUrl.
        if (string.IsNullOrEmpty(ssoUrl))
            return;

        if (!string.IsNullOrEmpty(accountToken))
            ssoUrl += "&sso_token_id=" + accountToken;

        OpenBrowser(ssoUrl);

        // Both fields are cleared so a later request does not reuse this URL or token.
        ssoUrl = string.Empty;
        accountToken = string.Empty;
    }
    #endregion

    void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
    }

    string GetURL()
    {
        string url = AppController.instance.GetStringConfig("faqHttpUrl");

        // The platform folder and the language are appended directly, so the configured base must
        // end with a separator; e.g. a base ending in "faq/" on Android with language "en" ends in
        // "faq/android/en".
        if (Application.platform == RuntimePlatform.Android)
            url += "android/";
        else
            url += "ios/";

        url += UserContext.GetUserLanguage();
        HNDebug.Log("********** Instrunctions Open webview with URL: " + url);
        return url;
    }

    void CallbackFromJS(string msg)
    {
        HNDebug.Log("------- Callback from js ------- : "+msg);
        // Prefixes are checked in order; "browser:" and "browser_sso:" are stripped to leave the
        // URL, while a "mailto:" message is passed on whole.
        if (msg.StartsWith("browser:"))
        {
            OpenBrowser(msg.Replace("browser:", string.Empty));
        }
        else if (msg.StartsWith("browser_sso:"))
        {
            ssoUrl = msg.Replace("browser_sso:", string.Empty);
            GetSessionToken();
        }
        else if (msg.StartsWith("mailto:"))
        {
            MailToSupport(msg);
        }
        else if (msg.Equals("onBack"))
        {
            OnBack();
        }
    }

    public void OnBack()
    {
		HNSceneManager.instance.LoadLevel("PreSaloonScene");
    }

    void OpenBrowser(string url)
    {
        string logUrl = url;
        // The logged copy stops at the token parameter so the token is not written to the log; the
        // full URL is still opened.
        int tokenIdx = url.IndexOf("&sso_token_id=");
        if (tokenIdx >= 0)
            logUrl = url.Substring(0, tokenIdx);
        HNDebug.Log("**********  InstructionsScene Open Browser with URL: "+logUrl);
        Application.OpenURL(url);
    }

    void MailToSupport(string url)
    {
        HNPlayer me = UserContext.instance.me;
        // With no current player the mailto URL opens as received; otherwise a subject and body
        // are filled from player and device info and escaped for use in the URL.
        if (me != null)
        {
            string subject = string.Format(HNStrings.Get(HNString.SUPPORT_MAIL_BODY_TITLE), me.Name, me.Hn_id);
            string body = string.Format(HNStrings.Get(HNString.SUPPORT_MAIL_BODY_CONTENT),
                                        me.Hn_id, HNToolsController.DeviceId, me.Name, Settings.AppId,
                                        Settings.AppVersion, SystemInfo.deviceModel, HNToolsController.OsVersion,
                                        HNToolsController.AndroidId, HNToolsController.AndroidTelephonyId);
            subject = Uri.EscapeDataString(subject);
            body = Uri.EscapeDataString(body);

            url = string.Format("{0}?&subject={1}&body={2}", url, subject, body);
        }
        Application.OpenURL(url);
    }
	
	public static void Open()
	{
		HNSceneManager.instance.LoadLevel("InstructionsScene");
	}

}
