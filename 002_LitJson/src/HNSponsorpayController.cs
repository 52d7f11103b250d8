/*
 * Runs the SponsorPay offer wall and rewarded video for the current player when enableSponsorpay
 * is set. Init attaches this component once. Its Awake adds the plugin behaviour and starts a
 * coroutine that waits for the player, subscribes the handlers below, then starts the SDK with the
 * player's id. The response and error handlers clear the video-request fields and unblock the
 * current scene, then either start the video or show a no-video dialog. A finished video or offer
 * wall restarts the street ambience.
 */
using System.Collections;
using UnityEngine;

public class HNSponsorpayController : HNAdsBaseController
{
	public static HNSponsorpayController instance;

	/// <summary>
	/// Both video handlers set this to -1 to mark that no request is pending.
	/// </summary>
	public float videoWaitTimer = -1;
	/// <summary>
	/// If this is true when a response arrives, the video is discarded and the timeout dialog is
	/// shown. Both handlers reset it to false.
	/// </summary>
	public bool shouldAbortVideo = false;
	public bool isWatingForVideo = false;
	/// <summary>
	/// Starts at InitTimeOut (10) in Awake and drops to 5 after a native SDK exception.
	/// </summary>
	public static float FixedTimeOut;
	public SponsorPay.SponsorPayPlugin sponsorPayPlugin;
	public static readonly float InitTimeOut = 10;
	public void Awake()
	{
		instance = this;
		gameObject.AddComponent<SponsorPayPluginMonoBehaviour>();
		StartCoroutine (WaitForUserContext ());
		FixedTimeOut = InitTimeOut;
	}

	IEnumerator WaitForUserContext()
	{
		// Polls once per second because the SDK start needs the player's Id. The plugin instance
		// is read only after that.
		while (UserContext.instance==null || UserContext.instance.me == null) 
		{
			yield return new WaitForSeconds(1);
		}
		sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
		sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;
		sponsorPayPlugin.OnOfferWallResultReceived += OnOfferWallResultReceived;
		sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
		sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
		sponsorPayPlugin.OnBrandEngageResultReceived += OnBrandEngageResultReceived;
		sponsorPayPlugin.OnDeltaOfCoinsReceived += OnDeltaOfCoinsReceived;
		sponsorPayPlugin.OnDeltaOfCoinsRequestFailed += OnDeltaOfCoinsRequestFailed;
		
		
		// Runs after every subscription above, with the app id, the player's Id as text and the
		// secret token, all from config.
		sponsorPayPlugin.Start(AppController.instance.GetStringConfig("sponsorpayAppId"), UserContext.instance.me.Id.ToString(), AppController.instance.GetStringConfig("sponsorpayAppSecretToken"));
	}

	public void OnDeltaOfCoinsReceived(double deltaOfCoins, string transactionId)
	{
		HNDebug.Log("SP  OnDeltaOfCoinsReceived : toId " + transactionId + " coins " + deltaOfCoins);
	}
	/// <summary>
	/// This event is called when the SDK detected an error while requesting the delta of coins
	/// </summary>
	public void OnDeltaOfCoinsRequestFailed(SponsorPay.RequestError error)
	{
		HNDebug.Log("SP OnDeltaOfCoinsRequestFailed " + error.Message );
	}

	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		LogSystem.LogDebugPurposes("none", "message from native exception received from SDK" + message);
		HNDebug.Log("SP OnNativeExceptionReceivedFromSDK " + message );
		FixedTimeOut = 5;
	}
	
	public void OnSPBrandEngageResponseReceived(bool offersAvailable)
    {
		HNDebug.Log("!! SP OnSPBrandEngageResponseReceived available? " + offersAvailable);
        // Runs on every response, whether or not the video plays, so no branch leaves the scene
        // blocked.
        HNSceneManager.instance.currentScene.Unblock();
        this.isWatingForVideo = false;
		this.videoWaitTimer = -1;
		// If offersAvailable is true and there is no abort, the video starts. If it is false, the
		// dialog shows with timeout false. An earlier abort ignores offersAvailable.
		if(shouldAbortVideo == false){
			if (offersAvailable){
				SponsorPayPluginMonoBehaviour.PluginInstance.StartBrandEngage ();
			}
			else{
				HNDebug.Log ("!! SP No offers available for SponsorPay");
				showNoVideoAlert (false);
			}
		}
		else{// VIDEO WAITED FOR TOO LONG
			HNDebug.Log ("!! SP I've been waiting for the ad for TOO LONG. The video is aborted");
			shouldAbortVideo = false;
			showNoVideoAlert (true);
		}
    }
	
	public void OnSPBrandEngageErrorReceived(string message){
		HNSceneManager.instance.currentScene.Unblock();
		this.isWatingForVideo = false;
		this.videoWaitTimer = -1;
		showNoVideoAlert (this.shouldAbortVideo);
		this.shouldAbortVideo = false;
		HNDebug.Log("!! SP Video Error Received: " + message);
	}

	public void OnBrandEngageResultReceived(string message)
    {
		HNDebug.Log("!! SP OnBrandEngageResultReceived: " + message);
		if(!SaloonAudioController.instance.isPlayingStreetNoise())
            SaloonAudioController.instance.PlayStreetNoise();
    }
	
	public void OnOfferWallResultReceived(string message)
	{
		HNDebug.Log("!! SP Offerwall result received: " + message);
		if(!SaloonAudioController.instance.isPlayingStreetNoise())
            SaloonAudioController.instance.PlayStreetNoise();
	}

	public void OnStart()
    {
    }
	
	public void OnStop()
    {
    }
	
	/// <summary>
	/// sponsorPayPlugin is assigned only when WaitForUserContext finishes, so these removals are
	/// skipped until that has happened.
	/// </summary>
	public void OnQuit()
    {
		if (!Enabled ("enableSponsorpay") || sponsorPayPlugin == null)
			return;
		sponsorPayPlugin.OnNativeExceptionReceived -= OnNativeExceptionReceivedFromSDK;
		sponsorPayPlugin.OnOfferWallResultReceived -= OnOfferWallResultReceived;
		sponsorPayPlugin.OnBrandEngageRequestResponseReceived -= OnSPBrandEngageResponseReceived;
		sponsorPayPlugin.OnBrandEngageRequestErrorReceived -= OnSPBrandEngageErrorReceived;
		sponsorPayPlugin.OnBrandEngageResultReceived -= OnBrandEngageResultReceived;
		sponsorPayPlugin.OnDeltaOfCoinsReceived -= OnDeltaOfCoinsReceived;
		sponsorPayPlugin.OnDeltaOfCoinsRequestFailed -= OnDeltaOfCoinsRequestFailed;
	}

    public static void Init(GameObject go)
    {
		if (!Enabled ("enableSponsorpay"))
			return;
        // A second Init reaches OnStart, which does nothing here.
        if (instance == null)
        {
            go.AddComponent<HNSponsorpayController>();

        }
        else
        {
            instance.OnStart();
        }
    }

	/// <summary>
	/// The dialog has only a cancel button, and timeout does not change its text.
	/// </summary>
	public void showNoVideoAlert(bool timeout)
	{
		AlertDialogModule.Alert (new AlertDialogData (null, null){ confirmButtonTitle = null,
			cancelButtonTitle = HNStrings.Get (HNString.FREEDIAMONDS_NOVIDEO_OK),
			
			message = HNStrings.Get (HNString.FREEDIAMONDS_NOVIDEO_DESC),	
			title = HNStrings.Get (HNString.FREEDIAMONDS_NOVIDEO_TITLE),
			buttonLayout = TDIALOG_STYLE.LONG_BUTTONS});
			
		if(!SaloonAudioController.instance.isPlayingStreetNoise())
				SaloonAudioController.instance.PlayStreetNoise();
		}
}
