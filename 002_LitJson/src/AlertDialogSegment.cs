/*
 * Groups dialog element transforms so they can be shifted vertically or destroyed together, with
 * Sort left to subclasses for layout. Subclasses place their first element from the previous
 * segment's last element position and height, so segments must be sorted in order.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AlertDialogSegment
{
	protected AlertDialogSegment preSegment;
	protected List<Transform> elements = new List<Transform>();

	public AlertDialogSegment PreSegment
	{
		set {
			this.preSegment = value;
		}
	}

	public virtual bool Sort()
	{
		return true;
	}

	public void Move(float offset)
	{
		foreach (Transform element in elements)
		{
			float x = element.localPosition.x;
			float y = element.localPosition.y + offset;
			element.localPosition = new Vector3(x, y, element.localPosition.z);
		}
	}

	public virtual void Add(Transform newElement)
	{
		elements.Add(newElement);
	}

	public void Remove()
	{
		foreach (Transform element in elements)
		{
			GameObject.Destroy(element.gameObject);
		}
		// Remove ends the segment's use: the list becomes null, so Move, Add, ElementCount and the
		// last-element getters must not be called afterwards.
		elements = null;
	}

	/// <summary>
	/// Takes the largest widget height among the element and its direct children, so a child taller
	/// than its parent still reserves its full height.
	/// </summary>
	protected float GetElementHeight(Transform element)
	{
		float height = GameUtils.GetWidgetHeight(element.gameObject);
		foreach (Transform child in element)
		{
			float childHeight = GameUtils.GetWidgetHeight(child.gameObject);
			if (childHeight > height)
			{
				height = childHeight;
			}
		}
		return height;
	}

	public int ElementCount
	{
		get {
			return elements.Count;
		}
	}

	public float LastElementPosY
	{
		get {
			if (elements.Count > 0)
			{
				return elements[elements.Count - 1].localPosition.y;
			}
			else
			{
				return 0f;
			}
		}
	}

	public float LastElementHeight
	{
		get {
			if (elements.Count > 0)
			{
				return GetElementHeight(elements[elements.Count - 1]);
			}
			else
			{
				return 0f;
			}
		}
	}


}
