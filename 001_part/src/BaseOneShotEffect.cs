/*
 * Plays the attached particle system, then after lifeTime seconds stops it and destroys the whole
 * root object.
 */
using UnityEngine;

public class BaseOneShotEffect : MonoBehaviour
{
	public void PlayEffect(float lifeTime)
	{
		particleSystem.Play();
		Invoke("StopEffect", lifeTime);
	}
	
	public void StopEffect()
	{
		particleSystem.Stop();
		Object.Destroy(transform.root.gameObject);
	}
}
