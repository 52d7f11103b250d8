/*
 * Stretches one renderer sideways, scaling the transform and the texture tiling by the same factor
 * so the texture repeats instead of stretching. Start records the first scale and the world-space
 * bounds width, then applies that width, which gives a factor of one.
 */
using UnityEngine;

// 2D background element
// just add width
public class BackgroundElement2D: BackgroundElement {
	
	#region Public Properties
	
	public float multiplier      = 1.0f;
    public float extraWidth   = 0.0f;

    public override float width
    {
        set
        {
			base.width = value;
            // Negative widths become zero, overwriting the unclamped value the base setter stored.
            actualWidth = value > 0? value: 0;
            // Example: multiplier 1, extraWidth 0 and originalWidth 4 with width 8 give newWidth
            // 8, doubling localScale.x and tiling the texture twice.
            float newWidth = multiplier * actualWidth + extraWidth;
			
			Vector3 scale = renderer.transform.localScale;
            scale.x = originalScale.x * newWidth / originalWidth;
            renderer.transform.localScale = scale;
			
            renderer.material.mainTextureScale = new Vector2(newWidth / originalWidth, 1);
        }
        get
        {
            return actualWidth;
        }
    }
	#endregion
	
	#region Private Properties
	
	/// <summary>
	/// Captured only in Start, so the scale math relies on Start having run before width is set.
	/// </summary>
	Vector3 originalScale;
	float originalWidth;
	
	#endregion
	
	#region Hooks
	
	void Start()
	{
		originalScale = renderer.transform.localScale;
		originalWidth = renderer.bounds.max.x - renderer.bounds.min.x;
		width = originalWidth;
	}
	
	#endregion
}
