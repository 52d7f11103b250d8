/*
 * HUD whose back action disables itself and forwards to the scene.
 */
using UnityEngine;

public class WildcatHud : HNNGUIiHud
{
	public WildcatScene wildcatScene;
	public void OnBack()
	{
		Enable = false;
		
		if(wildcatScene)
		{
			wildcatScene.OnBack();
		}
	}
	
	
}
