/*
 * Reload indicator view. Awake finds the button, the background sprite and any tweens. Enable
 * switches them all on or off together, and clicks and presses are rebroadcast through Messenger
 * tagged with the GameObject's name.
 */
using UnityEngine;

public class BaseReloadIndicatorController: HNViewController
{
	private UIButton					btn;
	private UISlicedSprite				bg;
	private TweenAlpha					tweenAlpha;
	private TweenScale					tweenScale;
	private TweenRotation				tweenRotation;
	
	public override void Awake()
	{
		btn = gameObject.GetComponent<UIButton>();
		bg = gameObject.GetComponentInChildren<UISlicedSprite>();
		tweenAlpha = gameObject.GetComponentInChildren<TweenAlpha>();
		tweenScale = gameObject.GetComponentInChildren<TweenScale>();
		tweenRotation = gameObject.GetComponentInChildren<TweenRotation>();
	}
	
	public void Enable(bool enabled)
	{
		// Reset input  
		btn.enabled = enabled;
		bg.enabled = enabled;
		
		// The tweens are looked up among children and may be missing, so each one is checked
		// before it is toggled.
		if(tweenAlpha)
		{
			tweenAlpha.enabled = enabled;
		}
		if(tweenScale)
		{
			tweenScale.enabled = enabled;
		}
		if(tweenRotation)
		{
			tweenRotation.enabled = enabled;
		}
		
	}
	
	public void OnClick()
	{
		// Listeners tell indicators apart by GameObject name.
		Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, gameObject.name);
	}
	
	public void OnPress(bool isDown)
	{
		Messenger.Broadcast<string, bool>(MessengerEventType.UI_PRESS_EVENT, gameObject.name, isDown);
	}
}
