/*
 * Spawns a lose-energy icon effect beside a UI object and reports back when it finishes. Show
 * loads the prefab once into a static cache, instantiates it under the target's parent at the
 * target's position plus an offset, and stores an optional receiver and method name on the
 * controller found on a child. OnEffectDidFinishPlaying later calls that method via SendMessage
 * and destroys the spawned effect.
 */
using UnityEngine;

public class LoseEnergyEffectController : MonoBehaviour 
{
	private const string PREFAB_PATH = "LoseEnergy/LoseEnergyIcon";
	private const string SCRIPT_TRANSFORM_PATH = "lose_energyIcon";
	private const float SCALE_FACTOR = 500.0f;
	
	GameObject receiver;
	string methodName;
	
	private static GameObject prefab = null;
	
	public void OnEffectDidFinishPlaying()
	{
		HNDebug.Log("[LoseEnergyEffectController OnEffectDidFinishPlaying]");
		
		if( receiver != null && methodName != null )
		{	
			receiver.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
		}
		
		// The controller sits on a child of the instantiated prefab, so destroying its parent
		// removes the whole spawned effect.
		Destroy(transform.parent.gameObject);
	}
	
	public static void Show(GameObject target, Vector3 offset, GameObject receiver = null, string methodName = null)
	{
		if( prefab == null )
		{
			prefab = (GameObject)Resources.Load(PREFAB_PATH);
		}
		
		if( target == null )
		{
			return;
		}

		var new_energy_icon = (GameObject)Object.Instantiate(prefab);

		var new_effect_transform = new_energy_icon.transform;

		var target_transform = target.transform;

		new_effect_transform.parent = target_transform.parent;

		new_effect_transform.localScale = Vector3.one * SCALE_FACTOR;

		new_effect_transform.localPosition = target_transform.localPosition + offset;

		NGUITools.SetLayer(new_effect_transform.gameObject, target.layer);

		var new_energy_effect = new_effect_transform.Find(SCRIPT_TRANSFORM_PATH);

		var effect_controller = new_energy_effect.gameObject.GetComponent<LoseEnergyEffectController>();

		effect_controller.receiver = receiver;

		effect_controller.methodName = methodName;
	}
}
