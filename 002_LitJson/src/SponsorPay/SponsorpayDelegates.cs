/*
 * Callback signatures for SponsorPay events: native exceptions, request errors, coin updates, and
 * results from the offer wall, Brand Engage and interstitials, each receiving the status value or
 * message reported for that event.
 */
namespace SponsorPay
{
	public delegate void NativeExceptionHandler(string message);
	public delegate void ErrorHandler(RequestError error);
	
	/// <summary>
	/// Receives the change in coins as a double, together with its transaction id.
	/// </summary>
	public delegate void DeltaOfCoinsResponseReceivedHandler(double deltaOfCoins, string transactionId);
	
	public delegate void OfferWallResultHandler(string message);
	
	public delegate void BrandEngageRequestResponseReceivedHandler(bool offersAvailable);
	public delegate void BrandEngageRequestErrorReceivedHandler(string message);
	public delegate void BrandEngageResultHandler(string message);
	
	public delegate void InterstitialRequestResponseReceivedHandler(bool offersAvailable);
	public delegate void InterstitialRequestErrorReceivedHandler(string message);
	public delegate void InterstitialStatusCloseHandler(string closeReason);
	public delegate void InterstitialStatusErrorHandler(string message);
}
