public enum LADDER_FILTER
{
	BOUNTY = 1,
	WEALTH
}
