/*
 * Keeps a UI laid out for a fixed width in virtual pixels (manualWidth) on any screen: the
 * height in virtual pixels (manualHeight) follows the screen's aspect, and the UIRoot on the
 * same object, if there is one, is given it.
 */
using UnityEngine;

public class NGUIUtilScalableUIRoot : MonoBehaviour
{
	public int manualWidth = 960;
	public int manualHeight = 640;

	void Awake()
	{
		manualHeight = Mathf.RoundToInt(manualWidth * (float)Screen.height / Screen.width);
		UIRoot root = GetComponent<UIRoot>();
		if (root != null)
		{
			root.manualHeight = manualHeight;
		}
	}
}
