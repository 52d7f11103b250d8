/*
 * A paper tape stuck across a UI element ("MISSION COMPLETE", a new rank ...). StickTape slaps it
 * on with a quick shrink to its size, optionally with a new text; HideTape takes it off (it stays
 * active, at scale zero, so it can be found and stuck again).
 */
using UnityEngine;

public class GUITape : MonoBehaviour
{
	private const float STICK_TIME = 0.2f;
	private const float STICK_START_SCALE = 1.5f;

	public UILabel label;

	private Vector3 stuckScale;

	void Awake()
	{
		stuckScale = transform.localScale;
	}

	public void StickTape()
	{
		transform.localScale = stuckScale * STICK_START_SCALE;
		TweenScale.Begin(gameObject, STICK_TIME, stuckScale);
	}

	public void StickTape(string text)
	{
		HNLocalizationUtils.SetUILabelText(label, text);
		StickTape();
	}

	public void HideTape()
	{
		TweenScale tween = GetComponent<TweenScale>();
		if (tween != null)
		{
			tween.enabled = false;
		}
		transform.localScale = Vector3.zero;
	}
}
