/*
 * Stacks elements top to bottom at x = 0. The first goes 35 below the origin, or 30 below the
 * previous segment's last element. E.g. padding 10 and a first element at -35 that is 20 high puts
 * the next at -65.
 */
using UnityEngine;

public class AlertDialogVerticalSegment: AlertDialogSegment
{
	public AlertDialogVerticalSegment(
		AlertDialogSegment _preSegment, 
		int _padding)
	{
		this.preSegment = _preSegment; 
		this.padding = _padding;
	}

	public int padding { get; private set; }

	public override bool Sort()
	{
		for (int i = 0; i < elements.Count; i++)
		{
			float y = 0f;
			if (i == 0)
			{
				if (preSegment == null)
				{
					y = -35f;
				}
				else
				{
					y = preSegment.LastElementPosY - preSegment.LastElementHeight - 30f;
				}
			}
			else
			{
				float height = GetElementHeight(elements[i - 1]);
				y = elements[i - 1].localPosition.y - height - padding;
			}
			elements[i].localPosition = new Vector3(0f, y, elements[i].localPosition.z);
		}
		return true;
	}
}
