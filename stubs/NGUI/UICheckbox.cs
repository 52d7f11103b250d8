/*
 * Stands in for NGUI's UICheckbox: a click (OnClick) toggles isChecked, and every change of
 * isChecked sends functionName to eventReceiver with the new state. Like NGUI's, a checkbox
 * starts checked, changes before its Start are silent, and its Start sends its state once.
 */
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get
		{
			return mChecked;
		}
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;

			if (mStarted && eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Start()
	{
		mStarted = true;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}
}
