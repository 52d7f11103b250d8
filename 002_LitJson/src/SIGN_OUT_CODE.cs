/// <summary>
/// SUCCESS is 1 and FAIL is 2, so zero names neither outcome.
/// </summary>
public enum SIGN_OUT_CODE
{
	SUCCESS = 1,
	FAIL
}
