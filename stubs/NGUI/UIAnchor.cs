/*
 * Stands in for NGUI's UIAnchor, which keeps its object at a point of the screen or of a widget.
 * Nothing is laid out on a screen here; it keeps its settings.
 */
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public UIWidget widgetContainer;
	public Vector2 relativeOffset = Vector2.zero;
}
