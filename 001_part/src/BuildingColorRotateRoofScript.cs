/*
 * Animates the roof tint through three fixed colours: Start runs one endless coroutine that waits
 * a random 0.2 to 4 seconds, picks a random target and blends towards it.
 */
using UnityEngine;
using System.Collections;

public class BuildingColorRotateRoofScript : MonoBehaviour 
{
	#region ATTRIBUTES
	
	private static Color[] rotationColors = {new Color(0.3f, 0.3f, 1f),
											new Color(1f, 0.3f, 0.3f),
											new Color(0.3f, 1f, 0.3f)
											};
	#endregion
	#region OPERATIONS
	
	private void Start () 
	{
		StartCoroutine(Animate());
	}
	
	private IEnumerator Animate()
	{
		Color current = rotationColors[Random.Range(0, rotationColors.Length)];
		this.renderer.material.SetColor("_TintColorWindows", current);
		
		while (true)
		{	
			yield return new WaitForSeconds(Random.Range(0.2f, 4f));
			
			Color next = rotationColors[Random.Range(0, rotationColors.Length)];
			
			// Ten 0.2-second steps reach only 90% of the target, and the full colour is set at the
			// first step of the next pass.
			for (int i=0; i < 10; i++)
			{
				this.renderer.material.SetColor("_TintColorWindows",
												Color.Lerp(current, next, i * 0.1f));
				yield return new WaitForSeconds(0.2f);
			}
			current = next;
		}
	}
	
	#endregion
}
