using UnityEngine;

public class InstructionsViewController : HNViewController {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
