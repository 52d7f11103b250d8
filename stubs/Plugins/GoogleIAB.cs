// Stand-in for the Prime31 Google in-app billing plug-in (GoogleIAB, its events on GoogleIABManager, GoogleSkuInfo,
// GooglePurchase): the members the game calls. Billing is supported; a product query prices each product asked for
// with the stand-in's own prices; a purchase is not paid and fails, unless a test sets Paid.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	// Set by tests alone: the player pays for what they buy.
	public static bool Paid;

	public static void init(string publicKey)
	{
		GoogleIABManager.billingSupportedEvent?.Invoke();
	}

	// The n-th product asked for costs $n*5 less a cent.
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		for (int i = 0; i < skus.Length; i++)
		{
			infos.Add(new GoogleSkuInfo { productId = skus[i], price = "$" + ((i + 1) * 5 - 0.01m).ToString(System.Globalization.CultureInfo.InvariantCulture) });
		}
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!Paid)
		{
			GoogleIABManager.purchaseFailedEvent?.Invoke("The purchase was not paid.", 1);
			return;
		}
		string order = Guid.NewGuid().ToString("N");
		GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase {
			productId = sku, orderId = order, developerPayload = developerPayload, signature = string.Empty,
			originalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"developerPayload\":\"" + developerPayload + "\"}"
		});
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
}

public class GooglePurchase
{
	public string productId { get; set; }
	public string orderId { get; set; }
	public string developerPayload { get; set; }
	public string signature { get; set; }
	public string originalJson { get; set; }
}
