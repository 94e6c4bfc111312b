/*
 * In story mode, pins this label to the camera and shows the saved StoryLevel with a Chinese or
 * English prefix; otherwise it destroys itself.
 */
using UnityEngine;

public class levelTextNum : MonoBehaviour {
	public GameObject texts;
	void Start () {
		if (GameObject.Find ("_MainConfig").GetComponent<MainConfig>().StoryMode) {
			transform.parent = Camera.main.transform;
			transform.localPosition = Vector3.zero;
			texts.GetComponent<TextMesh>().text = (Application.systemLanguage==SystemLanguage.Chinese?"等级":"LEVEL ")+PlayerPrefs.GetString ("StoryLevel");
		}else{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
