/*
 * Base behaviour for duel items. Initialize must come first, because Begin reads owner. Begin
 * caches the player and opponent controllers, hides the model unless it is owned, lets SetupParent
 * move the parent transform under the player's transform, and records the starting scale used by
 * the scaling pulse. While the item's animation plays, Update turns the parent toward the
 * opponent's upper body. Subclasses override the apply hooks and the parenting.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseDuelItem : HNBaseBehaviour
{
	protected Transform parent;
	protected Transform cameraTransform;
	protected int times = 1;
	protected PlayerController playerController;
	protected OpponentController oppController;
	
	public ItemDescription description;
	
	protected bool owner;
	
	private Vector3 initLocalScale;

	public override void Begin()
	{
		CacheReferences();

		oppController = DuelManager.duelScene.opponent;
		playerController = DuelManager.duelScene.player;
		
		cameraTransform = playerController.TransformRef;
		parent = transformRef.parent;
		
		SetGameObjectVisible(owner);
		SetupParent();
		
		// Captured after SetupParent, and StopScaling restores exactly this scale.
		initLocalScale = transformRef.localScale;
		
		base.Begin();
	}
	
	public virtual void SetupParent()
	{
		parent.parent = cameraTransform;
	}
	
	public virtual void Update()
	{
		if (animation != null && animation.isPlaying)
		{
			LookAtOpponent();
		}
	}
	
	public virtual void OnDestroy()
	{
		// The item is a child of parent, so destroying parent's object removes the item along with
		// it.
		if (parent)
		{
			UnityEngine.Object.Destroy(parent.gameObject);
		}
	}
	
	public virtual void ApplyToPlayer()
	{
	}
	
	public virtual void ApplyToOpponent()
	{
	}
	
	public virtual bool CanApply()
	{
		// Zero or fewer remaining uses means the item can no longer be applied.
		if (times <= 0)
		{
			return false;
		}
		
		return true;
	}
	
	public virtual void SetGameObjectVisible(bool isVisible)
	{
		if (renderer != null)
		{
			renderer.enabled = isVisible;
		}
		foreach (Renderer component in transform.GetComponentsInChildren<Renderer>())
		{
			component.enabled = isVisible;
		}
	}
	
	private void LookAtOpponent()
	{
		// We need another Vector3 because transform.position only gives the lower part (feet) of the opponent.
		parent.LookAt(oppController.transform.position + new Vector3(0f, 4.6f, 0f));
	}
	
	public virtual void Initialize(ItemDescription _desc, bool _owner)
	{
		description = _desc;
		owner = _owner;
	}
	
	protected virtual void ClearScreen()
	{	
	}
	
	protected void SendApplyItemMessage()
	{
		ApplyItemMessage msg = new ApplyItemMessage();
		msg.Item_slug = description.Slug;
		SocketsManager.instance.Send(msg);
	}
	
	public void StartScaling()
	{
		GameObject go = gameObject;
		Hashtable args = new Hashtable();
		// Pulses in local space between the starting scale and 5% larger, each leg lasting 0.5 s,
		// until StopScaling is called.
		args.Add("scale", 	1.05f * initLocalScale);
		args.Add("looptype", "pingpong");
		args.Add("local", true);
		args.Add("time", 0.5f);
		args.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo(go, args);
	}
	
	public void StopScaling()
	{
		iTween.Stop(gameObject);
		// Stopping the tween can leave the object mid-pulse, so the saved scale is put back.
		transformRef.localScale = initLocalScale;
	}
}
