using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Luck break.
/// </summary>
public class LuckyBreak : HNBaseBehaviour
{
	private const string BREAK_IN_ANIM = "LuckyBreakIn";
	private const string BREAK_OUT_ANIM = "LuckyBreakOut";
	
	/// <summary>
	/// The prefab path.
	/// </summary>
	private const string PREFAB_PATH = "Duel/LuckyBreakPrefab";
	
	/// <summary>
	/// The break in delay.
	/// </summary>
	private const float BREAK_IN_DELAY = 1f;
	
	/// <summary>
	/// The animation target.
	/// </summary>
	public Animation animTarget;
	
	/// <summary>
	/// The glower1 transform.
	/// </summary>
	public Transform glower1;
	
	/// <summary>
	/// The glower2 transform.
	/// </summary>
	public Transform glower2;
	
	/// <summary>
	/// The star.
	/// </summary>
	public MeshRenderer star;
	
	/// <summary>
	/// The angular speed1.
	/// </summary>
	public float angularSpeed1;

	/// <summary>
	/// The angular speed2.
	/// </summary>
	public float angularSpeed2;
	
	/// <summary>
	/// The glower scale1.
	/// </summary>
	public float glowerScale1;
	
	/// <summary>
	/// The max scale.
	/// </summary>
	public float maxScale;
	
	/// <summary>
	/// The star materials.
	/// </summary>
	public Material[] starMaterials;
	
	/// <summary>
	/// The local positions.
	/// </summary>
	public Vector3[] localPositions;
	
	/// <summary>
	/// Open the specified transformParent.
	/// </summary>
	/// <param name="transformParent">Parent transform.</param>
	public static LuckyBreak Open(string slug, Transform transformParent)
	{
		//Instantiate and parent it to thea parameter
		GameObject inst = UnityEngine.Object.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
		inst.transform.parent = transformParent;
		Vector3 prefabScale = inst.transform.lossyScale;
		
		//Instantiate locally
		LuckyBreak luckBreak = inst.GetComponent<LuckyBreak>();
		
		//Change material on star
		if(slug == "hp_20")
		{
			luckBreak.star.material = luckBreak.starMaterials[0];
			inst.transform.localPosition = luckBreak.localPositions[0];

		}
		else if(slug == "damage_120")
		{
			luckBreak.star.material = luckBreak.starMaterials[1];
			inst.transform.localPosition = luckBreak.localPositions[1];
		}
		else
		{
			throw new ArgumentException("We don't have the lucky item: " + slug);
		}
		inst.transform.localScale = prefabScale;
		return luckBreak;
	}

	#region HNBaseBehavior overrides
	/// <summary>
	/// Begin this instance.
	/// </summary>
	public override void Begin()
	{
		//Coroutine to play animation and make visible after delay
		this.StartCoroutine(this.BreakIn());
		
		//Start to tick
		base.Begin();
	}
	
	/// <summary>
	/// Break the In.
	/// </summary>
	private System.Collections.IEnumerator BreakIn()
	{
		yield return new WaitForSeconds(BREAK_IN_DELAY);
		
		this.animTarget.Play(BREAK_IN_ANIM);
	}


	/// <summary>
	/// Stop this instance.
	/// </summary>
	public override void Stop()
	{
		if(this.phase != BehaviourPhase.Run)
		{
			return;
		}
		
		this.animTarget.Play(BREAK_OUT_ANIM);
		
		//Stop to tick
		base.Stop();
	}
	#endregion

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if(this.phase != BehaviourPhase.Run)
		{
			return;
		}
		
		//translate parameters
		this.glower1.transform.Rotate(Vector3.up * Time.deltaTime * this.angularSpeed1);
		this.glower2.transform.Rotate(Vector3.up * Time.deltaTime * this.angularSpeed2);
		
		//Add up and down effect on first glower
		float actionScale = this.glowerScale1 + Mathf.PingPong(Time.time, maxScale) / 80;
		this.glower1.transform.localScale = new Vector3(actionScale, actionScale, actionScale);
	}
}
