/*
 * Stands in for NGUI's NGUIMath: the extent of the widgets below a transform, in its own space.
 */
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// The box around every widget at or below trans (each one's relativeSize rectangle placed
	/// by its pivot and transform), in trans's space; empty at the origin when there is none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		Bounds b = new Bounds();
		bool found = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;

		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			Vector2 size = w.relativeSize;
			Vector2 offset = w.pivotOffset;
			Transform wt = w.cachedTransform;

			for (int i = 0; i < 4; ++i)
			{
				Vector3 corner = new Vector3((offset.x + (i & 1)) * size.x, (offset.y - (i >> 1)) * size.y, 0f);
				Vector3 v = trans.InverseTransformPoint(wt.TransformPoint(corner));

				if (!found)
				{
					min = v;
					max = v;
					found = true;
				}
				else
				{
					min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
					max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
				}
			}
		}
		b.center = (min + max) * 0.5f;
		b.size = max - min;
		return b;
	}
}
