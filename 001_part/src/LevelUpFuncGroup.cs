/*
 * Builds the list of newly unlocked functions on the level-up screen. LoadData takes the table
 * that LevelUpViewController.CreateGroup passes in and makes one row from the FuncPrefab resource
 * for each key that is a TutorialUtils.LOCKED_BUTTONS value. It lays the rows out with the UIGrid
 * and stretches the background to fit them. It returns the group's height, which the caller
 * subtracts from its running vertical position to place the next group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpFuncGroup : MonoBehaviour
{
	public Transform backgroundTrans;
	public Transform titleTrans;
	public Transform gridTrans;

	public UIGrid gridScript;
	public UILabel titleScript;

	public float LoadData(Hashtable data)
	{
		HNLocalizationUtils.SetUILabelText(titleScript, HNStrings.Get(HNString.FUNC__New_Functionality));
		Object prefab = Resources.Load("NGUI/LevelUp/FuncPrefab");
		Transform transform = null;
		int count = 0;
		foreach (object key in data.Keys)
		{
			// The table also carries the "funcs_to_localize" entry added by CreateGroup under a
			// string key, so this type test skips it and only function entries become rows.
			if (!(key is TutorialUtils.LOCKED_BUTTONS))
				continue;
			GameObject button = Instantiate(prefab) as GameObject;
			//Init
			button.name = "Func - " + (count++);
			UIPanel componentPanel = button.GetComponent<UIPanel>();
			// The row's own UIPanel is removed so that it draws inside the scrolling panel it is
			// parented under.
			if (componentPanel)
				Destroy(componentPanel);

			transform = button.transform;
			transform.parent = gridTrans;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one; //Progress the local transform to be caught up with the parent - gridObj
			
			HNLocalizationUtils.SetUILabelText(button.GetComponentInChildren<UILabel>(), data[key].ToString());
		}
		// After the loop, transform still points at the last row created, so only that row loses
		// its Separator child.
		Destroy(transform.Find("Separator").gameObject);
		gridScript.Reposition();
		
		// Example: three rows with a cellHeight of 40 give 3 * 40 + 20 = 140. The returned height
		// adds the title's y scale on top of that.
		float groupHeight = count * gridScript.cellHeight + 20;  //spacing
		backgroundTrans.localScale = new Vector3(backgroundTrans.localScale.x, groupHeight, 1);
		return groupHeight + titleTrans.localScale.y;
	}

	private void SetFuncIconSprite(UISprite sprite, TutorialUtils.LOCKED_BUTTONS slug, List<TutorialUtils.LOCKED_BUTTONS> funcsToLocalize)
	{
		string spriteName = "";
		if (funcsToLocalize.Contains(slug))
		{
			HNString hnStr = (HNString)System.Enum.Parse(typeof(HNString), string.Format("Func{0}_image", slug));
			sprite.gameObject.AddComponent<HNLocalize>().Key = HNStrings.Get(hnStr);
		}
		else
		{
			spriteName = string.Format("func-{0}", slug);
		}
		HNLocalizationUtils.SetUISpriteImage(sprite, spriteName);
	}
}
