using UnityEngine;

public class SoftTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a DrawCircle on the same GameObject, or Start throws.
		GetComponent<DrawCircle>().SetRadius(1.0f,false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
