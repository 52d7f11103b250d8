/*
 * Static helpers for the store's dressing selection. selectedDressing holds the working selection.
 * InitSelectedDressing fills it once from the player's dress dictionary, or from the gender
 * default when that is empty. HasSelectedDressingChanged compares the working selection against
 * the player's current dressing.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class StoreCommon
{
	public delegate IEnumerator CoroutineWithString (string s);
	public delegate void FunctionWithString(string s);
	
	public static Hashtable selectedDressing = new Hashtable();

	public static Hashtable InitSelectedDressing()
	{
		// Fills only when empty, so edits survive repeated calls.
		if (selectedDressing.Count == 0) {
			selectedDressing = UserContext.instance.me.DressDict.Clone () as Hashtable;
		}
		if (selectedDressing.Count == 0) {
			selectedDressing = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
		}
		return selectedDressing;
	}
	
	public static bool HasSelectedDressingChanged()
	{
		// An empty selection means it was never initialised and counts as unchanged.
		if (selectedDressing.Count == 0)
		{
			return false;
		}
		// Differing counts mean a change without checking keys. Otherwise each key is compared
		// with object.Equals, so boxed values compare by value.
		if (selectedDressing.Count != UserContext.instance.me.DressDict.Count)
		{
			return true;
		}
		foreach (string key in selectedDressing.Keys)
		{
			string s = key;
			if (!UserContext.instance.me.DressDict.ContainsKey(s) || !object.Equals(UserContext.instance.me.DressDict[s], selectedDressing[s]))
			{
				return true;
			}
		}
		return false;
	}

	public static void ClearTransformDict(Dictionary<string, Transform> dict)
	{
		foreach (Transform trans in dict.Values)
		{
			Object.Destroy(trans.gameObject);
		}
		dict.Clear();
	}
}
