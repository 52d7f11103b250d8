/*
 * Builds one grid of newly unlocked store items on the level-up screen, holding weapons or attire
 * depending on typeKey. Each key in the table becomes a button whose name encodes the item type
 * and slug. LevelUpViewController.OnClickWithParam later splits that name to route the click to
 * LevelUpScene. LoadData returns the group's height so the caller can stack the next group beneath
 * it.
 */
using UnityEngine;
using System.Collections;

public class LevelUpGeneralGroup : MonoBehaviour
{
	public Transform titleTrans;
	public Transform gridTrans;
	
	public UISprite titleIcon;
	public UILabel titleScript;
	public UIGrid gridScript;

	public float LoadData(Hashtable data, string typeKey)
	{
		string itemType = string.Empty;
		// Any typeKey other than "unlocked_items" is treated as attire. CreateGroup only passes
		// "unlocked_items" or "unlocked_dresses".
		if (typeKey.Equals("unlocked_items"))
		{
			HNLocalizationUtils.SetUILabelText(titleScript, HNStrings.Get(HNString.FUNC__New_Weapons));
			itemType = "StoreDuelItem";
			titleIcon.spriteName = "weapons_icon";
		}
		else
		{
			HNLocalizationUtils.SetUILabelText(titleScript, HNStrings.Get(HNString.FUNC__New_Attire));
			itemType = "StoreDress";
			titleIcon.spriteName = "clothing_icon";
		}

		Object prefab = Resources.Load("NGUI/LevelUp/GeneralPrefab");
		foreach (object key in data.Keys)
		{
			GameObject button = Instantiate(prefab) as GameObject;
			//Init
			button.name = string.Format("Button - {0} - {1}", itemType, key);
			UIPanel componentPanel = button.GetComponent<UIPanel>();
			if (componentPanel)
				Destroy(componentPanel);

			Transform transform = button.transform;
			transform.parent = gridTrans;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one; //Progress the local transform to be caught up with the parent - gridObj

			button.GetComponent<ImageLoader>().Slug = key as string;
			HNLocalizationUtils.SetUILabelText(button.GetComponentInChildren<UILabel>(),
			                                   GetStoreItemName(key as string, data[key] as string));
		}
		gridScript.Reposition();

		// Rows are the item count divided by maxPerLine, rounded up. Example: 5 items at 4 per
		// line give 1 full row plus 1 for the remainder, so 2 rows.
		int row = data.Count / gridScript.maxPerLine;
		row = data.Count % gridScript.maxPerLine == 0 ? row : ++row;
		float groupHeight = row * gridScript.cellHeight;
		
		return groupHeight - gridTrans.localPosition.y - gridScript.cellHeight/2 + 20;  //spacing
	}

	private static string GetStoreItemName(string slug, string page)
	{
        return UserContext.storeInfo.GetItemTitleBySlug(slug);
	}
}
