/*
 * Scene for 3D views that switches every active HUD on or off together with its own enabled state.
 * It reports visibility through SetActiveState when it appears or disappears, and OnClose logs
 * before running the SceneClosed hook.
 */
using UnityEngine;

public class HN3DScene : HNScene
{
	public HN3DScene ()
	{
	}

	public override bool Enable {
		get {
			return isEnabled;
		}
		set {
			// Returning on an unchanged value keeps repeated sets from toggling the HUDs again.
			if (isEnabled == value) {
				return;
			}
			base.Enable = value;

			if (isEnabled) {
				EnableHuds();
			} else {
				DisableHuds();
			}
		}
	}

	void EnableHuds ()
	{
		foreach (HNNGUIiHud hud in NGUITools.FindActive<HNNGUIiHud>()) {
			hud.Enable = true;
		}
	}

	void DisableHuds ()
	{
		foreach (HNNGUIiHud hud in NGUITools.FindActive<HNNGUIiHud>()) {
			hud.Enable = false;
		}
	}
	
	public virtual void SetActiveState (bool active)  
	{
		HNDebug.Log ("HN3DScene: " + name + " setActivestate" + active);
	}

	public override void SceneWillAppear ()
	{
		base.SceneWillAppear ();
		SetActiveState (true);
	}

	public override void SceneDidDisappear ()
	{
		base.SceneDidDisappear ();
		SetActiveState (false);
	}

	public virtual void OnClose ()
	{
		HNDebug.Log ("HN3DScene: " + name + " closed");
		SceneClosed ();
	}
}
