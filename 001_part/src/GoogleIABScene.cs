/*
 * Runs Google Play in-app purchases from the store scene. Product checks and prices come from the
 * app-wide Google helper, whose product table is keyed by store ids looked up from the game's wids
 * through WProductIds. Tapping a product first asks the game server to open a transaction. Only
 * when the server's response arrives does the helper start the store purchase with the returned
 * payload. chosenWid marks the one purchase waiting between those two steps.
 */
using UnityEngine;

public class GoogleIABScene : PurchaseScene
{
	HNGoogleIABHelper shopHelper;
	string chosenWid;
	
	public GoogleIABScene()
	{
	}
	
	public override void Start()
	{
		shopHelper = AppController.instance.googleIABHelper;
		base.Start();
	}
	
	protected override bool ProductsDataIsReady()
	{
		return (shopHelper.WProducts != null && shopHelper.WProducts.Count > 0);
	}
	
	protected override bool IsValidProduct(string wid)
	{
		return (shopHelper.WProducts.ContainsKey(shopHelper.WProductIds[wid]));
	}
	
	protected override string GetPriceInStore(string wid)
	{
		// With Settings.useTestProduct on, every wid reports the test product's price instead of
		// its own.
		GoogleSkuInfo info = shopHelper.WProducts[Settings.useTestProduct ? Settings.googleIABTestProductId : shopHelper.WProductIds[wid]];
		return info.price;
	}
	
	public override void OnProduct(object wid)
	{
		base.OnProduct(wid);
		
		if (!AppController.instance.IsAppUpdatedOrUndetectable)
		{
			AlertDialogModule.Alert(HNStrings.Get(132), HNStrings.Get(133),
			                        HNStrings.Get(0), null, null, null);
			return;
		}

		if (shopHelper.WProductIds == null) {
			return;
		}

		LogSystem.LogPurchaseStage(LogSystem.PURCHASE_STAGE.PURCHASE,
		                           LogSystem.PURCHASE_ACTION.IMPRESSION,
		                           shopHelper.WProductIds[wid.ToString()]);

		HNDebug.Log("=====OnProduct=====" + wid.ToString());

		if (!shopHelper.IsSupported)
		{
			AlertDialogModule.Alert(string.Empty, HNStrings.Get(134),
			                        HNStrings.Get(0), null, null, null);
			return;
		}
		
		// A non-null chosenWid means a start request is still waiting for its server response, so
		// further taps are ignored.
		if (chosenWid != null)
		{
			//there are one active purchase already
			return;
		}
		
		Enable = false;
		chosenWid = wid.ToString();
		
		var msg = new IABv3StartTransactionMessage();
		msg.Wid = wid.ToString();
		msg.PackageName = Settings.AppId;
		msg.Price = GetPriceInStore(wid.ToString());
		SocketsManager.instance.Send(msg);
	}
	
	public bool OnIABv3StartTransactionResponseMessage(IABv3StartTransactionResponseMessage msg)
	{
		if (msg.Result_code != IAB_START_TRANS_CODE.IAB_START_TRANS_OK)
		{
			AlertDialogModule.Alert(string.Empty, msg.Desc,
			                        HNStrings.Get(0), null, null, null);
			return true;
		}

		// The helper gets the remembered wid plus the server's payload, and clearing chosenWid
		// afterwards lets a new purchase begin.
		shopHelper.PurchaseProduct(chosenWid, msg.Payload);
		chosenWid = null;
		
		return true;
	}
}
