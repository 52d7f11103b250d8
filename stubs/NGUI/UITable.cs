/*
 * Stands in for NGUI's UITable: Reposition stacks its active children top to bottom, in order of
 * name, each one's widgets (NGUIMath.CalculateRelativeWidgetBounds) starting at the left edge
 * and right below the previous child's.
 */
using System;
using System.Linq;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		float top = 0f;

		foreach (Transform child in transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, StringComparer.Ordinal).ToList())
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
			Vector3 s = child.localScale;
			float left = (b.center.x - b.size.x * 0.5f) * s.x;
			float high = (b.center.y + b.size.y * 0.5f) * s.y;
			child.localPosition = new Vector3(-left, top - high, child.localPosition.z);
			top -= b.size.y * s.y;
		}
	}
}
