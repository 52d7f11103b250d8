/*
 * Spins its object 30 degrees about Vector3.back every 0.15 s through InvokeRepeating. A flag
 * makes a repeated start or stop do nothing.
 */
using UnityEngine;

public class BlockWheelRotation : MonoBehaviour {

	bool rotating = false;
	
	void WheelRotate() {
		gameObject.transform.Rotate(Vector3.back * 30);
	}

	public void StartRotate()
	{
		if (rotating) return;
		
		rotating = true;
		InvokeRepeating("WheelRotate", 0.0f, 0.15f);
	}

	public void StopRotate()
	{
		if (!rotating) return;
		
		rotating = false;
		CancelInvoke("WheelRotate");
	}
	
}
