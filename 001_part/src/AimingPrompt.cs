/*
 * Keeps at most one aiming prompt: Open destroys any earlier instance held in the static go field
 * and loads a fresh one from Resources. Show forwards to the view controller only while Running;
 * Stop hides the prompt first.
 */
using UnityEngine;

public class AimingPrompt: HNBaseBehaviour
{
	public static GameObject			go;
	public AimingPromptController	viewController;
	
	public void Awake()
	{
		viewController = (AimingPromptController)gameObject.GetComponent<HNViewController>();
	}
	
	public override void Stop()
	{
		Hide();
		
		base.Stop();
	}
	
	public void Show()
	{
		if (!Running)
		{
			return;
		}
		
		viewController.ShowPrompt();
	}
	
	public void Hide()
	{
		viewController.HidePrompt();
	}
	
	public bool IsVisible()
	{
		return viewController.IsVisible();
	}
	
	public static AimingPrompt Open()
	{
		if (go != null)
		{
			// Only one prompt exists at a time.
			Object.Destroy(go);
		}
					
		go = Object.Instantiate(Resources.Load("NGUI/DuelScene/AimingPrompt")) as GameObject;
		
		return go.GetComponent<AimingPrompt>();
	}
}
