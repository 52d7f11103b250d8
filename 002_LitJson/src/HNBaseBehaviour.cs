/*
 * Base of the game's behaviours. CacheReferences keeps this object's transform, game object,
 * animation and camera in fields (the capitalised properties fetch each one on first use when it
 * was not cached), and Begin / Stop / End run its life: Begin sets it Running, Stop halts it until
 * the next Begin, End finishes it for good.
 */
using UnityEngine;

public class HNBaseBehaviour : MonoBehaviour
{
	protected Transform transformRef;
	protected GameObject objectRef;
	protected Animation animationRef;
	protected Camera cameraRef;

	protected BehaviourPhase phase = BehaviourPhase.Idle;

	public bool Running
	{
		get { return phase == BehaviourPhase.Running; }
	}

	public Transform TransformRef
	{
		get
		{
			if (transformRef == null)
			{
				transformRef = transform;
			}
			return transformRef;
		}
	}

	public GameObject ObjectRef
	{
		get
		{
			if (objectRef == null)
			{
				objectRef = gameObject;
			}
			return objectRef;
		}
	}

	public Animation AnimationRef
	{
		get
		{
			if (animationRef == null)
			{
				animationRef = animation;
			}
			return animationRef;
		}
	}

	public Camera CameraRef
	{
		get
		{
			if (cameraRef == null)
			{
				cameraRef = camera;
			}
			return cameraRef;
		}
	}

	protected virtual void CacheReferences()
	{
		transformRef = transform;
		objectRef = gameObject;
		animationRef = animation;
		cameraRef = camera;
	}

	public virtual void Begin()
	{
		phase = BehaviourPhase.Running;
	}

	public virtual void Stop()
	{
		phase = BehaviourPhase.Idle;
	}

	public virtual void End()
	{
		phase = BehaviourPhase.Ended;
	}
}
