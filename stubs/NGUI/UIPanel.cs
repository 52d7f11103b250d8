/*
 * Stands in for NGUI's UIPanel: the parent of a group of widgets, with the rectangle they are
 * clipped to (clipRange: centre x, y and width, height, in the panel's own space).
 */
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange;

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}
}
