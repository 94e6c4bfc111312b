/*
 * Animates damage text: it starts at 80% scale, grows 1.5 units per second up to 110% of the
 * original scale, and shrinks back to the original. It then fades alpha one unit per second and
 * destroys itself below 0.1, about 0.9 s into the fade.
 */
using UnityEngine;

public class dmgTextEffect : MonoBehaviour {
	float timer;
	float alpha = 1;
	float speed;
	float start_x;

	int step;
	void Start () {
		start_x = transform.localScale.x;
		transform.localScale = new Vector3 (transform.localScale.x * 0.8f, transform.localScale.y * 0.8f, transform.localScale.z * 0.8f);
		speed = 1.5f;
	}
	
	// Update is called once per frame
	void Update () {
		float scale = transform.localScale.x;
		timer += Time.deltaTime;
		if (step == 0) {
			transform.localScale = new Vector3 (scale + Time.deltaTime * speed, scale + Time.deltaTime * speed, scale + Time.deltaTime * speed);
			if (transform.localScale.x > start_x * 1.1f) {
				transform.localScale = new Vector3(start_x * 1.1f,start_x * 1.1f,start_x * 1.1f);
				step=1;
			}
		} else {
			transform.localScale = new Vector3 (scale - Time.deltaTime * speed, scale - Time.deltaTime * speed, scale - Time.deltaTime * speed);
			// Shrinking goes below start_x every frame and is clamped back, so this fade branch
			// runs on every frame after the shrink ends.
			if (transform.localScale.x < start_x) {
				transform.localScale = new Vector3(start_x,start_x,start_x);
				alpha -= Time.deltaTime;
				GetComponent<TextMesh> ().color = new Color (GetComponent<TextMesh> ().color.r, GetComponent<TextMesh> ().color.g, GetComponent<TextMesh> ().color.b, alpha);
				if(alpha < 0.1){
					Destroy (gameObject);
				}
			}
		}

	}
}
