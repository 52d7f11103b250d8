/*
 * Switches of the common logs (LogSystem), set from the server's log configuration: whether they
 * are on, and for each event type ("click_event", "enter_event") and list ("scenes", "popups") the
 * names whose events are not logged (ignoreLogReqs) or are sent at once (immediateLogReqs) rather
 * than with the next batch. The configuration reads like
 * {"start_to_common_log": true, "ignore": {"click_event": {"scenes": ["SaloonScene"]}}, "immediate": {}}.
 */
using System.Collections;
using System.Collections.Generic;

public static class LogSettings
{
	// LogSystem's event types and lists.
	static readonly string[] EVENT_TYPES = { "click_event", "enter_event" };
	static readonly string[] LISTS = { "scenes", "popups" };

	public static bool startToCommonLog;
	public static Dictionary<string, Dictionary<string, List<string>>> ignoreLogReqs = ReadReqs(null);
	public static Dictionary<string, Dictionary<string, List<string>>> immediateLogReqs = ReadReqs(null);

	public static void UpdateSettings(Hashtable conf)
	{
		startToCommonLog = conf != null && true.Equals(conf["start_to_common_log"]);
		ignoreLogReqs = ReadReqs(conf == null ? null : conf["ignore"] as Hashtable);
		immediateLogReqs = ReadReqs(conf == null ? null : conf["immediate"] as Hashtable);
	}

	static Dictionary<string, Dictionary<string, List<string>>> ReadReqs(Hashtable reqs)
	{
		Dictionary<string, Dictionary<string, List<string>>> result = new Dictionary<string, Dictionary<string, List<string>>>();
		foreach (string eventType in EVENT_TYPES)
		{
			Hashtable lists = reqs == null ? null : reqs[eventType] as Hashtable;
			result[eventType] = new Dictionary<string, List<string>>();
			foreach (string list in LISTS)
			{
				List<string> names = new List<string>();
				ArrayList given = lists == null ? null : lists[list] as ArrayList;
				if (given != null)
				{
					foreach (object name in given)
					{
						names.Add(name.ToString());
					}
				}
				result[eventType][list] = names;
			}
		}
		return result;
	}
}
