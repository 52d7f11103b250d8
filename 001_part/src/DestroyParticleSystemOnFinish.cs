using UnityEngine;


// There is no much values in ParticleSystem class, like duration, lifeTime.
// If you want to get the whole duration, wait for startDelay + duration + lifeTime
public class DestroyParticleSystemOnFinish:MonoBehaviour
{
	void Start()
	{
		Invoke("DestroySelf", duration);
	}
	
	void Awake()
	{
		ParticleSystem system = this.GetComponent<ParticleSystem>();
		
		// Force not to Loop if it needs to be destroyed on finish
		if(system != null)
		{
			system.loop = false;
		}
		
		foreach(ParticleSystem childSystem in this.GetComponentsInChildren<ParticleSystem>())
		{
			// Force not to Loop if it needs to be destroyed on finish
			childSystem.loop = false;
			duration = Mathf.Max(duration, childSystem.startLifetime + childSystem.duration + childSystem.startDelay);
		}
		
		if(system != null)
		{
			duration = Mathf.Max(duration, system.startLifetime + system.duration + system.startDelay);
		}
		
	}
	
	private void DestroySelf()
	{
		Destroy(this.gameObject);
	}
	
	private float duration = 0.0f;
	
	public float GetDuration()
	{
		return duration;
	}
	
}
