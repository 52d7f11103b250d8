/*
 * Stands in for NGUI's UIPopupList: a drop-down list of items. Each change of selection sends
 * functionName to eventReceiver with the new item, while UIPopupList.current names the list the
 * change comes from.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	[SerializeField] string mSelection;

	public string selection
	{
		get
		{
			return mSelection;
		}
		set
		{
			if (mSelection == value)
			{
				return;
			}
			mSelection = value;

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				UIPopupList previous = current;
				current = this;
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
				current = previous;
			}
		}
	}
}
