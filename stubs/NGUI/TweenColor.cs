/*
 * Stands in for NGUI's TweenColor: tweens the colour of the widget on its object.
 */
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// The widget's colour (white when the object has no widget).
	/// </summary>
	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : Color.white;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();

			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0f)
		{
			comp.EndAtOnce();
		}
		return comp;
	}
}
