/// <summary>
/// Chat categories: UNCATEGORY is zero, COMMON is one and POSTMASTER is two.
/// </summary>
public enum TChatType
{
	UNCATEGORY,
	COMMON,
	POSTMASTER
}
