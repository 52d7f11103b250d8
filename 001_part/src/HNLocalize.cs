/*
 * Localizes the widget it sits on when it starts: the text of Key (an HNStrings key, or a text
 * of its own) goes on its label, or becomes its sprite's name.
 */
using UnityEngine;

public class HNLocalize : MonoBehaviour
{
	public string Key;

	void Start()
	{
		string value = HNStrings.Get(Key);
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			HNLocalizationUtils.SetUILabelText(label, value);
		}
		else
		{
			HNLocalizationUtils.SetUISpriteImage(GetComponent<UISprite>(), value);
		}
	}
}
