using UnityEngine;

public class rewardRevive : MonoBehaviour {
	void DoScript () {
		transform.parent = Camera.main.transform;
		transform.localPosition = Vector3.zero;
		// Pauses the game until the revive reward callback sets timeScale back to 1.
		Time.timeScale = 0;
		Destroy (GameObject.Find ("ButtonPause"));
	}
	
	// Update is called once per frame
	void Update () {
	}
}
