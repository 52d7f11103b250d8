/*
 * Base of the ad and tracking controllers (Kochava, MdotM, SponsorPay, Tapjoy): Enabled tells
 * whether the server's configuration switches the service on.
 */
using UnityEngine;

public class HNAdsBaseController : MonoBehaviour
{
	public static bool Enabled(string configKey)
	{
		return AppController.instance.GetBoolConfig(configKey);
	}
}
