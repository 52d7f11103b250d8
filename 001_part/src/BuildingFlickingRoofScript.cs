/*
 * Makes the roof tint flicker: one endless coroutine shows a random colour, then every 1.2 to 6
 * seconds toggles a new colour between lit and a faint dim before holding it.
 */
using UnityEngine;
using System.Collections;

public class BuildingFlickingRoofScript : MonoBehaviour 
{
	#region ATTRIBUTES
	
	private static Color[] rotationColors = {new Color(0.3f, 0.3f, 1f),
											new Color(1f, 0.3f, 0.3f),
											new Color(0.3f, 1f, 0.3f)
											};
	
	private static Color OFF_COLOR = new Color(0f, 0f, 0f, 0f);
												
	#endregion
	#region OPERATIONS
	
	private void Start () 
	{
		StartCoroutine(Animate());
	}
	
	private IEnumerator Animate()
	{
		this.renderer.material.SetColor("_TintColorWindows",
										rotationColors[Random.Range(0, rotationColors.Length)]);
		
		while (true)
		{	
			yield return new WaitForSeconds(Random.Range(1.2f, 6f));
		
			Color color = rotationColors[Random.Range(0, rotationColors.Length)];
			// Integer Random.Range excludes its maximum, so there are 3 to 9 toggles; since on
			// starts true, the first toggle is dim, e.g. 3 gives dim, lit, dim.
			int cnt = Random.Range(3, 10);
			
			bool on = true;
			
			for (int i=0; i < cnt; i++)
			{
				on = !on;
				this.renderer.material.SetColor("_TintColorWindows",
												on ? color : Color.Lerp(OFF_COLOR, color, 
													Random.Range(0, 0.2f)) );
				yield return new WaitForSeconds(Random.Range(0f, 0.1f));
			}
			
			// Ends lit whether cnt is odd or even.
			this.renderer.material.SetColor("_TintColorWindows", color);		
		}
	}
	#endregion
}
