/*
 * Spawns a bot at start and again each time MainConfig.deathNum changes. It reads MainConfig from
 * its own object. It uses resp2 when the hero's body is left of x = -27 and resp1 otherwise.
 */
using UnityEngine;

public class survivalRespawn : MonoBehaviour {
	public GameObject botPrefab;
	private GameObject heroBody;
	private GameObject resp;
	private int death;
	private int oldDeath;
	private bool needResp;
	void Start () {
		needResp = true;
		heroBody = GameObject.Find ("HERO");
		foreach (Transform t in heroBody.transform) {
			if (t.name == "_BodyMain") {
				heroBody = t.gameObject;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		death = GetComponent<MainConfig> ().deathNum;
		if (oldDeath != death) {
			needResp = true;	
		}
		// needResp starts true, so the first frame spawns a bot as long as deathNum is not
		// negative.
		if (death >= 0 && needResp) {
			CheckHeroPos();
			Instantiate (botPrefab, resp.transform.position, botPrefab.transform.rotation);
			needResp=false;
		}
		oldDeath = death;
	}
	void CheckHeroPos(){
		if (heroBody.transform.position.x < -27) {
			resp = GameObject.Find ("resp2");
		} else {
			resp = GameObject.Find ("resp1");
		}
	}
}
