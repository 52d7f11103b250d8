/*
 * HUD form of the NGUI scene. Its Enable toggles listeners and buttons without the finger-gesture
 * step, and its Awake skips scene-stack registration. Listeners still attached are removed when
 * the HUD is destroyed.
 */
using UnityEngine;

public class HNNGUIiHud : HNNGUIScene
{	
	public HNNGUIiHud ()
	{
	}
	
	public override bool Enable {
		get {
			return isEnabled;
		}
		set {
			if (isEnabled == value) {
				return;
			}
			isEnabled = value;
			
			// There is no null check here, so a HUD needs a view controller among its children.
			viewController.ShouldResponse = isEnabled;
			
			if (isEnabled) {
				AddEventListener ();
				EnableButton ();
			} else {
				RemoveEventListener ();
				DisableButton ();
			}
		}
	}
	
	public override void Awake ()
	{
		viewController = gameObject.GetComponentInChildren<HNViewController> ();
	}
	
	public virtual void OnDestroy ()
	{		
		if (isEnabled) {
			RemoveEventListener ();
		}
	}
}
