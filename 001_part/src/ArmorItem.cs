/*
 * Armor duel item. On the owner's side it is parented to the camera, and applying it to the player
 * plays a shake clip with a sound. On the opponent's side, Start maps the slug to an opponent
 * clip, and ApplyToOpponent shows the model and replays the animation. It schedules the flash at
 * 0.1 s and the sound at 0.2 s, then hides everything when the clip ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArmorItem : BaseDuelItem
{
	private const string ANIM_CLIP_NAME_ON_PLAYER = "armor_shake";
	
	public Animation animationSub;
	
	public AudioClip hitPlayer;
	public AudioClip hitOpponent;
	
	public ParticleSystem flash;
	
	public static Vector3 POSITION = new Vector3(20.4f, -8.170000f, 26.800000f);
	public static Vector3 EULER_ANGLES = new Vector3(0f, 180f, 0f);
	public static Vector3 SCALE = new Vector3(2f, 2f, 2f);
	
	/// <summary>
	/// armor_3 and armor_4 reuse armor_2's opponent clip; a slug absent from this table throws
	/// KeyNotFoundException in Start.
	/// </summary>
	private static Dictionary<string, string> slugToAnimClipOnOpp = new Dictionary<string, string>()
	{
		{"armor_1", "armor_1_opp"},
		{"armor_2", "armor_2_opp"},
		{"armor_3", "armor_2_opp"},
		{"armor_4", "armor_2_opp"}
	};
	
	private string animClipNameOnOpp;
	private List<Renderer> bulletHoles = new List<Renderer>();
	
	public void Start()
	{
		if (!owner)
		{
			animClipNameOnOpp = slugToAnimClipOnOpp[description.Slug];
		}
	}
	
	public override void SetupParent()
	{
		if (owner)
		{
			parent.parent = cameraTransform;
		}
	}
	
	/// <summary>
	/// Empty on purpose, so the base class never turns this item toward the opponent.
	/// </summary>
	public override void Update()
	{
	}
	
	public override void ApplyToPlayer()
	{
		AudioController.PlaySoundClip(hitPlayer, AppController.instance.gameObject, true);
		animationSub.animation.Play(ANIM_CLIP_NAME_ON_PLAYER);
	}
	
	private void PlayHitOpponentSound()
	{
		AudioController.PlaySoundClip(hitOpponent, AppController.instance.gameObject, true);
	}
	
	private void UpdateBulletHoles()
	{
		if (bulletHoles == null || bulletHoles.Count == 0)
		{
			return;
		}

		bulletHoles[bulletHoles.Count - 1].enabled = true;
		bulletHoles.RemoveAt(bulletHoles.Count - 1);
	}
	
	public override void ApplyToOpponent()
	{
		if (owner)
		{
			return;
		}
		
		animationSub.Stop();
		if (flash != null)
		{
			flash.Stop();
		}
		
		// Pending callbacks from an earlier hit are cancelled, so a repeated hit restarts the
		// sequence instead of being hidden partway through.
		CancelInvoke("PlayFlashEffect");
		CancelInvoke("OnAnimDidFinish");
		
		SetGameObjectVisible(true);
		
		animationSub.Play();
		
		Invoke("PlayHitOpponentSound", 0.2f);
		Invoke("PlayFlashEffect", 0.1f);
		// The delay is clip length divided by playback speed: a 1.5 s clip at speed 0.5 ends after
		// 3 s.
		Invoke("OnAnimDidFinish", animationSub[animClipNameOnOpp].length / animationSub[animClipNameOnOpp].speed);
	}
	
	private void PlayFlashEffect()
	{
		if (flash != null)
		{
			flash.Play();
		}
	}
	
	private void OnAnimDidFinish()
	{
		animationSub.Stop();
		if (flash != null)
		{
			flash.Stop();
		}

		CancelInvoke("PlayFlashEffect");
		
		SetGameObjectVisible(false);
	}
	
	public float GetPossiblity()
	{
		// Reads no_damage_possibility from the item attributes and clamps it to 0..1, so 1.4
		// becomes 1.
		return Mathf.Clamp01(Convert.ToSingle(description.Attributes["no_damage_possibility"]));
	}
}
