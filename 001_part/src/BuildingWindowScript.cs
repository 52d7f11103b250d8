/*
 * Switches a window light at random: one endless coroutine sets the tint on or off with equal
 * odds, then holds it 0.5 to 10 seconds.
 */
using UnityEngine;
using System.Collections;

public class BuildingWindowScript : MonoBehaviour
{
	#region ATTRIBUTES
	
	private static Color ON_COLOR = Color.yellow / 1.5f;
	private static Color OFF_COLOR = new Color(0f, 0f, 0f, 0f);
	#endregion
	#region OPERATIONS
	
	
	private void Start() 
	{
		StartCoroutine(Animate());
	}
	
	private IEnumerator Animate()
	{
		while (true) 
		{
			// The integer range is 0 to 99, so exactly half the values turn the light on.
			if (Random.Range(0, 100) < 50)
			{	
				this.renderer.material.SetColor("_TintColorWindows", ON_COLOR);
			} 
			else
			{
				this.renderer.material.SetColor("_TintColorWindows", OFF_COLOR);
			}
			
			yield return new WaitForSeconds(Random.Range(0.5f, 10f));
		}
	}
	
	#endregion
}
