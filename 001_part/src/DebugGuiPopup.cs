/*
 * Passes show and hide requests to DebugGuiPopupViewController and exposes the typed text as
 * latestValue. Confirm and cancel both only hide; the caller reads the value.
 */
using UnityEngine;

public class DebugGuiPopup : HNNGUIiHud {
	DebugGuiPopupViewController popupController;
	
	public override void Awake() {
		viewController = gameObject.GetComponent<HNViewController>();
		// popupController is null when the controller on this GameObject is another kind.
		popupController = viewController as DebugGuiPopupViewController;
	}
	
	public void OnCancelPopup() {
		popupController.HidePopup();
	}
	public void OnConfirmPopup() {
		popupController.HidePopup();
	}
	
	public void ShowPopup(string varName, string currentValue) {
		popupController.ShowPopup(varName, currentValue);
	}
	
	public string latestValue {
		get {
			return popupController.popupInput.text;
		}
	}
}
