/*
 * Stands in for NGUI's TweenAlpha: tweens the alpha of the widget on its object.
 */
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();

		if (widget != null)
		{
			widget.alpha = Mathf.Lerp(from, to, factor);
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = widget != null ? widget.alpha : 1f;
		comp.to = alpha;

		if (duration <= 0f)
		{
			comp.EndAtOnce();
		}
		return comp;
	}
}
