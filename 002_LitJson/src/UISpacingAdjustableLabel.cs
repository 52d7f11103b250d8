/*
 * A UILabel that draws and measures its text with its own horizontal and vertical spacing instead
 * of the shared font's. Around each fill and each size measurement it swaps xSpacing and ySpacing
 * into the font, runs the base code, then restores the font's values, so other labels using the
 * same font keep their spacing. The measured size is cached until MarkAsChanged runs, which the
 * spacing setters call whenever a value changes.
 */
using UnityEngine;

/// <summary>
/// Extended UILabel that allows to adjust spacing
/// </summary>
[AddComponentMenu("NGUI/UI/UISpacingAdjustableLabel")]
[ExecuteInEditMode]
public class UISpacingAdjustableLabel : UILabel
{
	#region Fields
	
	[HideInInspector]
	[SerializeField]
	private int mxSpacing = 0;
	[HideInInspector]
	[SerializeField]
	private int mySpacing = 0;
	
	/// <summary>
	/// True while mCachedSize matches the current text and spacing.
	/// </summary>
	private bool mSizeHasCached = false;
	private Vector2 mCachedSize = Vector2.one;
	
	#endregion

	#region Properties

	/// <summary>
	/// Initial horizontal spacing
	/// </summary>
    public int xSpacing
    {
        get
        {
            return mxSpacing;
        }

        set
        {
            if (mxSpacing != value)
            {
                mxSpacing = value;
                // Invalidates the cached size and flags the label for a redraw.
                MarkAsChanged();
            }
        }
    }

	/// <summary>
	/// Initial vertical spacing
	/// </summary>
    public int ySpacing
    {
        get
        {
            return mySpacing;
        }

        set
        {
            if (mySpacing != value)
            {
                mySpacing = value;
                MarkAsChanged();
            }
        }
    }

	#endregion

	/// <summary>
    /// Cancel cached size when change label state
    /// </summary>
    public override void MarkAsChanged()
    {
        // Clears the cache before the base call so the next relativeSize read measures again.
        mSizeHasCached = false;
        base.MarkAsChanged();
    }

	/// <summary>
	/// Apply spacing values to font
	/// </summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // Without a font nothing is added to the buffers.
        if (font == null)
        {
            return;
        }
        
        int _oldFontHorizontalSpacing = font.horizontalSpacing;
        int _oldFontVerticalSpacing = font.verticalSpacing;
        
        font.horizontalSpacing = xSpacing;
        font.verticalSpacing = ySpacing;

        base.OnFill(verts, uvs, cols);

        // Restores the font's own spacing so the swap never outlives this fill.
        font.horizontalSpacing = _oldFontHorizontalSpacing;
        font.verticalSpacing = _oldFontVerticalSpacing;
    }

	/// <summary>
	/// Override calculation of real size to consider spacing
	/// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            if (font == null)
            {
                // Without a font a unit size is returned and nothing is cached.
                return Vector2.one;
            }
			
			if (!mSizeHasCached)
            {
                int _oldFontHorizontalSpacing = font.horizontalSpacing;
                int _oldFontVerticalSpacing = font.verticalSpacing;
    
                font.horizontalSpacing = xSpacing;
                font.verticalSpacing = ySpacing;
                
                // Uses the base MarkAsChanged rather than this class's override, which would clear
                // mSizeHasCached.
                base.MarkAsChanged();
                // Measured with the label's spacing swapped in, so the size matches what OnFill
                // draws.
                mCachedSize = font.CalculatePrintedSize(processedText, supportEncoding, symbolStyle);
    
                font.horizontalSpacing = _oldFontHorizontalSpacing;
                font.verticalSpacing = _oldFontVerticalSpacing;
                
                mSizeHasCached = true;                    
            }
			
			return mCachedSize;
        }
    }
}
