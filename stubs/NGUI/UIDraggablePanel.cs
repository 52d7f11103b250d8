/*
 * Stands in for NGUI's UIDraggablePanel: the scrolling of a clipped panel's content. Scrolling
 * moves the panel's object and shifts its clip rectangle the other way, so the visible area stays
 * put while the content slides under it. The content's extent is that of the widgets below the
 * panel (NGUIMath.CalculateRelativeWidgetBounds). Only the axes whose scale is not zero scroll.
 * There is no dragging here, as there is no input.
 */
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 1f, 0f);
	public bool disableDragIfFits = false;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	/// <summary>
	/// True when the content is taller than the clip rectangle.
	/// </summary>
	public bool shouldMoveVertically
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform).size.y > panel.clipRange.w; }
	}

	/// <summary>
	/// Scrolls so that the top-left corner of the content is at the top-left corner of the view.
	/// </summary>
	public void ResetPosition()
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		Vector4 clip = panel.clipRange;
		float x = (scale.x != 0f) ? clip.x - (b.center.x - b.size.x * 0.5f + clip.z * 0.5f) : 0f;
		float y = (scale.y != 0f) ? clip.y - (b.center.y + b.size.y * 0.5f - clip.w * 0.5f) : 0f;
		MoveRelative(new Vector3(x, y, 0f));
	}

	/// <summary>
	/// Scrolls back the least needed for the content to fill the view (or, when smaller, to lie
	/// within it): at once, or springing there when not instant.
	/// </summary>
	public void RestrictWithinBounds(bool instant)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		Vector4 clip = panel.clipRange;
		Vector3 offset = new Vector3(
			(scale.x != 0f) ? Constrain(b.center.x, b.size.x, clip.x, clip.z) : 0f,
			(scale.y != 0f) ? Constrain(b.center.y, b.size.y, clip.y, clip.w) : 0f,
			0f);

		if (offset.x == 0f && offset.y == 0f)
		{
			return;
		}
		if (instant)
		{
			MoveRelative(offset);
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		}
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();

		if (sp != null)
		{
			sp.enabled = false;
		}
	}

	void MoveRelative(Vector3 offset)
	{
		transform.localPosition += offset;
		Vector4 clip = panel.clipRange;
		clip.x -= offset.x;
		clip.y -= offset.y;
		panel.clipRange = clip;
	}

	/// <summary>
	/// How far the content (centre, size) must move along one axis so that the view (centre, size)
	/// lies within it, or it within the view: their centres may be apart by half the difference
	/// of their sizes.
	/// </summary>
	static float Constrain(float center, float size, float viewCenter, float viewSize)
	{
		float play = Mathf.Abs(size - viewSize) * 0.5f;
		float apart = viewCenter - center;

		if (apart > play)
		{
			return apart - play;
		}
		if (apart < -play)
		{
			return apart + play;
		}
		return 0f;
	}
}
