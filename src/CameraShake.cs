using UnityEngine;

public class CameraShake : MonoBehaviour {
	private Vector3 rest;
	private float strength;

	public void ShakeCamera (float strength) {
		if (this.strength <= 0) {
			rest = transform.position;
		}
		this.strength = strength;
	}
	// Shakes around where the camera stands, fading back to rest as the strength runs down.
	void Update () {
		if (strength > 0) {
			strength = strength > Time.deltaTime ? strength - Time.deltaTime : 0;
			transform.position = rest + new Vector3 (Random.Range (-strength, strength), Random.Range (-strength, strength), 0);
		}
	}
}
