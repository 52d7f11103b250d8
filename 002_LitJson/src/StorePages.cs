/// <summary>
/// String keys for the six store pages, from western wear to the Indian trading post.
/// </summary>
public class StorePages 
{
	public const string DRESSING = "western-wear";
	public const string EXPRESSION = "expression";
	public const string BARBER = "barber-shop";
	public const string GUN = "gun-shop";
	public const string GENERAL = "general-store";
	public const string INDIAN = "indian-trading-post";
}
