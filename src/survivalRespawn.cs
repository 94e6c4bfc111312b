using UnityEngine;

public class survivalRespawn : MonoBehaviour {
	public GameObject botPrefab;
	private GameObject HERO;
	private GameObject resp;
	private int death;
	private int oldDeath;
	private bool needResp;
	void Start () {
		needResp = true;
		HERO = GameObject.Find ("HERO");
		foreach (Transform t in HERO.transform) {
			if (t.name == "_BodyMain") {
				HERO = t.gameObject;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		death = GetComponent<MainConfig> ().deathNum;
		// Each change in deathNum queues exactly one respawn; the first frame spawns as well
		// because needResp starts true.
		if (oldDeath != death) {
			needResp = true;	
		}
		if (death >= 0 && needResp) {
			CheckHeroPos();
			Instantiate (botPrefab, resp.transform.position, botPrefab.transform.rotation);
			needResp=false;
		}
		oldDeath = death;
	}
	void CheckHeroPos(){
		// Spawns at the point away from the hero: resp2 when the hero is left of x = -27.
		if (HERO.transform.position.x < -27) {
			resp = GameObject.Find ("resp2");
		} else {
			resp = GameObject.Find ("resp1");
		}
	}
}
