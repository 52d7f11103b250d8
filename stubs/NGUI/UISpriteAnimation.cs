/*
 * Stands in for NGUI's UISpriteAnimation: plays the sprite on its object as a flip-book of the
 * atlas sprites whose names start with namePrefix (in order of name), framesPerSecond frames a
 * second on game time, once or looping. Each frame sets the sprite's name and makes it pixel
 * perfect. Reset starts again from the first frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	UISprite mSprite;
	List<string> mFrames;
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;

	void Start()
	{
		Rebuild();
	}

	void Rebuild()
	{
		mSprite = GetComponent<UISprite>();
		mFrames = new List<string>();

		if (mSprite != null && mSprite.atlas != null)
		{
			foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList)
			{
				if (string.IsNullOrEmpty(namePrefix) || s.name.StartsWith(namePrefix, StringComparison.Ordinal))
				{
					mFrames.Add(s.name);
				}
			}
			mFrames.Sort(StringComparer.Ordinal);
		}
	}

	void Update()
	{
		if (!mActive || mFrames == null || mFrames.Count < 2 || framesPerSecond <= 0)
		{
			return;
		}
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;

		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;

			if (++mIndex >= mFrames.Count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive)
			{
				ShowFrame();
			}
		}
	}

	void ShowFrame()
	{
		mSprite.spriteName = mFrames[mIndex];
		mSprite.MakePixelPerfect();
	}

	public void Reset()
	{
		if (mFrames == null)
		{
			Rebuild();
		}
		mActive = true;
		mIndex = 0;
		mDelta = 0f;

		if (mFrames.Count > 0)
		{
			ShowFrame();
		}
	}
}
