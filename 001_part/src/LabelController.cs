/*
 * Shows floating text that rises and fades. DisplayText places it, sets alpha to 1 and a hide time
 * displayDuration ahead, and Update moves and fades it until then. With the defaults it rises 1.68
 * units while alpha drops by about 1 over 1.4 s.
 */
using UnityEngine;

public class LabelController : HNBaseBehaviour
{
	public float displayDuration = 1.4f;
	public float moveupSpeedRatio = 1.2f;

	private UILabel label;
	private float timeToHide;

	//The time elapsed since last update is too short. (Time.time - enableTime is not accurate after enabling the UILabel component)
	private bool firstUpdateAfterEnable;
	private float enableTime;

	public void Start()
	{
		CacheReferences();
		// DisplayText uses the label found here, so Start must run first.
		this.label = objectRef.GetComponentInChildren<UILabel>();
		this.label.enabled = false;
		this.label.transform.localScale = new Vector3(90, 90, 1);
	}

	public void OnDestroy()
	{
		this.label = null;
	}

	public void Update()
	{

		if(this.label.enabled)
		{
			if(this.timeToHide < Time.time)
			{
				this.label.enabled = false;
			}
			else if(this.firstUpdateAfterEnable)
			{
				// The first step covers all the time since DisplayText; later steps cover only the
				// frame delta.
				DoMoveUpAndFadeOutAnimation(Time.time - this.enableTime);
				this.firstUpdateAfterEnable = false;
			}
			else
			{
				DoMoveUpAndFadeOutAnimation(Time.deltaTime);
			}
		}
	}

	public void DoMoveUpAndFadeOutAnimation(float deltatime)
	{
		transformRef.position += Vector3.up * deltatime * this.moveupSpeedRatio;
		float dFade = deltatime / displayDuration;

		label.alpha -= dFade;
	}

	public void DisplayText(Vector3 pos, string textToDisplay)
	{
        this.label.enabled = false;
        HNLocalizationUtils.SetUILabelText(label, textToDisplay);

		this.transform.position = pos;

		// Start
		this.label.alpha = 1;
		this.enableTime = Time.time;
		this.timeToHide = this.enableTime + displayDuration;
		this.firstUpdateAfterEnable = true;
		this.label.enabled = true;
	}
}
