/*
 * Drives a tutorial overlay that covers the screen except for a rectangle around a target, with an
 * optional talking head and a pointing arrow. One instance is made on first access to Instance
 * from the NGUI/Mask resource and is kept across scene loads. The Show overloads turn a
 * GameObject, its BoxCollider or given sizes into a screen rectangle, then hand it to
 * TutorialMaskViewController.Show. Several of them also pulse the target's scale with a ping-pong
 * tween. Hide stops that tween, destroys the head and resets the view controller before
 * deactivating the mask.
 */
using UnityEngine;

public class TutorialMask : HNBaseBehaviour 
{
	public enum PIVOT
	{
		TOP,
		CENTER,
		BOTTOM,
		TOP_LEFT,
		RESET,
	}

	public enum ARROW_TYPE
	{
		QUICK_FIGHT,
		STORE_ICON,
		READY_BTN,
		STEAL_BTN,
		COLLECT_REWARD_BTN,

		// the arrow's direction, as the callers name the arrow for each of these buttons
		OUT = QUICK_FIGHT,
		DOWN_LEFT = STORE_ICON,
		DRAGON = READY_BTN,
		RIGHT = STEAL_BTN,
		LEFT_UP_RIGHT_DOWN = COLLECT_REWARD_BTN,
	}
	
	/// <summary>
	/// Show and Hide act on this field rather than on this, so Instance must have been read before
	/// they are called.
	/// </summary>
	private static TutorialMask instance = null;
	
	private TutorialMaskViewController viewController;
	private TweenScale scaleScript;
	private TutorialHead tutorialHead;

	#region Accessors
	public static TutorialMask Instance
	{
		get
		{
			if (instance == null)
			{		
				// Requires the loaded prefab to carry a TutorialMask component on its root.
				GameObject prefab = Instantiate(Resources.Load("NGUI/Mask")) as GameObject;
				instance = prefab.GetComponent<TutorialMask>();
				DontDestroyOnLoad(instance.gameObject);
			}
		
			return instance;
		}
	}

	#endregion
	
	#region Monobehaviour functions
	public void Awake()
	{		
		// Requires the child HNViewController to be a TutorialMaskViewController. Otherwise the
		// as-cast leaves viewController null.
		viewController = gameObject.GetComponentInChildren<HNViewController>() as TutorialMaskViewController;
	}
	#endregion

	public void ShowHead()
	{
		// tutorialHead tracks only the latest head opened, so HideHead removes just that one.
		tutorialHead = TutorialHead.Open();
		tutorialHead.transform.parent = transform.Find("MaskRoot/Panel");
		// Puts the head on the mask's layer so it is drawn with the mask panel.
		NGUITools.SetLayer(tutorialHead.gameObject, gameObject.layer);
		tutorialHead.transform.localScale = new Vector3(2, 2, 2);
		tutorialHead.transform.localPosition = new Vector3(0.0f, 460.0f, -5.0f);
		tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;
	}

	/// <summary>
	/// Same placement as the parameterless ShowHead, but with caller-supplied text.
	/// </summary>
	public void ShowHead(string text)
	{
		tutorialHead = TutorialHead.Open();
		tutorialHead.transform.parent = transform.Find("MaskRoot/Panel");
		NGUITools.SetLayer(tutorialHead.gameObject, gameObject.layer);
		tutorialHead.transform.localScale = new Vector3(2, 2, 2);
		tutorialHead.transform.localPosition = new Vector3(0.0f, 460.0f, -5.0f);
		tutorialHead.DisplayedText = text;
	}
	
	public void HideHead()
	{
		if (tutorialHead == null)
		{
			return;
		}
		// Deactivating first hides it at once, because Destroy takes effect only at the end of the
		// frame.
		tutorialHead.gameObject.SetActive(false);
		Destroy(tutorialHead.gameObject);
	}

	public void ShowArrow(TutorialMask.ARROW_TYPE arrowtype, float delayTime = 0.0f)
	{
		viewController.ShowArrow(arrowtype, delayTime);
	}

	public void Show(GameObject go, Camera goCamera, bool scaling, Vector3 colliderCenter, Vector3 colliderSize)
	{
		// The mask is activated and any earlier pulse stopped even when an early return below
		// leaves the rectangle as it was.
		instance.gameObject.SetActive(true);

		StopScaling();
		
		if(go == null)
		{
			return;
		}

		// Falls back to the camera tagged NGUISceneCamera. Without either camera, nothing more is
		// shown.
		if (goCamera == null && GameObject.FindWithTag("NGUISceneCamera") != null)
		{			
			goCamera = GameObject.FindWithTag("NGUISceneCamera").camera;
		}

		if (goCamera == null)
		{
			return;
		}

		// colliderCenter is in the object's local space and is taken to world space, then to
		// screen pixels. colliderSize is passed on unconverted as the rectangle's size.
		Vector3 srcCamPos = goCamera.WorldToScreenPoint(go.transform.localToWorldMatrix.MultiplyPoint(colliderCenter));		
		Show(PIVOT.CENTER, srcCamPos.x, srcCamPos.y, colliderSize.x, colliderSize.y);
		
		if (scaling)
		{
			Scale(go);
		}
	}

	public void Show(GameObject go, Camera goCamera, bool scaling)
	{		
		instance.gameObject.SetActive(true);

		StopScaling();
		
		if(go == null)
		{
			return;
		}
		
		// Like the overload above, but centre and size come from the object's BoxCollider. Without
		// a BoxCollider it stops after activating the mask.
		BoxCollider goCollider = go.GetComponent<BoxCollider>();
		
		if(goCollider == null)
		{
			return;
		}

		if (goCamera == null && GameObject.FindWithTag("NGUISceneCamera") != null)
		{			
			goCamera = GameObject.FindWithTag("NGUISceneCamera").camera;
		}

		if (goCamera == null)
		{
			return;
		}

		Vector3 srcCamPos = goCamera.WorldToScreenPoint(go.transform.localToWorldMatrix.MultiplyPoint(goCollider.center));		
		Show(PIVOT.CENTER, srcCamPos.x, srcCamPos.y, goCollider.size.x, goCollider.size.y);
		
		if (scaling)
		{
			Scale(go);
		}
	}

	public void Show(GameObject go, Camera goCamera, PIVOT pivot, bool scaling)
	{
		instance.gameObject.SetActive(true);

		StopScaling();
		
		if(go == null)
		{
			return;
		}
		
		BoxCollider goCollider = go.GetComponent<BoxCollider>();
		
		if(goCollider == null)
		{
			return;
		}
		
		// Anchors on the transform position rather than the collider centre, using only the
		// collider's size.
		Show(go, goCamera, pivot, goCollider.size.x, goCollider.size.y, scaling);
	}

	public void Show(GameObject go, Camera goCamera, PIVOT pivot, float rectWidth, float rectHeight, bool scaling)
	{
		Show (go, goCamera, pivot, rectWidth, rectHeight, scaling, Vector2.zero);
	}
	
	public void Show(GameObject go, Camera goCamera, PIVOT pivot, float rectWidth, float rectHeight, bool scaling, Vector2 offset)
	{
		instance.gameObject.SetActive(true);

		StopScaling();
		
		if (goCamera == null && GameObject.FindWithTag("NGUISceneCamera") != null)
		{			
			goCamera = GameObject.FindWithTag("NGUISceneCamera").camera;
		}

		if(go == null || goCamera == null) 
		{
			return;
		}
	
		// Uses the object's world position, and offset is added in screen pixels.
		Vector3 srcCamPos = goCamera.WorldToScreenPoint(go.transform.position);
		Show(pivot, srcCamPos.x + offset.x, srcCamPos.y + offset.y, rectWidth, rectHeight);

		if (scaling)
		{
			Scale(go);
		}			
	}

	/// <summary>
	/// The GameObject-based overloads all reach the view controller through this one.
	/// </summary>
	public void Show(PIVOT pivot, float rectCenterScreenX, float rectCenterScreenY, float rectWidth, float rectHeight)
	{		
		instance.gameObject.SetActive(true);

		StopScaling();		
		viewController.Show(pivot, rectCenterScreenX, rectCenterScreenY, rectWidth, rectHeight);
	}
	
	/// <summary>
	/// rectCenterOffset is in range [0.0-1.0]
	/// </summary>
	public void Show(Camera goCamera, PIVOT pivot, float rectCenterOffsetX, float rectCenterOffsetY, float rectWidth, float rectHeight)
	{
		// Does not call StopScaling, so a pulse started by an earlier Show keeps running.
		instance.gameObject.SetActive(true);
		// Offsets are fractions of the screen. On a 1080-pixel-wide screen, x 0.5 gives 540. Y is
		// also multiplied by Misc.Scale(goCamera).
		viewController.Show(pivot, rectCenterOffsetX * Screen.width, rectCenterOffsetY * Screen.height * Misc.Scale(goCamera), rectWidth, rectHeight);
	}

	public void Show(Camera goCamera, PIVOT pivot, Vector2 rectCenter, Vector2 rectSize)
	{
		instance.gameObject.SetActive(true);
		Show(goCamera, pivot, rectCenter.x, rectCenter.y, rectSize.x, rectSize.y);
	}

	public void HideArrow()
	{
		viewController.HideArrow();
	}

	public void Hide()
	{
		// Stops the pulse so the target returns to unit scale, removes the head and resets the
		// mask pieces before deactivating.
		StopScaling();

		HideHead();

		viewController.Hide();

        instance.gameObject.SetActive(false);
    }

	private void Scale(GameObject go)
	{
		// Pulses the target towards 1.05 in each axis over 0.5 s, back and forth until
		// StopScaling.
		scaleScript = TweenScale.Begin(go, 0.5f, Vector3.one * 1.05f);
		scaleScript.style = UITweener.Style.PingPong;
		scaleScript.delay = 0.0f;
		scaleScript.enabled = true;
	}

	private void StopScaling()
	{
		if (scaleScript != null)
		{	
			scaleScript.enabled = false;
			// The target is set back to unit scale whatever scale it had before the pulse.
			scaleScript.transform.localScale = Vector3.one;
			scaleScript = null;
		}
	}
}
