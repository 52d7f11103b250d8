/*
 * The player's own avatar in the holster scene, gun in the holster, waiting for the draw. It is
 * dressed as the player is (with the default look if the dressing cannot be read) and loops the
 * holster-waiting animation once the avatar is ready.
 */
using System.Collections;
using UnityEngine;

public class HolsterCharacter : CharacterBaseController
{
	public override void Start()
	{
		base.Start();

		string avatarType;
		string weaponSlug;
		Hashtable dressing;
		if (!GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out avatarType, out weaponSlug, out dressing))
		{
			avatarType = UserContext.instance.me.Is_female ? "female" : Gender.MALE;
			weaponSlug = "rusty-revolver";
			dressing = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
		}
		Init(UserContext.instance.me.Id, AvatarAssetManager.Instance.CreateAvatar(avatarType, weaponSlug, dressing, GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[] { "Shared" }));
	}

	protected override void ConfigAnimClips()
	{
		avatarAnim.Config(new AnimClipConfig(AvatarAnimationClips.HOLSTERING_WAITING, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0, -1f));
	}

	protected override void InitStateUpdate()
	{
		base.InitStateUpdate();
		if (status == Status.NORMAL)
		{
			avatarAnim.CrossFade(AvatarAnimationClips.HOLSTERING_WAITING);
		}
	}
}
