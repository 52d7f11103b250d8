// Stand-in for the SponsorPay Unity SDK: SponsorPayPluginMonoBehaviour holds the plug-in and hands
// over its answers in its next Update, as the native SDK's callbacks arrive a frame later;
// SponsorPay.SponsorPayPlugin implements the repo's SponsorPay.ISponsorPayPlugin with the repo's
// delegates. There are no offers and no coins here: a Brand Engage request answers "no offers",
// the offer wall and Brand Engage close at once with "ERROR", a coin request answers a delta of 0,
// and interstitials never show.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 67

public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	public static SponsorPay.SponsorPayPlugin PluginInstance;

	void Awake()
	{
		PluginInstance = new SponsorPay.SponsorPayPlugin();
	}

	void Update()
	{
		PluginInstance.HandOverAnswers();
	}
}

namespace SponsorPay
{
	public class RequestError
	{
		public string Message { get; private set; }
	}

	public class SponsorPayPlugin : ISponsorPayPlugin
	{
		readonly Queue<Action> answers = new Queue<Action>();

		public event NativeExceptionHandler OnNativeExceptionReceived;
		public event OfferWallResultHandler OnOfferWallResultReceived;
		public event BrandEngageRequestResponseReceivedHandler OnBrandEngageRequestResponseReceived;
		public event BrandEngageRequestErrorReceivedHandler OnBrandEngageRequestErrorReceived;
		public event BrandEngageResultHandler OnBrandEngageResultReceived;
		public event DeltaOfCoinsResponseReceivedHandler OnDeltaOfCoinsReceived;
		public event ErrorHandler OnDeltaOfCoinsRequestFailed;

		public void HandOverAnswers()
		{
			while (answers.Count > 0)
			{
				answers.Dequeue()();
			}
		}

		public void Start(string appId, string userId, string securityToken)
		{
		}

		public void ReportActionCompletion(string actionId)
		{
		}

		public void LaunchOfferWall(string currencyName)
		{
			answers.Enqueue(() => OnOfferWallResultReceived?.Invoke("ERROR"));
		}

		public void RequestNewCoins()
		{
			RequestNewCoins(null);
		}

		public void RequestNewCoins(string currencyName)
		{
			answers.Enqueue(() => OnDeltaOfCoinsReceived?.Invoke(0, string.Empty));
		}

		public void ShowVCSNotifications(bool showNotification)
		{
		}

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			answers.Enqueue(() => OnBrandEngageRequestResponseReceived?.Invoke(false));
		}

		public void StartBrandEngage()
		{
			answers.Enqueue(() => OnBrandEngageResultReceived?.Invoke("ERROR"));
		}

		public void ShowBrandEngageRewardNotification(bool showNotification)
		{
		}

		public void RequestInterstitialAds()
		{
		}

		public void ShowInterstitialAd()
		{
		}

		public void EnableLogging(bool shouldEnableLogging)
		{
		}
	}
}
