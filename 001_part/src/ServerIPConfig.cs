/*
 * Debug panel of the saloon benchmark: one button per server address of the local settings
 * (IPCandidate). The tapped address replaces the host of the server list URL, which is kept as
 * the testing URL that ServerListManager fetches the server list from on the next connection.
 */
using System;
using UnityEngine;

public class ServerIPConfig : MonoBehaviour
{
	void OnGUI()
	{
		string[] candidates = Settings.IPCandidate;
		if (candidates == null)
		{
			return;
		}
		foreach (string candidate in candidates)
		{
			if (GUILayout.Button(candidate))
			{
				UriBuilder url = new UriBuilder(Settings.ServerListUrl);
				url.Host = candidate;
				PlayerPrefs.SetString(GenericTestingTools.TESTING_TOOLS_URLS, url.Uri.ToString());
				PlayerPrefs.Save();
			}
		}
	}
}
