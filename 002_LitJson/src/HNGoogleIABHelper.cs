/*
 * Google in-app billing for the wampum packs, through the billing plug-in (GoogleIAB). RequestProducts
 * asks it for the prices of the server's packs (WProducts); PurchaseProduct buys one with the payload
 * the server gave at IABv3StartTransaction; a paid purchase is finished at the server
 * (IABv3FinishTransaction), which credits the wampum. The purchase screens hear the outcome as a
 * ProductsEvent (GetWampumProducts*, PurchaseSucceeded with the wampum, PurchaseFailed).
 */
using System.Collections.Generic;
using UnityEngine;

public class HNGoogleIABHelper : MonoBehaviour
{
	// Play store product id -> the store's details of it, for the products the store priced.
	public Dictionary<string, GoogleSkuInfo> WProducts = new Dictionary<string, GoogleSkuInfo>();

	// Wampum pack id -> its Play store product id (the app id, a dot and the pack id).
	public Dictionary<string, string> WProductIds;

	public bool IsSupported { get; private set; }

	void Awake()
	{
		GoogleIABManager.billingSupportedEvent += () => IsSupported = true;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIAB.init(Settings.googleIABPublicKey);
	}

	public void RequestProducts(List<TWampum> wampums)
	{
		WProductIds = new Dictionary<string, string>();
		foreach (TWampum wampum in wampums)
		{
			WProductIds[wampum.Wid] = Settings.AppId + "." + wampum.Wid;
		}
		GoogleIAB.queryInventory(new List<string>(WProductIds.Values).ToArray());
	}

	void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		foreach (GoogleSkuInfo sku in skus)
		{
			WProducts[sku.productId] = sku;
		}
		Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "GetWampumProductsSucceeded", string.Empty);
	}

	public void PurchaseProduct(string wid, string payload)
	{
		GoogleIAB.purchaseProduct(WProductIds[wid], payload);
	}

	void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		IABv3FinishTransactionMessage msg = new IABv3FinishTransactionMessage();
		msg.Signed_data = purchase.originalJson;
		msg.Signature = purchase.signature;
		SocketsManager.instance.Send(msg);
	}

	void OnPurchaseFailed(string error, int response)
	{
		HNDebug.Log("[HNGoogleIABHelper] purchase failed: " + error);
		Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "PurchaseFailed", HNStrings.Get(HNString.INAPP_PURCHASE_TRY_LATER));
	}

	public bool OnIABv3FinishTransactionResponseMessage(IABv3FinishTransactionResponseMessage msg)
	{
		if (msg.Result_code == IAB_FINISH_TRANS_CODE.SUCCESS)
		{
			Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "PurchaseSucceeded", msg.Wampum.ToString());
		}
		else
		{
			Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "PurchaseFailed", HNStrings.Get(HNString.INAPP_PURCHASE_TRY_LATER));
		}
		return true;
	}
}
