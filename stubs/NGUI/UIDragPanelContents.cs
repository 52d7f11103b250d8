/*
 * Stands in for NGUI's UIDragPanelContents, which lets a drag on its object scroll a draggable
 * panel. There is no dragging without input, so it only names the panel.
 */
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
