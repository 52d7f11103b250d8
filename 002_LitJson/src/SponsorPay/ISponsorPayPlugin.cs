/*
 * Contract a SponsorPay binding implements: start with app, user and token, then report actions,
 * and request or show offer walls, coin updates, Brand Engage offers and interstitials.
 */
namespace SponsorPay
{
	public interface ISponsorPayPlugin
	{
		void Start(string appId, string userId, string securityToken);
		
		void ReportActionCompletion(string actionId);
		
		void LaunchOfferWall(string currencyName);
		
		/// <summary>
		/// This overload takes no currency name, unlike the one below.
		/// </summary>
		void RequestNewCoins();
		void RequestNewCoins(string currencyName);
		void ShowVCSNotifications(bool showNotification);
		
		void RequestBrandEngageOffers(string currencyName, bool queryVCS);
		void StartBrandEngage();
		void ShowBrandEngageRewardNotification(bool showNotification);
		
		void RequestInterstitialAds();
		void ShowInterstitialAd();
		
		void EnableLogging(bool shouldEnableLogging);
	}
}
