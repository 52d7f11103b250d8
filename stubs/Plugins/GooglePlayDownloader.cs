// Stand-in for the Google Play expansion-file (OBB) downloader plug-in. This is not an Android
// device: RunningOnAndroid is false, there is no expansion file path and nothing is fetched.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return false;
	}

	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
	}
}
