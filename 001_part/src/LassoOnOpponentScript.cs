using UnityEngine;

/// <summary>
/// Lasso on opponent script, hold by enemies
/// </summary>
public class LassoOnOpponentScript : HNBaseBehaviour
{
	//Animation names here
	private const string ANIMATION_LASSO_DRAG_SWING = "LassoDragSwing";

	//Masks and flags
	private Transform parentTrans;
	private Transform targetTrans;
	private bool goneMask;
	private bool dragAnimFinished;
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		this.CacheReferences();
		
		//Parent transform
		this.parentTrans = this.transformRef.parent;
		
		//Target transform

		GameObject tObj = new GameObject();
		targetTrans = tObj.transform;
		//opponent is taller than normal
		Transform bone = DuelManager.duelScene.opponent.lassoParentTrans;
		
		HNDebug.Log("Debug info for lasso fall down sometimes could not accomplish. Is avatar stomach transform found ? " + (bone == null));
		
		this.targetTrans.parent = bone;
		this.targetTrans.localPosition = DuelManager.duelScene.opponent.lassoLocalPosition;
	}

	/// <summary>
	/// Updates the look at vectors.
	/// </summary>
	public void Update()
	{
		//Fly away in the velocity
		if(this.goneMask)
		{
			this.parentTrans.Translate(50f * this.parentTrans.forward * Time.deltaTime, Space.World);
		}
		//Set look at vector after draged animation finished
		else if(this.dragAnimFinished)
		{
			this.parentTrans.LookAt(new Vector3(DuelManager.duelScene.opponent.transform.position.x, 50, DuelManager.duelScene.opponent.transform.position.z), Vector3.forward);
		}
	}
	
	public void StartAnimation()
	{
		this.Init();
		
		//Move forward
		
		this.parentTrans.position = new Vector3(DuelManager.duelScene.opponent.TransformRef.position.x, this.parentTrans.position.y, this.parentTrans.position.z);

		this.animationRef.Play(ANIMATION_LASSO_DRAG_SWING);
		
		Invoke("OnDragAnimationTerminated", this.animationRef[ANIMATION_LASSO_DRAG_SWING].length);
	}
	
	public void OnLassoGone()
	{		
		this.goneMask = true;
		this.parentTrans.parent = null;
	}
	
	public void OnDragAnimationTerminated()
	{
		this.dragAnimFinished = true;
		this.parentTrans.parent = this.targetTrans;		
		this.parentTrans.localPosition = new Vector3(-0.1383335f, 0.028319f, -0.009930784f);
	}
	
	public void OnDestroy()
	{
		if(this.targetTrans != null)
		{
			Destroy(this.targetTrans.gameObject);
		}
	}
}
