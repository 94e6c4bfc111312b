using UnityEngine;

public class fireDamage : MonoBehaviour {
	public float dmg;
	// The flame effect's life.
	private float timer = 10;

	// Burns dmg per second, then removes itself so that a later fire hit can burn again.
	void Update () {
		timer -= Time.deltaTime;
		GetComponent<Stats> ().DoDamage (dmg * Time.deltaTime, 0);
		if (timer < 0) {
			Destroy (this);
		}
	}
}
