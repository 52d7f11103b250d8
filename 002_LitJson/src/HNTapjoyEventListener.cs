/*
 * Listens to the Tapjoy plugin's static events while this component lives: it subscribes in Start
 * and unsubscribes in OnDestroy. Most handlers just print their event. Fetched full-screen and
 * daily-reward ads are shown at once, and earned points trigger the plugin's default alert.
 * Fetched display ads are shown only while no Tapjoy view is open, which a flag tracks through the
 * view open and close events.
 */
using UnityEngine;

public class HNTapjoyEventListener : MonoBehaviour {
    
    /// <summary>
    /// True from viewOpened until viewClosed. While it is true, HandleGetDisplayAdSucceeded does
    /// not show the display ad.
    /// </summary>
    private bool openingFullScreenAd = false;
    
    void Start()
    {
        print("Awaking and adding Tapjoy Events");
        // The events are static, so each handler added here must be removed in OnDestroy, or the
        // plugin would keep calling a destroyed component.
        TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
        TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
        TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
        TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
        TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
        TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
        TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
        TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
        TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
        TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
        TapjoyPlugin.getDailyRewardAdSucceeded += HandleGetDailyRewardAdSucceeded;
        TapjoyPlugin.getDailyRewardAdFailed += HandleGetDailyRewardAdFailed;
        TapjoyPlugin.getDisplayAdSucceeded += HandleGetDisplayAdSucceeded;
        TapjoyPlugin.getDisplayAdFailed += HandleGetDisplayAdFailed;
        TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
        TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
        TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
        TapjoyPlugin.viewOpened += HandleViewOpened;
        TapjoyPlugin.viewClosed += HandleViewClosed;
    }

    void OnDestroy()
    {
        print("Disabling and removing Tapjoy Events");
        // Must mirror the Start list exactly, because a handler missing here stays attached to the
        // static event after this object is gone.
        TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
        TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
        TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
        TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
        TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
        TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
        TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
        TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
        TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
        TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
        TapjoyPlugin.getDailyRewardAdSucceeded -= HandleGetDailyRewardAdSucceeded;
        TapjoyPlugin.getDailyRewardAdFailed -= HandleGetDailyRewardAdFailed;
        TapjoyPlugin.getDisplayAdSucceeded -= HandleGetDisplayAdSucceeded;
        TapjoyPlugin.getDisplayAdFailed -= HandleGetDisplayAdFailed;
        TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
        TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
        TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
        TapjoyPlugin.viewOpened -= HandleViewOpened;
        TapjoyPlugin.viewClosed -= HandleViewClosed;
    }

    public void HandleTapjoyConnectSuccess()
    {
        print("HandleTapjoyConnectSuccess");
    }

    public void HandleTapjoyConnectFailed()
    {
        print("HandleTapjoyConnectFailed");
    }

    private void HandleGetTapPointsSucceeded(int points)
    {
        print("HandleGetTapPointsSucceeded: " + points);
    }

    public void HandleGetTapPointsFailed()
    {
        print("HandleGetTapPointsFailed");
    }

    public void HandleSpendTapPointsSucceeded(int points)
    {
        print("HandleSpendTapPointsSucceeded: " + points);
    }

    public void HandleSpendTapPointsFailed()
    {
        print("HandleSpendTapPointsFailed");
    }

    public void HandleAwardTapPointsSucceeded()
    {
        print("HandleAwardTapPointsSucceeded");
    }

    public void HandleAwardTapPointsFailed()
    {
        print("HandleAwardTapPointsFailed");
    }

    public void HandleTapPointsEarned(int points)
    {
        print("CurrencyEarned: " + points);
        // Shows the plugin's own alert for the earned amount, and no in-game currency changes
        // here.
        TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
    }

    public void HandleGetFullScreenAdSucceeded()
    {
        print("HandleGetFullScreenAdSucceeded");
        // Shows the ad as soon as it is fetched, without checking openingFullScreenAd.
        TapjoyPlugin.ShowFullScreenAd();
    }

    public void HandleGetFullScreenAdFailed()
    {
        print("HandleGetFullScreenAdFailed");
    }

    public void HandleGetDailyRewardAdSucceeded()
    {
        print("HandleGetDailyRewardAdSucceeded");
        // Same pattern as the full-screen ad: a successful fetch leads straight to display.
        TapjoyPlugin.ShowDailyRewardAd();
    }

    public void HandleGetDailyRewardAdFailed()
    {
        print("HandleGetDailyRewardAdFailed");
    }

    public void HandleGetDisplayAdSucceeded()
    {
        print("HandleGetDisplayAdSucceeded");
        // If a full-screen view is open (flag true) when a display ad arrives, the ad is not
        // shown. After viewClosed, the next fetched display ad is shown.
        if (!openingFullScreenAd)
        {
            TapjoyPlugin.ShowDisplayAd();
        }
    }

    public void HandleGetDisplayAdFailed()
    {
        print("HandleGetDisplayAdFailed");
    }

    public void HandleVideoAdStarted()
    {
        print("HandleVideoAdStarted");
    }

    /// <summary>
    /// Video start, failure and completion are only logged, and no reward or state change follows
    /// here.
    /// </summary>
    public void HandleVideoAdFailed()
    {
        print("HandleVideoAdFailed");
    }

    public void HandleVideoAdCompleted()
    {
        print("HandleVideoAdCompleted");
    }

    public void HandleViewOpened(TapjoyViewType viewType)
    {
        print("HandleViewOpened of view type " + viewType);
        // Set for any view type, not only full-screen ads.
        openingFullScreenAd = true;
    }

    public void HandleViewClosed(TapjoyViewType viewType)
    {
        print("HandleViewClosed of view type " + viewType);
        // Cleared for any view type, so closing one view re-enables display ads even if another is
        // still open.
        openingFullScreenAd = false;
    }
}
