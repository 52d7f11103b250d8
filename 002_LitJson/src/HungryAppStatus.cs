/*
 * Status codes of the account service's replies (BaseResponse.Status.status_code).
 */
public static class HungryAppStatus
{
	// No error: StatusInfo.SUCCESS.
	public const int ErrorNone = 1;
}
