/*
 * Loads boss images from the BossImages folder by Slug alone, whatever the target, into this
 * object's own UITexture.
 */
using UnityEngine;

public class BossImageLoader : ImageLoader {

	public BossImageLoader() { }

	public override void Start()
	{
		base.relativePath = "BossImages";
	}

	protected override string ResFileWithTarget(FileLoader.Target newTarget)
	{
		return Slug;
	}

	protected override UITexture FindUITexture()
	{
		return gameObject.GetComponent<UITexture>();
	}
}
