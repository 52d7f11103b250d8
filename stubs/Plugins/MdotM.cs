// Stand-in for the MdotM ads Android plug-in. There is no ad network here: init does nothing
// and no ad is ever shown.
public static class MdotMAndroid
{
	public static void init(string appId, int refreshInterval, bool testMode, bool enableCaching)
	{
	}
}
