using UnityEngine;

public class victoryMainPrefab : MonoBehaviour {
	public GameObject resurces;
	public GameObject resurcesBg;
	public GameObject resurcesContain;
	public GameObject textVictory;
	public bool defeat;
	private float timer;
	private float bgAlpha;
	private int step;
	void Start () {
		resurcesContain.active = false;
		resurces.transform.position = new Vector3 (999, 999, 999);
		textVictory.active = false;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer > 1 && step==0) {
			step=1;
			textVictory.active = true;
		}
		// Text appears at 1s; at 4.1s the resources panel moves in and its background fades in
		// as bgAlpha rises.
		if (timer > 4.1f) {
			if(step==1){
				step=2;
				resurces.transform.localPosition=Vector3.zero;
			}
			bgAlpha += Time.deltaTime;
			if(!defeat){
				resurcesBg.GetComponent<SpriteRenderer> ().color = new Color (0, 0, 0.08f, bgAlpha);
			}else{
				resurcesBg.GetComponent<SpriteRenderer> ().color = new Color (0.078f, 0, 0.032f, bgAlpha);
			}
		}
		// Contents show once the background alpha passes 0.85.
		if (bgAlpha > 0.85f && step==2) {
			resurcesContain.active = true;
			step=3;
		}
	}

}
