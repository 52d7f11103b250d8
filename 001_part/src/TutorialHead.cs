/*
 * The tutorial guide's head with a speech bubble, over the duel HUD or the tutorial mask.
 * DisplayedText is what the bubble says (no text, no bubble); Begin shows the head, Stop hides it.
 */
using UnityEngine;

public class TutorialHead : HNBaseBehaviour
{
	public UILabel textLabel;
	public GameObject bubble;

	public string DisplayedText
	{
		get { return textLabel.text; }
		set
		{
			HNLocalizationUtils.SetUILabelText(textLabel, value);
			if (bubble != null)
			{
				NGUITools.SetActive(bubble, !string.IsNullOrEmpty(value));
			}
		}
	}

	public static TutorialHead Open()
	{
		GameObject go = Instantiate(Resources.Load("NGUI/TutorialHead")) as GameObject;
		return go.GetComponent<TutorialHead>();
	}

	public override void Begin()
	{
		base.Begin();
		NGUITools.SetActive(gameObject, true);
	}

	public override void Stop()
	{
		NGUITools.SetActive(gameObject, false);
		base.Stop();
	}
}
