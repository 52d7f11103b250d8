/*
 * Stands in for NGUI's UICamera, which in NGUI turns touches and clicks into events sent to the
 * touched object. It keeps the shared state (the selected and hovered objects) and offers Notify,
 * the way NGUI delivers an event: SendMessage to the object, which does nothing when no component
 * there has the method. The touches are the host's play (Play in the Player), which sends a tap
 * on a UI object as this camera does: hovered and selected, OnPress(true), then OnPress(false)
 * and OnClick.
 */
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static bool allowMultiTouch = true;

	/// <summary>
	/// The object under the pointer; buttons use it to tell whether they are highlighted.
	/// </summary>
	public static GameObject hoveredObject;

	static GameObject mSelected;

	/// <summary>
	/// The object that has the keyboard focus. Changing it sends OnSelect(false) to the old
	/// object, then OnSelect(true) to the new one.
	/// </summary>
	public static GameObject selectedObject
	{
		get
		{
			return mSelected;
		}
		set
		{
			if (mSelected == value)
			{
				return;
			}
			if (mSelected != null)
			{
				Notify(mSelected, "OnSelect", false);
			}
			mSelected = value;

			if (mSelected != null)
			{
				Notify(mSelected, "OnSelect", true);
			}
		}
	}

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
