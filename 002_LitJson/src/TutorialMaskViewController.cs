/*
 * Lays out four mask pieces and a background texture so that only a rectangle plus a border stays
 * uncovered, and places a pointing arrow for specific buttons. Show stores the pivot, centre and
 * size in screen pixels and lays them out at once if the NGUIUtilScalableUIRoot is known.
 * Otherwise Update fetches the root on a later frame and lays them out then. CalcToShow converts
 * the rectangle into the root's manual size, scales the masks and sets the background material's
 * texture offset, scale and clip sharpness. isShowing is static and shared by every instance.
 */
using UnityEngine;

public class TutorialMaskViewController : HNViewController
{ 
	#region Variables
	public GameObject topMask;
	public GameObject bottomMask;
	public GameObject leftMask;
	public GameObject rightMask;
	
	public UITexture bg;

	public GameObject arrow;
	public UISprite spArraw;

	private static bool isShowing = false;

	private TutorialMask.PIVOT pivot;
	private float rectCenterScreenX;
	private float rectCenterScreenY;
	private float rectWidth;
	private float rectHeight;

	/// <summary>
	/// Padding in manual units added around the rectangle for the side masks and the clip range.
	/// </summary>
	private Vector2 BORDER_SIZE = new Vector2(22.0f, 22.0f);

    // clip softness: 
    // > 0	Soft clipping
    // 0	No soft clipping
    private int clipSoftness = 15;
	/// <summary>
	/// Fetched in Update. manualScreenSize cannot be read while it is still null.
	/// </summary>
	private NGUIUtilScalableUIRoot	uiRoot				= null;
    #endregion

    #region Accessors
    public bool IsShowing
	{
		get {return isShowing;}
	}
	
	/// <summary>
	/// The root's manual width and height, the units CalcToShow lays out in.
	/// </summary>
	public Vector2 manualScreenSize
	{
		get {return new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);}
	}
    #endregion
	
	#region Monobehaviour functions
	public void Update()
	{
		// The lookup repeats only while the root is null. A Show that arrived before it was found
		// is laid out here.
		if (uiRoot == null)
		{
			uiRoot = GetComponent<NGUIUtilScalableUIRoot>();
			if (isShowing)
			{
				CalcToShow();
			}
		}
	}
	#endregion
	
	#region Public functions
	public void Show(TutorialMask.PIVOT pivot, float rectCenterScreenX, float rectCenterScreenY, float rectWidth, float rectHeight)
	{
		isShowing = true;

		// Clears any arrow, or pending delayed arrow, left from an earlier step.
		HideArrow();		
		
		this.pivot = pivot;
		this.rectCenterScreenX = rectCenterScreenX;
		this.rectCenterScreenY = rectCenterScreenY;
		this.rectWidth = rectWidth;
		this.rectHeight = rectHeight;
		
		// Without a root, the values are kept and Update lays them out later.
		if (uiRoot != null)
		{
			CalcToShow();
		}
	}

	public void ShowArrow(TutorialMask.ARROW_TYPE arrowtype, float delayTime = 0.0f)
	{
		// Aliases such as OUT and DRAGON share values with these cases and select them. The
		// rotation, scale, tween range and sprite pivot set in one case are not reset by the
		// others, so they persist into later calls. A positive delay schedules the parameterless
		// ShowArrow, which HideArrow cancels.
		switch (arrowtype)
		{
		case TutorialMask.ARROW_TYPE.QUICK_FIGHT:
			arrow.transform.localPosition = new Vector3(-55, 170, -1);
			if (delayTime <= 0.0f)
			{
				arrow.SetActive(true);
			}
			else
			{
				Invoke("ShowArrow", delayTime);
			}
			break;
		case TutorialMask.ARROW_TYPE.STORE_ICON:
			// Placed 70 units above the bottom mask's current position, so it follows the last
			// layout.
			arrow.transform.localPosition = new Vector3(200, bottomMask.transform.localPosition.y + 70.0f, -1);
			arrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 290.0f));
			TweenScale scaleTween1 = arrow.GetComponent<TweenScale>();
			scaleTween1.from.x = 1.0f;
			scaleTween1.from.y = 1.0f;
			scaleTween1.from.z = 1.0f;
			scaleTween1.to.x = 1.2f;
			scaleTween1.to.y = 1.2f;
			scaleTween1.to.z = 1.0f;
			if (delayTime <= 0.0f)
			{
				arrow.SetActive(true);
			}
			else
			{
				Invoke("ShowArrow", delayTime);
			}
			break;
		case TutorialMask.ARROW_TYPE.COLLECT_REWARD_BTN:
			arrow.transform.localPosition = new Vector3(-140.0f, -283.3f, -1);
			arrow.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 85.0f);
			arrow.transform.localScale = new Vector3(-1, 1, 1);
			TweenScale scaleTween2 = arrow.GetComponent<TweenScale>();
			// Negative x matches the mirrored localScale, so the pulse keeps the arrow flipped.
			scaleTween2.from.x = -1.0f;
			scaleTween2.from.y = 1.0f;
			scaleTween2.from.z = 1.0f;
			scaleTween2.to.x = -1.2f;
			scaleTween2.to.y = 1.2f;
			scaleTween2.to.z = 1.0f;
			if (delayTime <= 0.0f)
			{
				arrow.SetActive(true);
			}
			else
			{
				Invoke("ShowArrow", delayTime);
			}
			break;
		case TutorialMask.ARROW_TYPE.STEAL_BTN:
			arrow.transform.localPosition = new Vector3(38, -37, -1);
			spArraw.pivot = UIWidget.Pivot.BottomLeft;
			if (delayTime <= 0.0f)
			{
				arrow.SetActive(true);
			}
			else
			{
				Invoke("ShowArrow", delayTime);
			}
			break;
		case TutorialMask.ARROW_TYPE.READY_BTN:
			arrow.transform.localPosition = new Vector3(-81.0f, bottomMask.transform.localPosition.y + 70.0f, -1);
			if (delayTime <= 0.0f)
			{
				arrow.SetActive(true);
			}
			else
			{
				Invoke("ShowArrow", delayTime);
			}
			break;
		}
	}

	private void ShowArrow()
	{
		arrow.SetActive(true);
	}

	public void HideArrow()
	{
		// Cancelling first stops a delayed show from reappearing, even when arrow is unset.
		CancelInvoke("ShowArrow");
		if (arrow != null)
		{
			arrow.SetActive(false);
		}
	}
	#endregion
	
	#region Private functions
	private void CalcToShow()
	{		
		// A zero width or height, as after Reset, skips layout and leaves the pieces as they are.
		if (rectWidth == 0 || rectHeight == 0)
			return;
		
		// Converts pixels to manual units. With a manual width of 640 on a 1280-pixel screen, x
		// 400 becomes 200.
		float rectCenterX = rectCenterScreenX * manualScreenSize.x / Screen.width;
		float rectCenterY = rectCenterScreenY * manualScreenSize.y / Screen.height;
		
		switch(pivot)
		{
		// For TOP or BOTTOM, the given y is that edge of the rectangle and is moved here to its
		// centre. Other pivots, TOP_LEFT included, treat y as the centre. X is always the centre.
		case TutorialMask.PIVOT.TOP:
			rectCenterY -= rectHeight * 0.5f;
			break;
		case TutorialMask.PIVOT.BOTTOM:
			rectCenterY += rectHeight * 0.5f;
			break;
		}
		
		// Left and bottom are the distances from the screen's left and bottom edges to the
		// rectangle, and right and top take the rest. With manual width 640, centre 200 and width
		// 100, left is 150 and right is 390.
		float maskWidthLeft = rectCenterX - rectWidth * 0.5f;
		float maskHeightBottom = rectCenterY - rectHeight * 0.5f;
		float maskWidthRight = manualScreenSize.x - maskWidthLeft - rectWidth;
		float maskHeightTop = manualScreenSize.y - maskHeightBottom - rectHeight;
		
		topMask.transform.localScale = new Vector3(manualScreenSize.x, maskHeightTop, 1.0f);
		bottomMask.transform.localScale = new Vector3(manualScreenSize.x, maskHeightBottom, 1.0f);		
		// Side masks span the rectangle's height plus 22 above and below.
		leftMask.transform.localScale = new Vector3(maskWidthLeft, rectHeight + 2.0f * BORDER_SIZE.x, 1.0f);		
		rightMask.transform.localScale = new Vector3(maskWidthRight, rectHeight + 2.0f * BORDER_SIZE.y, 1.0f);
		
		// Fraction of the height by which the centre sits above mid-screen. A centre of 600 on a
		// height of 960 gives 0.125.
		float anchorOffset = rectCenterY / manualScreenSize.y - 0.5f;
		leftMask.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.0f, anchorOffset);
		rightMask.GetComponent<UIAnchor>().relativeOffset = new Vector2(0.0f, anchorOffset);
		 
		// x and y are the centre relative to mid-screen, and z and w are the half extents
		// including the border.
		Vector4 clipRange = new Vector4(rectCenterX - manualScreenSize.x * 0.5f, rectCenterY -  manualScreenSize.y * 0.5f, rectWidth * 0.5f + BORDER_SIZE.x, rectHeight * 0.5f + BORDER_SIZE.y);
		
		bg.gameObject.transform.localScale = new Vector3(manualScreenSize.x, manualScreenSize.y, 1.0f);
		
		// DontSave keeps the material from being saved with the scene.
		bg.material.hideFlags = HideFlags.DontSave;
		// Offsets the texture by the clip centre and scales it by the half extents.
		bg.material.mainTextureOffset = new Vector2(-clipRange.x / clipRange.z, -clipRange.y / clipRange.w);
		bg.material.mainTextureScale = new Vector2(1.0f / clipRange.z, 1.0f / clipRange.w);
		
		Vector2 soft = Vector2.one * clipSoftness;
		
		Vector2 sharpness = new Vector2(1000.0f, 1000.0f);
		
		// Sharpness is the half extent over the softness. A half width of 72 with softness 15
		// gives 4.8. It stays at 1000 when the softness is zero.
		if (soft.x > 0.0f) sharpness.x = clipRange.z / soft.x;
		if (soft.y > 0.0f) sharpness.y = clipRange.w / soft.y;
		
		bg.material.SetVector("_ClipSharpness", new Vector4(sharpness.x, sharpness.y, 0.0f, 0.0f));
	}
	#endregion
	
	#region Disposal
	public void Hide()
	{
		// A second Hide does nothing, because isShowing is already false.
		if (!isShowing)
		{
			return;
		}
		
		isShowing = false;

        Reset ();
    }

    /// <summary>
    /// Zero width and height make CalcToShow return early until the next Show, and zero scale hides
    /// the background and every mask piece.
    /// </summary>
    private void Reset()
    {
        rectCenterScreenX = 0.0f;
        rectCenterScreenY = 0.0f;
        rectWidth = 0.0f;
        rectHeight = 0.0f;

        HideArrow();

        bg.gameObject.transform.localScale = Vector3.zero;

        topMask.transform.localScale = Vector3.zero;
        bottomMask.transform.localScale = Vector3.zero;
        leftMask.transform.localScale = Vector3.zero;
        rightMask.transform.localScale = Vector3.zero;
    }
    #endregion
}
