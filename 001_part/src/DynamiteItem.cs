/*
 * Dynamite duel item. A thrown animation is chosen by item slug, after which a fire particle is
 * spawned, a random explosion clip plays and damage equal to the truncated "points" attribute is
 * applied. ApplyToOpponent spends one use, damages the opponent only while it is alive and sends
 * the apply message once the jump delay has passed. ApplyToPlayer hides the item again once the
 * delay has passed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DynamiteItem : BaseDuelItem
{
	public GameObject fireToOppParticle = null;
	public GameObject fireToPlayerParticle = null;
	public AudioClip explosionSoundPlayer1 = null;
	public AudioClip explosionSoundPlayer2 = null;
	public AudioClip explosionSoundOpp1 = null;
	public AudioClip explosionSoundOpp2 = null;
	public GameObject animationObject = null;	//play Animation on this game object
	
	
	private DynamiteItem subItem;
	private float UsedToPlayerStartTime;
	
	/// <summary>
	/// Holds the SecondaryAttributes table only when its "effect" is ShakeCameraEffect; otherwise
	/// it stays null and is passed to StartShakingCamera as it is.
	/// </summary>
	public Hashtable shakeEffect;
	
	/// <summary>
	/// Maps each dynamite slug to an animation clip name; two slugs share the same clip.
	/// </summary>
	private Hashtable throwToOpponentAnimation = new Hashtable ()
	{
		// If you want to add more animations, add more key-value pairs into this Hashtable
		{"dynamite_1","throwToOpponentAnimation"},
		{"dynamite_2","throwToOpponentAnimation_3"},
		{"dynamite_3","throwToOpponentAnimation_2"},
		{"dynamite_4","throwToOpponentAnimation_3"}
	};
	
	private Hashtable throwToPlayerAnimation = new Hashtable ()
	{
		// If you want to add more animations, add more key-value pairs into this Hashtable
		{"dynamite_1","throwToPlayerAnimation"},
		{"dynamite_2","throwToPlayerAnimation_3"},
		{"dynamite_3","throwToPlayerAnimation_2"},
		{"dynamite_4","throwToPlayerAnimation_3"}
	};
	
	public GameObject oppoParticleInstance;
	
	
	public override void Initialize(ItemDescription _description, bool _owner)
	{
		base.Initialize(_description, _owner);
		
		if(description.SecondaryAttributes == null)
			return;
		
		string effect = (string)description.SecondaryAttributes["effect"];
		if(string.IsNullOrEmpty(effect) || effect != "ShakeCameraEffect")
			return;
		
		shakeEffect = description.SecondaryAttributes;
	}
	
	public override void ApplyToPlayer()
	{
		// Recorded so that ApplyToPlayerEffect can skip damage if the player's hp changed after
		// this throw started.
		UsedToPlayerStartTime = Time.realtimeSinceStartup;

		SetGameObjectVisible(true);
		StartCoroutine(ApplyToPlayerEffect());
		
	}

	protected override void ClearScreen()
	{
		foreach (Transform t in transform) 
		{
			Destroy(t.gameObject);
		}
	}

	public override void ApplyToOpponent()
	{
		times--;
		
		StartCoroutine(ApplyToOppEffect());
	}
	
	
	private IEnumerator ApplyToPlayerEffect()
	{
		yield return StartCoroutine(ThrowToPlayer());
		
		// A random value above 0.5 picks the second clip and anything else the first, so each clip
		// plays about half the time.
		if(UnityEngine.Random.value > 0.5f)
		{
			AudioController.PlaySoundClip(explosionSoundPlayer2,AppController.instance.gameObject,true);
		}
		else
		{
			AudioController.PlaySoundClip(explosionSoundPlayer1,AppController.instance.gameObject,true);
		}	
		
		// Damage lands only if the player's last hp change is not later than the throw start: a
		// throw started at 12.0 s deals no damage if hp last changed at 12.4 s.
		if(UsedToPlayerStartTime >= playerController.LastHpChangeTime)
		{
			playerController.ChangeHp(-CalculateDamage());
		}
		
		HNVibrator.Vibrate();
		
		float jumpLen = oppController.WaitTimeForJumpAnim();
		// Waits the opponent's jump-animation time, capped at 0.01 s.
		yield return new WaitForSeconds(jumpLen>0.01f ? 0.01f : jumpLen);
		
		SetGameObjectVisible(false);
	}
	
	private IEnumerator ApplyToOppEffect()
	{
		yield return StartCoroutine(ThrowToOpp());
		
		if(UnityEngine.Random.value > 0.5f)
		{
			AudioController.PlaySoundClip(explosionSoundOpp2, AppController.instance.gameObject, true);
		}
		else
		{
			AudioController.PlaySoundClip(explosionSoundOpp1, AppController.instance.gameObject, true);
		}

		if(oppController.status == CharacterBaseController.Status.ALIVE)
		{
			// The mark is set before the hp change when this hit will take the opponent to zero or
			// below, such as 30 hp against 35 damage.
			if(oppController.currentHp <= CalculateDamage())
			{
				oppController.dynamiteMark = true;
			}
			oppController.ChangeHp(-CalculateDamage());
		}
		oppController.OnDynamite();
		
		float jumpLen = oppController.WaitTimeForJumpAnim();
		// Waits at most 0.1 s, then detaches the item's parent from the hierarchy before sending
		// the apply message.
		yield return new WaitForSeconds(jumpLen>0.1f ? 0.1f : jumpLen);
		
		parent.parent = null;
		SendApplyItemMessage();
	}
	
	private int CalculateDamage()
	{
		// The attribute is read as a float and truncated toward zero, so 35.7 points deals 35
		// damage.
		float powerRatio =  Convert.ToSingle(description.Attributes["points"]);

		int damage = (int)(powerRatio);
		return damage;
	}
	
	public IEnumerator ThrowToPlayer()
	{
		string animName = throwToPlayerAnimation[description.Slug].ToString();
		if(animName != null && animName != string.Empty)
		{
			float animLen = PlayAnimation(animName);
			yield return new WaitForSeconds(animLen);
		}
		else
		{
			yield return 0;
		}
				
		
		// particle effect
		Vector3 particleInitPos = playerController.TransformRef.position;
		// The particle starts at the player's x, at the prefab's own height, and 20 units farther
		// along z than the player.
		particleInitPos.y = fireToPlayerParticle.transform.position.y;
		particleInitPos.z = particleInitPos.z + 20;
		GameObject particleClone = Instantiate(
			fireToPlayerParticle, 
			particleInitPos, 
			fireToPlayerParticle.transform.rotation) 
				as GameObject;
		
		// shake Camera effect
		if(GameObject.FindGameObjectsWithTag("Transition").Length > 0)
		{
			HNDebug.Log("DynamiteItem.ThrowToPlayer: Duel not start yet, still in Holster");
		}
		else
		{
			playerController.StartShakingCamera(shakeEffect);
		}
	}
	
	public IEnumerator ThrowToOpp()
	{
		string animName = throwToOpponentAnimation[description.Slug].ToString();
		if(animName != null && animName != string.Empty)
		{
			float animLen = PlayAnimation(animName);
			yield return new WaitForSeconds(animLen);
		}
		else
		{
			yield return 0;
		}
		
		// particle effect
		Vector3 particleInitPos = oppController.TransformRef.position;
		particleInitPos.y = fireToOppParticle.transform.position.y;
		GameObject particle = Instantiate(
			fireToOppParticle, 
			particleInitPos, 
			fireToOppParticle.transform.rotation) 
				as GameObject;
		oppoParticleInstance = particle;
		
		
		yield return new WaitForSeconds(0.3f);

		SetGameObjectVisible(false);
	}
	
	public float PlayAnimation(String animName)
	{
		// Plays on animationObject when one is assigned, otherwise on this object's own Animation,
		// and returns the clip length so the caller can wait for it.
		if(animationObject != null)
		{
			animationObject.animation.Play(animName);
			return animationObject.animation[animName].length;
		}
		
		animation.Play(animName);
		return animation[animName].length;
	}
}
