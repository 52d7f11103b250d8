/*
 * Builds the player's own avatar for the wildcat scene and drives its walk and hold animations.
 * CreateCharacter gathers the dressing, falling back to defaults, creates the avatar and adjusts
 * weapon placement. The avatar stays parked below until InitStateUpdate sees animation ready and
 * dressing done. It then configures clips, moves and scales the avatar, sets its layer and starts
 * walking; PlayHoldAnimation needs that setup first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WildcatCharacter : CharacterBaseController
{
	//Resources path
	public static readonly string WILDCAT_CUBMAP_PATH = "Toon Shading/Sources/Textures/RimLightToonMapRamp";
	
	//cache the cubemap
	public static Cubemap wildcatCubeMap = LoadCubeMap();
	
	public static Cubemap LoadCubeMap()
	{
		
		return Resources.Load(WILDCAT_CUBMAP_PATH,typeof(Cubemap)) as Cubemap;
	}
	
	private const float WILDCAT_AVATAR_SCALE_RATIO = 0.98f;
	
	public void Init(long _id, AvatarComponents _avatarComponents,bool needHighlight)
	{
		base.Init(_id, _avatarComponents);
		
		this.needHighlight = needHighlight;
	}
	
	protected override void SetAvatarTransform ()
	{
		// Parked far below until InitStateUpdate finds the avatar ready, so it is not seen while
		// still being dressed.
		this.avatarComponents.AvatarTransform.localPosition 	= Vector3.down * 1000;
		this.avatarComponents.AvatarTransform.localRotation 	= Quaternion.identity;
	}
	
	public override void Start ()
	{
		base.Start();
		
		this.transformRef.tag = "Wildcat";
		transformRef.position = WildcatScene.WILDCAT_POSITION;
	}
	
	bool initMark = false;
	bool needHighlight;
	protected override void InitStateUpdate ()
	{
		if(this.avatarAnim == null || this.avatarDressing == null)
			return;
		
		// Setup runs once, because animConfiged blocks repeats, and waits until the animation can
		// play and dressing generation has ended.
		if (this.avatarAnim.CanPlay && !this.avatarDressing.IsGenerating && !this.animConfiged)
		{
			ConfigAnimClips();
			this.animConfiged = true;
			avatarComponents.AvatarTransform.localPosition 	= Vector3.zero;
			// Scale comes from the local user's id, shrunk by 2 percent.
			avatarComponents.AvatarTransform.localScale		= CalculateScale(UserContext.instance.me.Id) * WILDCAT_AVATAR_SCALE_RATIO;
			
			this.SetAvatarLayer(LayerMask.NameToLayer("Wildcat"));
			
			this.avatarAnim.Play("WildCat_Player_Walk_");
			this.status = Status.Normal;
			
			if (needHighlight)
			{
				PrepareHighlight();
			}
		}
	}
	
	protected override void ConfigAnimClips ()
	{
		// Walk loops while waiting; hold plays once when a challenge arrives.
		AnimClipConfig wildCatPlayerIdle = new AnimClipConfig("WildCat_Player_Walk_",			WrapMode.Loop, 	AnimationBlendMode.Blend, 	1f, 0, -1);
		this.avatarAnim.Config(wildCatPlayerIdle);
		
		AnimClipConfig wildCatPlayerHold = new AnimClipConfig("WildCat_Player_Hold_",			WrapMode.Once,AnimationBlendMode.Blend, 1f, 0, -1);
		this.avatarAnim.Config(wildCatPlayerHold);
	}
	
	public void PrepareFadeOut()
	{
		Shader fadeOutShader = Shader.Find("Mobile/Transparent/Vertex Color");
		
		foreach(Renderer render in avatarDressing.categoryRenderers.Values)
		{
			render.material.shader = fadeOutShader;
		}
	}
	
	public void PrepareHighlight()
	{
		// Weapon and shadow, when present, are passed to Highlight as transforms to leave out.
		List<Transform> ignorance = new List<Transform>();
		Transform head					= this.avatarComponents.AvatarTransform;
		GameObject weaponObjectRef 		= this.avatarComponents.misc.WeaponObjectRef;
		GameObject shadowObjectRef 		= this.avatarComponents.misc.ShadowObjectRef;
		
		
		if(weaponObjectRef != null)
		{
			ignorance.Add(weaponObjectRef.transform);
		}
		
		if(shadowObjectRef != null)
		{
			ignorance.Add(shadowObjectRef.transform);
		}
		
		Highlight(ignorance);
	}
	
	public void ResumeAnimation()
	{
		this.avatarAnim.Stop();
		this.status = Status.Idle;
	}
	
	public void UnspawnAvatar()
	{
		if(avatarObject)
			AppController.instance.UnspawnAvatar(avatarObject);
	}
	
	public static WildcatCharacter CreateCharacter(bool needHighlight)
	{
		GameObject go = new GameObject("WildcatCharacter");
		WildcatCharacter rtn = go.AddComponent(typeof(WildcatCharacter)) as WildcatCharacter;
		
		string gender;
		string weaponKey;
		Hashtable clothes;
		// Defaults are used when gender, weapon and clothes cannot be retrieved from the user's
		// stored dressing.
		if (!GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out gender ,out weaponKey, out clothes)) {
			gender = UserContext.instance.me.Is_female ? "female" : "male";
			weaponKey = "rusty-revolver";
			clothes = GameUtils.GetDefaultDressing(UserContext.instance.me.Is_female);
		}
		
		rtn.Init(-1, 
					AvatarAssetManager.Instance.CreateAvatar(gender, weaponKey, clothes,
						Vector3.down, Color.gray, new string[]{"WildCat"}), false);
		
		rtn.avatarMisc.ModifyWeaponTransform(AvatarMiscController.WEAPON_POSITION_TYPE.WILD_CAT);
		
		return rtn;
	}
	

	
	public void PlayHoldAnimation()
	{
		// Cross-fades only once clips are configured and dressing is done; otherwise it just logs
		// a warning.
		if(animConfiged && !avatarDressing.IsGenerating)
			avatarAnim.CrossFade("WildCat_Player_Hold_");
		else
			HNDebug.LogWarning("[WildcatCharacter PlayHoldAnimation] not prepared!!");
	}
	
}
