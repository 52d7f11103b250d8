using System;
using UnityEngine;

/// <summary>
/// Blood spatter effect
/// </summary>
public class OppBloodSpatter : MonoBehaviour
{
	/// <summary>
	/// The render queue offset, to avoid particle got shade
	/// </summary>
	public int renderQueueOffset = 150;
	
	/// <summary>
	/// The blood stain prefab.
	/// </summary>
	public GameObject bloodStainPrefab;
	
	/// <summary>
	/// The delay.
	/// </summary>
	public float delay = 1;
	
	/// <summary>
	/// The duration.
	/// </summary>
	public float duration = 1;
	
	private const float STAIN_POSITION_Z_OFFSET = 3f;
	
	/// <summary>
	/// Particle get shade cause Shader.RenderQueue not work on particle, fix it by:
	/// adds the render queue offset on the top of original shader render queue to allow renderer on particle display on unlighted,
	/// So that blood dripping can be renderred upon attack list and other buttons.
	/// </summary>
	public void Start()
	{
		int renderQueue = renderer.sharedMaterial.shader.renderQueue + this.renderQueueOffset;
		renderer.sharedMaterial.renderQueue = renderQueue;
	}
	
	public void OnDestroy()
	{
		bloodStainPrefab = null;
	}
	
	/// <summary>
	/// Shows the blood spatter.
	/// </summary>
	public void ShowBloodSpatter()
	{
		particleSystem.Play();
		
		Invoke("ShowBloodStain", this.delay);

		Invoke("StopEffect", this.duration);
	}
	
	
	public void ShowBloodDropAndSpray(){
		particleSystem.Play();
		Invoke("StopEffect", this.duration);
	}
	
	/// <summary>
	/// Shows the blood stain. 
	/// </summary>
	public void ShowBloodStain()
	{
		//instantiate prefab
		if(this.bloodStainPrefab != null)
		{
			GameObject bloodStainInst = UnityEngine.Object.Instantiate(this.bloodStainPrefab, this.transform.position, this.bloodStainPrefab.transform.rotation) as GameObject;
			
			//move up  
			Transform bloodStainTransform = bloodStainInst.transform;
			bloodStainTransform.position = new Vector3(bloodStainTransform.position.x, 0f, STAIN_POSITION_Z_OFFSET);
		}
	}
	
	public void StopEffect()
	{
		particleSystem.Stop();
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
