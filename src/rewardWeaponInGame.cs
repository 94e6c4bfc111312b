/*
 * Counts story-mode level starts in PlayerPrefs. On every fourth start it pins the weapon reward
 * offer to the camera and pauses the game; otherwise it destroys itself.
 */
using UnityEngine;

public class rewardWeaponInGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(GameObject.Find ("_MainConfig").GetComponent<MainConfig>().StoryMode){
		PlayerPrefs.SetInt ("DoWeapRew", PlayerPrefs.GetInt ("DoWeapRew") + 1);
		// The counter goes 1, 2, 3, destroy each time, then 4 shows the offer and resets to 0.
		if (PlayerPrefs.GetInt ("DoWeapRew") > 3) {
			transform.parent = Camera.main.transform;
			transform.localPosition = Vector3.zero;
			PlayerPrefs.SetInt ("DoWeapRew",0);
			Time.timeScale=0;
			Destroy (GameObject.Find ("ButtonPause"));
		} else {
			Destroy (gameObject);
		}
		}else{
			Destroy (gameObject);
		}
	}
}
