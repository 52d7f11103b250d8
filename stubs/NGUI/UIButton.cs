/*
 * Stands in for NGUI's UIButton (with the colour part NGUI keeps in UIButtonColor): as the
 * pointer events OnHover and OnPress arrive, it tweens its target widget's colour to hover,
 * pressed or back to its resting colour (defaultColor, read from the widget at first use).
 * isEnabled switches the button's collider, which is what lets UICamera reach it, and shows the
 * disabled colour while it is off.
 */
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	Color mColor = Color.white;
	bool mInitDone = false;

	public Color defaultColor
	{
		get
		{
			Init();
			return mColor;
		}
		set
		{
			Init();
			mColor = value;
		}
	}

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;

			if (col != null && col.enabled != value)
			{
				col.enabled = value;
				Init();
				TweenColor.Begin(tweenTarget, duration, value ? mColor : disabledColor);
			}
		}
	}

	void Init()
	{
		if (mInitDone)
		{
			return;
		}
		mInitDone = true;

		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();

		if (widget != null)
		{
			mColor = widget.color;
		}
	}

	public void OnHover(bool isOver)
	{
		if (enabled && isEnabled)
		{
			Init();
			TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
		}
	}

	void OnPress(bool isPressed)
	{
		if (enabled && isEnabled)
		{
			Init();
			TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (UICamera.IsHighlighted(gameObject) ? hover : mColor));
		}
	}
}
