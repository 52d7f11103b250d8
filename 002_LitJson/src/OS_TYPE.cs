/// <summary>
/// ANDROID is 1 and IOS is 2, so a default zero matches neither.
/// </summary>
public enum OS_TYPE
{
	ANDROID = 1,
	IOS
}
