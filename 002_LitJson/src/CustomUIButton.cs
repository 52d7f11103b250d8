/*
 * A CustomUIButtonColor that can be switched off, as NGUI's UIButton is: isEnabled is its
 * collider's state (an object without an enabled collider gets no clicks), and while it is off
 * its targets show disabledColor and ignore hover and press. UpdateColor shows the colour of the
 * given state, at once or with a tween.
 */
using UnityEngine;

public class CustomUIButton : CustomUIButtonColor
{
	public Color disabledColor = Color.grey;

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
				UpdateColor(value, false);
			}
		}
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!mInitDone)
		{
			Init();
		}
		if (mTweenTargets == null)
		{
			return;
		}
		for (int i = 0; i < mTweenTargets.size; ++i)
		{
			Color c = shouldBeEnabled ? mColors.buffer[i] : disabledColor;
			TweenColor.Begin(mTweenTargets.buffer[i], immediate ? 0f : duration, c);
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			base.OnPress(isPressed);
		}
	}

	protected override void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			base.OnHover(isOver);
		}
	}
}
