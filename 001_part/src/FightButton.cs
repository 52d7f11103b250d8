/*
 * Draws the fight button's countdown loader, shows or hides its faces and collider, and on press
 * shrinks itself over 0.2 seconds. When the shrink ends, it sends GoToFight to uiRoot.
 */
using UnityEngine;

public class FightButton : MonoBehaviour {

	// Outlets
	public UIFilledSprite filledSprite;
	public GameObject frontFaceBGObject;
	public GameObject frontfaceLoaderObject;
	public GameObject backfaceObject;
	public GameObject labelObject;

	public GameObject uiRoot;

	private bool isPressed;

    void Start()
    {
        //hide challenge control ASAP
        if (TutorialUtils.IsWildcat)
        {
            // In the wildcat tutorial the loader starts full and the button starts hidden.
            filledSprite.fillAmount = 1;
            Hide();
        }
    }

	public void Animate()
	{
		// Freezes the loader, so later UpdateLoader calls leave it as it is.
		isPressed = true;

		ScaleDown();


	}

	void ScaleDown()
	{
		TweenScale ts = TweenScale.Begin(gameObject, 0.2f, Vector3.zero);
		ts.eventReceiver = uiRoot;
        // The callback is named by a string, so it has to match a method name on uiRoot.
        ts.callWhenFinished = "GoToFight";
	}

	public void Hide()
	{
		// Disabling the collider keeps a hidden button from being clicked.
		collider.enabled = false;
		frontFaceBGObject.SetActiveRecursively(false);
		frontfaceLoaderObject.SetActiveRecursively(false);
		labelObject.SetActive(false);
	}


	public void Show()
	{
		collider.enabled = true;
		frontFaceBGObject.SetActiveRecursively(true);
		frontfaceLoaderObject.SetActiveRecursively(true);
		labelObject.SetActive(true);
	}

	// percent 0.0f ~ 1.0f
	public void UpdateLoader(float amountLoaded)
	{
		if (isPressed)
		{
			return;
		}

		filledSprite.fillAmount = amountLoaded;
	}

}
