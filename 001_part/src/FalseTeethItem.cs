/*
 * False-teeth duel item that plays its animation and a delayed tooth sound; against the opponent
 * it also shows a flash and hides itself once the clip ends.
 */
using UnityEngine;
using System;

public class FalseTeethItem : BaseDuelItem {
	public ParticleSystem flash;
	
	// sound effect for applying to player.
	public AudioClip teethSound;
	
	
	// All teltale items share the same using position and rotation
	public static Vector3 POSITION 			= new Vector3(0.2998121f,9.99881f,6.377678f);
	public static Vector3 EULER_ANGLES 		= new Vector3(8.393768f,358.3779f,359.4171f);
	public static Vector3 SCALE 				= new Vector3(236.2137f,236.2137f,236.2137f);

	
	/// <summary>
	/// Only the owner's copy is attached to the camera.
	/// </summary>
	public override void SetupParent()
	{
		if(owner)
		{
			parent.parent = cameraTransform;
		}
	}
	
	/// <summary>
	/// Empty overrides keep the base per-frame and destroy logic from running for this item.
	/// </summary>
	public override void Update()
	{
	}
	
	public override void OnDestroy()
	{
	}
	
	public override void ApplyToPlayer()
	{
		if (animation.isPlaying)
			animation.Stop();
		
		animation.Play();
		
		Invoke("PlayTeethSound", 0.2f);
	}
	
	private void PlayTeethSound()
	{
		AudioController.PlaySoundClip(teethSound,AppController.instance.gameObject,true);
	}
	
	public override void ApplyToOpponent()
	{
		animation.Stop();
		flash.Stop();
		
		SetGameObjectVisible(true);
		
		animation.Play();
		flash.Play();
		Invoke("PlayTeethSound", 0.2f);
		
		Invoke("OnAnimDidFinish", animation.clip.length);
	}
	
	
	private void OnAnimDidFinish()
	{
		SetGameObjectVisible(false);
	}
	
	public float GetRatio()
	{
		// The "ratio" attribute is clamped to 0..1, so 1.5 gives 1 and -0.2 gives 0.
		return Mathf.Clamp01(Convert.ToSingle(description.Attributes["ratio"]));
	}
}
