// Stand-in for the Tapjoy Unity plug-in (offer wall, ads and tap points; the repo holds its
// TapjoyViewType). There is no Tapjoy service here: a connect request fails at once, the offer
// wall opens empty and closes at once, ads never show, and no points are ever got, spent, awarded
// or earned, so the other events are never raised.
using System;

#pragma warning disable 67

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action getDailyRewardAdSucceeded;
	public static event Action getDailyRewardAdFailed;
	public static event Action getDisplayAdSucceeded;
	public static event Action getDisplayAdFailed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;

	public static void SetCallbackHandler(string handlerName)
	{
	}

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		if (connectCallFailed != null)
		{
			connectCallFailed();
		}
	}

	public static void SetUserID(string userId)
	{
	}

	public static void ActionComplete(string actionId)
	{
	}

	public static void ShowOffers()
	{
		viewOpened?.Invoke(TapjoyViewType.OFFERWALL);
		viewClosed?.Invoke(TapjoyViewType.OFFERWALL);
	}

	public static void ShowDefaultEarnedCurrencyAlert()
	{
	}

	public static void ShowFullScreenAd()
	{
	}

	public static void ShowDailyRewardAd()
	{
	}

	public static void ShowDisplayAd()
	{
	}
}
