/*
 * Connects Tapjoy when enableTapjoy is set, and reports milestone actions and offer-wall requests.
 * Init attaches the controller and its event listener once. Awake names this GameObject as the
 * plugin's callback target and requests a connection with the configured app id and secret key.
 */
using UnityEngine;

public class HNTapjoyController : HNAdsBaseController
{
    public static HNTapjoyController instance;

    public void Awake()
    {
		instance = this;
        TapjoyPlugin.SetCallbackHandler(gameObject.name);

		TapjoyPlugin.RequestTapjoyConnect(AppController.instance.GetStringConfig("tapjoyAppId"), 
			AppController.instance.GetStringConfig("tapjoyAppSecretKey"));
    }

    public void CompleteRegistration()
    {
		string regActionId = AppController.instance.GetStringConfig("tapjoyRegistrationActionId");
        // Each milestone method skips the call when its action id is missing or empty in config.
        if (!string.IsNullOrEmpty(regActionId))
        {
            TapjoyPlugin.ActionComplete(regActionId);
        }
    }

    public void ReachToLevel2()
    {
		string level2ActionId = AppController.instance.GetStringConfig("tapjoyLevel2ActionId");
        if (!string.IsNullOrEmpty(level2ActionId))
        {
            TapjoyPlugin.ActionComplete(level2ActionId);
        }
    }

    public void FinishTutorial()
    {
		string finishTutorialActionId = AppController.instance.GetStringConfig("tapjoyFinishTutorialActionId");
        if (!string.IsNullOrEmpty(finishTutorialActionId))
        {
            TapjoyPlugin.ActionComplete(finishTutorialActionId);
        }
    }

    public void ShowOffers(string playerId)
    {
		if (!Enabled ("enableTapjoyOffers"))
			return;
        // The user id is set before ShowOffers, so the wall opens for the given player.
        TapjoyPlugin.SetUserID(playerId);
        TapjoyPlugin.ShowOffers();
    }

    public void ShowVideos()
    {
		if (!Enabled ("enableTapjoyOffers"))
			return;
        // Only sets the user id from the current player, who must already be loaded.
        TapjoyPlugin.SetUserID(UserContext.instance.me.Id.ToString());
    }

    public static void Init(GameObject go)
    {
		if (!Enabled ("enableTapjoy"))
			return;
        if (instance == null)
        {
            go.AddComponent<HNTapjoyController>();
            go.AddComponent<HNTapjoyEventListener>();
        }
    }
}
