/*
 * Stands in for NGUI's UIGrid: Reposition puts its active children in cells of cellWidth by
 * cellHeight, in order of name, left to right and maxPerLine to a row (one row when 0). It does
 * so on Start, and on the next Update after repositionNow is set.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int x = 0;
		int y = 0;

		foreach (Transform child in transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, StringComparer.Ordinal).ToList())
		{
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
