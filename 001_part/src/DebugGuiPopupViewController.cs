/*
 * Slides the popup in and out with iTween, moving the scroll panel and the popup left by
 * positionChange from their starting x. Clicks on the main view stay blocked until the scroll
 * panel's move completes.
 */
using UnityEngine;

public class DebugGuiPopupViewController : HNViewController {
	public UIPanel popup;
	public UILabel popupVarName;
	public UIInput popupInput;
	
	public UIDraggablePanel scrollPanelDrag;
	public UIPanel scrollPanel;
	
	[HideInInspector]
	public float initialScrollX;
	[HideInInspector]
	public float initialPopupX;
	[HideInInspector]
	public float positionChange = 1000f;
	
	bool isShowing = false;
	
	public DebugGuiMainViewController mainViewController;
	public override void Awake() {
		// Starting x values are recorded once, so show and hide have fixed targets: a scroll panel
		// at 0 goes to -1000 and back to 0.
		initialScrollX = scrollPanel.gameObject.transform.localPosition.x;
		initialPopupX = popup.gameObject.transform.localPosition.x;
	}
	
	// pops up in the middle of the screen
	public void ShowPopup(string varName, string currentValue) {
		isShowing = true;
		mainViewController.eventIsBlocked = true;
		scrollPanelDrag.DisableSpring();
		scrollPanelDrag.enabled = false;
		popupVarName.text = varName;
		popupInput.label.text = currentValue;
		popupInput.defaultText = currentValue;
		// iTween calls UnblockClick on this GameObject when this one-second move finishes.
		iTween.MoveTo(scrollPanel.gameObject, iTween.Hash("x", initialScrollX - positionChange, "time", 1f, "islocal", true, "oncomplete", 
			"UnblockClick", "oncompletetarget", gameObject));
		iTween.MoveTo(popup.gameObject, iTween.Hash("x", initialPopupX - positionChange, "time", 1f, "islocal", true));
	}
	
	public void HidePopup() {
		isShowing = false;
		// Clicks stay blocked during the hide move as well.
		mainViewController.eventIsBlocked = true;
		scrollPanelDrag.enabled = false;
		iTween.MoveTo(scrollPanel.gameObject, iTween.Hash("x", initialScrollX, "time", 1f, "islocal", true, "oncomplete", 
			"UnblockClick", "oncompletetarget", gameObject));
		iTween.MoveTo(popup.gameObject, iTween.Hash("x", initialPopupX, "time", 1f, "islocal", true));		
	}
	
	public void UnblockClick() {
		mainViewController.eventIsBlocked = false;
		// Dragging returns only after a hide; after a show the scroll panel stays fixed.
		if (isShowing == false){
			scrollPanelDrag.enabled = true;
		}
	}
}
