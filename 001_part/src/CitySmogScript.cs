using UnityEngine;

public class CitySmogScript : MonoBehaviour {
	
	
	float offset;
	float offsetSpeed;
	
	// Use this for initialization
	void Start ()
	{
		offsetSpeed = Random.Range(0.01f, 0.05f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		offset += offsetSpeed * Time.deltaTime;
		renderer.material.mainTextureOffset = new Vector2(offset, 0);
	}
}
