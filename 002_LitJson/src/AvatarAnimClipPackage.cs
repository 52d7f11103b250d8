/*
 * A bundle of an avatar's animation clips ("male_Shared", "female_Duel"...). For each key it
 * holds (Default for every weapon, or a weapon key such as Revolver or Shotgun) an
 * AvatarWeaponClips asset listing the clips; Load gives them once the bundle is loaded.
 */
using UnityEngine;

public class AvatarAnimClipPackage : BaseAsset
{
	public AvatarAnimClipPackage(string _name, bool _async) : base(_name, Type.AnimClip, _async)
	{
	}

	public override void Update()
	{
		base.Update();
		if (status == Status.WWW_SUCCEED)
		{
			status = Status.BUNDLE_LOADED;
		}
	}

	public AnimationClip[] Load(string key)
	{
		AvatarWeaponClips clips = assetBundle == null ? null : assetBundle.Load(key, typeof(AvatarWeaponClips)) as AvatarWeaponClips;
		return clips != null && clips.clips != null ? clips.clips : new AnimationClip[0];
	}
}
