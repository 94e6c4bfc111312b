using UnityEngine;

public class rotateZ : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 300 degrees per second about Z, frame-rate independent.
		transform.Rotate (Vector3.forward * Time.deltaTime * 300);
	}
}
