// Stand-in for the Prime31 Google in-app billing plug-in: only GoogleSkuInfo, a store product's
// details, with the price the game shows. No billing service runs here: nothing makes a
// GoogleSkuInfo, so the store lists no product and nothing is paid for.
public class GoogleSkuInfo
{
	public string price { get; private set; }
}
