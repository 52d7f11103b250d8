/*
 * Base for reload indicator managers: keeps the last awakened instance in a static field, stores a
 * camera-based scale in Start, and routes indicator taps to PerformNormalReload, which subclasses
 * override.
 */
using UnityEngine;

public class BaseReloadIndicatorManager: HNBaseBehaviour
{
	public static BaseReloadIndicatorManager	instance;
	public enum ReloadingStyle  {NORMAL, SPEED_LOADER}
	public float scale = 1f;


	public void Awake()
	{
		// Each Awake replaces the static instance.
		instance = this;
	}
	
	public virtual void Start()
	{		
		scale = Misc.Scale(Camera.main);
	}
	
	public override void Begin()
	{
		base.Begin();
		
	}
   
	
	public override void End()
	{
		base.End();
	}

	public delegate void SpeedLoadCallback();
	
	public virtual void CreateIndicators()
	{
	}
	
	public virtual void RemoveIndicators()
	{
	}
	
	public virtual void OnReloadIndicatorTapped(int index)
	{
		PerformNormalReload(index);
	}
	
	protected virtual void PerformNormalReload(int index)
	{
	}
	
	public virtual void UnregisterFingerGestures()
	{
	}

}
