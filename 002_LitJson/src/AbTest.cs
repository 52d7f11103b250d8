/*
 * A/B tests run through the server configuration: its "abTests" entry names each test with its
 * groups, each group a set of configuration values, e.g. {"abTests": {"pings": [{"pingInterval": 5},
 * {"pingInterval": 10}]}}. A player belongs to group (id modulo number of groups) of each test,
 * and that group's values replace those of the configuration.
 */
using System.Collections;

public static class AbTest
{
	static Hashtable configs;
	static Hashtable tests;

	// Takes the tests of a newly received server configuration; the player's groups apply to it.
	public static void CheckConfig(Hashtable serverConfigs)
	{
		configs = serverConfigs;
		tests = serverConfigs == null ? null : serverConfigs["abTests"] as Hashtable;
	}

	public static void UpdateAppBehaviourForPlayer(TPlayer player)
	{
		if (tests == null)
		{
			return;
		}
		foreach (DictionaryEntry test in tests)
		{
			ArrayList groups = test.Value as ArrayList;
			if (groups == null || groups.Count == 0)
			{
				continue;
			}
			int group = (int)(player.Id % groups.Count);
			HNDebug.Log("A/B test " + test.Key + ": player " + player.Id + " is in group " + group);
			Hashtable values = groups[group] as Hashtable;
			if (values != null)
			{
				foreach (DictionaryEntry value in values)
				{
					configs[value.Key] = value.Value;
				}
			}
		}
	}
}
