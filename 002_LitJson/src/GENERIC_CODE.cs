public enum GENERIC_CODE
{
	SUCCESS = 1,
	FAILED
}
