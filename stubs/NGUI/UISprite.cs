/*
 * Stands in for NGUI's UISprite: a widget showing one sprite of an atlas, by name, filled to
 * fillAmount (0 to 1).
 */
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get
		{
			return mSpriteName;
		}
		set
		{
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
