using UnityEngine;

public class lerpVector3 : MonoBehaviour {
	public GameObject mainHpBar;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Trailing bar eases toward the main bar's scale, closing about 3x deltaTime of the gap
		// each frame.
		transform.localScale = Vector3.Lerp (transform.localScale, mainHpBar.transform.localScale, Time.deltaTime * 3);
	}
}
