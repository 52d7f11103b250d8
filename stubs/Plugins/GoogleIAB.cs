// Stand-in for the Prime31 Google in-app billing plug-in: only GoogleSkuInfo, the store's product
// details, with the price the game shows. Billing is not available here, so the store never
// lists a product and nothing is ever paid for.
public class GoogleSkuInfo
{
	public string price { get; private set; }
}
