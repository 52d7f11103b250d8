/*
 * Bridge to the Kochava attribution SDK on Android. The SDK is not here, so sessions are neither
 * opened nor reported.
 */
public static class HNKochavaAndroid
{
	public static void init(string appId, string currency)
	{
	}

	public static void startSession()
	{
	}

	public static void endSession()
	{
	}

	public static void quit()
	{
	}
}
