/*
 * The wampum packs the server sells. InitProductsData asks the server for them; its answer fills
 * WProductsList, then Google in-app billing is asked for their prices. The purchase screens hear
 * the outcome as a ProductsEvent (GetWampumProductsSucceeded or GetWampumProductsFailed).
 */
using System.Collections.Generic;
using UnityEngine;

public class HNWampumProductHelper : MonoBehaviour
{
	private List<TWampum> wProductsList = new List<TWampum>();

	public List<TWampum> WProductsList
	{
		get { return wProductsList; }
	}

	public void InitProductsData()
	{
		SocketsManager.instance.Send(new GetProductsMessage());
	}

	public bool OnGetProductsResponseMessage(GetProductsResponseMessage msg)
	{
		if (msg.Result_code != GET_PRODUCTS_CODE.SUCCESS || msg.Wampums == null)
		{
			HNDebug.Log("[HNWampumProductHelper] no products: " + msg.Result_code);
			Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "GetWampumProductsFailed", HNStrings.Get(HNString.INAPP_PURCHASE_INVALID_PRODUCTS_MESSAGE));
			return true;
		}

		wProductsList = msg.Wampums;
		if (AppController.instance.googleIABHelper != null)
		{
			AppController.instance.googleIABHelper.RequestProducts(wProductsList);
		}
		else
		{
			Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, "GetWampumProductsSucceeded", string.Empty);
		}
		return true;
	}
}
