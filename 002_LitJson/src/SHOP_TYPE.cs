/// <summary>
/// IAB is 1 and IAP is 2, so an unset zero matches neither shop.
/// </summary>
public enum SHOP_TYPE
{
	IAB = 1,
	IAP
}
