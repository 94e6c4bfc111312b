/*
 * Points an indicator from the hero's body toward the bot that owned it while that bot is over 20
 * units away, and moves it far off when the bot is close. It detaches from the bot at Start and
 * turns itself off once the bot is destroyed.
 */
using UnityEngine;

public class arrowEnemy : MonoBehaviour {
	private Transform parentBot;
	private Transform Hero;
	// Use this for initialization
	void Start () {
		foreach(Transform t in GameObject.Find("HERO").transform)
		{
			if(t.name=="_BodyMain"){
				Hero=t;
			}
		}
		parentBot = transform.parent;
		transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
		if (parentBot == null) {
			gameObject.SetActive(false);
			enabled=false;
			return;
		}
		transform.position = Hero.position;
		if (Vector3.Distance (transform.position, parentBot.position) > 20) {
			transform.LookAt (parentBot);
		} else {
			transform.position=new Vector3(50,50,50);
		}
	}
}
