/*
 * Starts and stops the ad and tracking controllers (Kochava, MdotM, SponsorPay, Tapjoy) with the
 * app. Each controller starts only when the server config enables it, and their SDKs are stand-ins
 * that show no ad and report nothing.
 */
using UnityEngine;

public class HNAdsManager : MonoBehaviour
{
	public static HNAdsManager instance { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void Init()
	{
		HNKochavaController.Init(gameObject);
		HNMdotMController.Init(gameObject);
		HNSponsorpayController.Init(gameObject);
		HNTapjoyController.Init(gameObject);
	}

	public void OnApplicationResume()
	{
		if (HNKochavaController.instance != null)
		{
			HNKochavaController.instance.OnStart();
		}
		if (HNSponsorpayController.instance != null)
		{
			HNSponsorpayController.instance.OnStart();
		}
	}

	public void OnApplicationStop()
	{
		if (HNKochavaController.instance != null)
		{
			HNKochavaController.instance.OnStop();
		}
		if (HNSponsorpayController.instance != null)
		{
			HNSponsorpayController.instance.OnStop();
		}
	}

	public void OnApplicationQuit()
	{
		if (HNKochavaController.instance != null)
		{
			HNKochavaController.instance.OnQuit();
		}
		if (HNSponsorpayController.instance != null)
		{
			HNSponsorpayController.instance.OnQuit();
		}
	}
}
