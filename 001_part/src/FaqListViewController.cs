/*
 * Lays out up to eight FAQ menu entries from a list-type FAQ table. Awake finds each entry's label
 * and hides every entry. LoadData then shows one entry per key starting with "list", in sorted
 * order, and remembers each key by slot so GetListItemKey can hand it back to the scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class FaqListViewController : HNViewController {
	protected static readonly int LIST_ITEM_MAX_NUM = 8;
	public UILabel titleLabel;
	UILabel[] listLabels;
	public GameObject[] listItems = new GameObject[LIST_ITEM_MAX_NUM];
	string[] listItemKeys = new string[LIST_ITEM_MAX_NUM];
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void LoadData(Hashtable data){
		if(data["type"].ToString() != "list"){
			HNDebug.LogWarning("FaqViewController.LoadData() : Wrong FAQ content "+data["type"].ToString());
			return;
		}
		HNLocalizationUtils.SetUILabelText(titleLabel,data["title"].ToString());
		int listItemIdx = 0;
		string[] sortedKeys = new string[data.Count];
		data.Keys.CopyTo(sortedKeys, 0);
		// Sorting by length first keeps numbered keys in numeric order: "list2" comes before
		// "list10", which plain ordinal order would reverse.
		Array.Sort(sortedKeys, (a, b) => a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b));
		foreach (string key in sortedKeys) {
			// If the current slot has no item or label, the key is dropped and the next key tries
			// the same slot.
			if(key.StartsWith("list") && listItems[listItemIdx] != null && listLabels[listItemIdx] != null){
				listItems[listItemIdx].SetActive(true);
				listItemKeys[listItemIdx] = key.ToString();
				HNLocalizationUtils.SetUILabelText(listLabels[listItemIdx],data[key].ToString());
				listItemIdx++;
			}
		}
		
	}
	
	public override void Awake ()
	{
		base.Awake ();
		listLabels = new UILabel[LIST_ITEM_MAX_NUM];
		for (int i = 0; i<LIST_ITEM_MAX_NUM; i++) {
			if(listItems[i] != null){
			listLabels [i] = listItems[i].transform.FindChild ("Sprite - Label").GetComponent<UILabel>();
			listItems[i].SetActive(false);				
			}

		}
	}
	
	/// <summary>
	/// i is a zero-based slot index.
	/// </summary>
	public string GetListItemKey(int i){
		return listItemKeys[i].ToString();
	}
}
