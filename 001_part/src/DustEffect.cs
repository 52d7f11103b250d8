using UnityEngine;

public class DustEffect : MonoBehaviour
{
	public Transform hole;
	public float holeFadeOutDuration;
	
	// Use this for initialization
	public void Start()
	{
		//Face the hole to the player
		hole.transform.LookAt(DuelManager.duelScene.player.TransformRef);
		Invoke("OnFadeOut",holeFadeOutDuration);
	}	

	public void OnFadeOut()
	{
		Destroy(gameObject);
	}
}
