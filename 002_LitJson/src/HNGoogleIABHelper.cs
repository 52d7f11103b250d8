/*
 * Google in-app billing for the wampum packs. The billing service is not on this device (the
 * billing plug-in is a stand-in), so IsSupported is false, the store prices no product (WProducts
 * stays empty) and a purchase fails at once: nothing is ever paid for or granted.
 */
using System.Collections.Generic;
using UnityEngine;

public class HNGoogleIABHelper : MonoBehaviour
{
	// Play store product id -> the store's details of it, for the products the store priced.
	public Dictionary<string, GoogleSkuInfo> WProducts = new Dictionary<string, GoogleSkuInfo>();

	// Wampum pack id -> its Play store product id (the app id, a dot and the pack id).
	public Dictionary<string, string> WProductIds;

	public bool IsSupported
	{
		get { return false; }
	}

	public void RequestProducts(List<TWampum> wampums)
	{
		WProductIds = new Dictionary<string, string>();
		foreach (TWampum wampum in wampums)
		{
			WProductIds[wampum.Wid] = Settings.AppId + "." + wampum.Wid;
		}

		HNDebug.Log("[HNGoogleIABHelper] billing is not available, no product details");
		Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "GetWampumProductsFailed", HNStrings.Get(HNString.INAPP_PURCHASE_TRY_LATER));
	}

	public void PurchaseProduct(string wid, string payload)
	{
		HNDebug.Log("[HNGoogleIABHelper] billing is not available, cannot buy " + wid);
		Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "PurchaseFailed", HNStrings.Get(HNString.INAPP_PURCHASE_TRY_LATER));
	}

	public bool OnIABv3FinishTransactionResponseMessage(IABv3FinishTransactionResponseMessage msg)
	{
		// No purchase ever completes here, so no transaction waits for this answer.
		HNDebug.Log("[HNGoogleIABHelper] no pending transaction for " + msg);
		return true;
	}
}
