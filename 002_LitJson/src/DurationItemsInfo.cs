/*
 * Tracks time-limited items and guns from a duration-items response, plus a map from slug to
 * level. ResetWithListDurationItemsResponse replaces the item list and merges guns into the gun
 * dictionary. The GetRemoved methods compare that stored state with a newer list to find entries
 * that disappeared, so they must run before the next reset overwrites it.
 */
using System.Collections.Generic;

public class DurationItemsInfo
{
	public DurationItemsInfo ()
	{
		durationItems = new List<ExpiredItem> ();
		durationGunsDict = new Dictionary<string, Gun> ();
        itemsOriginalLevelDict = new Dictionary<string, int>();
	}

	public long durationItemsVersion { get; private set; }
	public List<ExpiredItem> durationItems { get; private set; }
	public Dictionary<string, Gun> durationGunsDict { get; private set; }
    public Dictionary<string, int> itemsOriginalLevelDict { get; private set; }

	public Dictionary<string, Dictionary<string, string>> expiredDressingItems { get; private set; } // key is Dressing Type

	/// <summary>
	/// An old item counts as kept when the new list has an entry with the same slug and the same
	/// expired type. For example, a slug that is present only with a different expired type is
	/// reported as removed. newDurationItems must not be null, and the result is null rather than
	/// an empty list when nothing was removed.
	/// </summary>
	public List<ExpiredItem> GetRemovedItemsWithNewDurationItems (List<ExpiredItem> newDurationItems)
	{
		List<ExpiredItem> removedItems = new List<ExpiredItem> ();

		for (int i = 0; i < durationItems.Count; i++)
		{
            if (!CheckExistance(durationItems[i], newDurationItems))
            {
                removedItems.Add(durationItems[i]);
			}
		}

		if (removedItems.Count > 0) {
			return removedItems;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Guns are matched by slug only. Returns null when every stored gun is still in the new list.
	/// </summary>
	public List<Gun> GetRemovedGunsWithNewDurationGuns (List<Gun> newDurationGuns)
	{
		List<Gun> removedGuns = new List<Gun> ();

		string[] tmpArr = new string[durationGunsDict.Count];
		durationGunsDict.Keys.CopyTo (tmpArr, 0);

		for (int i = 0; i < tmpArr.Length; i++) {		
			bool flag = false;
			for (int j = 0; j < newDurationGuns.Count; j++) {
				if (newDurationGuns [j].Slug == tmpArr[i]) {
					flag = true;
					break;
				}				
			}
			if (!flag) {
				removedGuns.Add (durationGunsDict[tmpArr[i]]);
			}
		}

		if (removedGuns.Count > 0) {
			return removedGuns;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Items are cleared and refilled, but guns are only added. A gun missing from msg stays in the
	/// dictionary, and a slug already stored keeps its old Gun object.
	/// </summary>
	public void ResetWithListDurationItemsResponse (ListDurationItemsResponseMessage msg)
	{
		durationItems.Clear ();

		if (msg.Duration_items != null) {
			durationItems.AddRange (msg.Duration_items);
		}

		if (msg.Duration_guns != null) {
			AddRewardGuns (msg.Duration_guns);
		}

		durationItemsVersion = msg.Duration_items_version;
	}

    /// <summary>
    /// The first level recorded for a slug wins, and later calls for that slug are ignored.
    /// </summary>
    public void AddItemOriginalLevel(string slug, int level)
    {
        if (itemsOriginalLevelDict.ContainsKey(slug))
        {
            return;
        }
        itemsOriginalLevelDict.Add(slug, level);
    }

    /// <summary>
    /// Returns 0 for an unknown slug, which looks the same as a stored level of 0.
    /// </summary>
    public int GetItemOriginalLevel(string slug)
    {
        if (itemsOriginalLevelDict.ContainsKey(slug))
        {
            return itemsOriginalLevelDict[slug];
        }
        return 0;
    }

	private void AddRewardGuns (List<Gun> guns)
	{
		for (int i = 0; i < guns.Count; i++) {
			if (!durationGunsDict.ContainsKey (guns [i].Slug)) {
				durationGunsDict.Add (guns [i].Slug, guns [i]);
			}
		}
	}

    private static bool CheckExistance(ExpiredItem expiredItem, List<ExpiredItem> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (expiredItem.Item_slug == items[i].Item_slug && items[i].Expired_type == expiredItem.Expired_type)
            {
                return true;
            }
        }
        return false;
    }
}
