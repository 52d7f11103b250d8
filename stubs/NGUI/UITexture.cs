/*
 * Stands in for NGUI's UITexture: a widget showing a whole texture, either its own or its
 * material's main texture.
 */
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Material mMaterial;
	[SerializeField] Texture mTexture;

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			return mMaterial != null ? mMaterial.mainTexture : null;
		}
		set
		{
			mTexture = value;

			if (mMaterial != null)
			{
				mMaterial.mainTexture = value;
			}
		}
	}
}
