/*
 * Fades two labels and an animated sprite together toward a target alpha that ShowPrompt and
 * HidePrompt set. Update eases the sprite's alpha with SmoothDamp (0.3 s smoothing) and disables
 * the sprite once it reaches zero.
 */
using UnityEngine;

public class AimingPromptController: HNViewController
{
	public UILabel				leftMsg;
	public UILabel				rightMsg;
	public UISprite				animObj;
	
	private bool				visible;
	
	private float				targetAlpha;
	private float				fadeVelocity;
	
	public override void Awake()
	{
		// targetAlpha is 0 at this point, so the prompt starts fully transparent.
		SetTransparency(targetAlpha);
	}
	
	public void Update()
	{
		if (targetAlpha != animObj.alpha)
		{
			SetTransparency(Mathf.SmoothDamp(animObj.alpha, targetAlpha, ref fadeVelocity, 0.3f));
			if (animObj.alpha == 0.0f)
			{
				animObj.enabled = false;
			}
		}
	}
	
	public void ShowPrompt()
	{
		if (visible)
		{
			return;
		}
		
		visible = true;
		
		// The sprite is disabled only after a full fade-out, so fading back in restarts it from
		// the atlas's first sprite.
		if (!animObj.enabled)
		{
			AnimRestart();
		}
		
		targetAlpha = 1.0f;
	}
	
	public void HidePrompt()
	{
		if (!visible)
		{
			return;
		}
		
		visible = false;
		
		targetAlpha = 0.0f;
	}
	
	private void SetTransparency(float alpha)
	{
		leftMsg.alpha = alpha;
		rightMsg.alpha = alpha;
		animObj.alpha = alpha;
	}
	
	private void AnimRestart()
	{
		UISprite uiSprite = animObj.GetComponent<UISprite>();
		uiSprite.spriteName = uiSprite.atlas.spriteList[0].name;
		
		animObj.enabled = true;
	}
	
	public bool IsVisible()
	{
		return visible;
	}
}
