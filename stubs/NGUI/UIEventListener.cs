/*
 * Stands in for NGUI's UIEventListener: a component that turns the events UICamera sends to its
 * object (OnClick, OnPress, by SendMessage) into calls of the delegates set on it. Get adds one to
 * an object, or returns the one already there.
 */
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null)
		{
			onPress(gameObject, isPressed);
		}
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();

		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
