/*
 * Detaches the health bar from its owner so it does not rotate with it, and copies the owner's
 * position every frame. It sends the bar to the owner's parent through a SetHpBar message and
 * colours the level bar red for bots.
 */
using UnityEngine;

public class hpBar : MonoBehaviour {
	public GameObject hpbar;

	private GameObject owner;

	void Start () {
		hpbar.transform.localScale = new Vector3 (1, 1, 1);
		owner=transform.parent.gameObject;
		transform.parent = null;
		transform.eulerAngles = Vector3.zero;
		owner.transform.parent.SendMessage ("SetHpBar",hpbar);
		if (owner.GetComponent<BOT> ()) {
			foreach(Transform t in hpbar.transform)
			{
				if(t.name=="levelbar_shkala"){
					t.gameObject.GetComponent<SpriteRenderer>().color=Color.red;
				}
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
		transform.position = owner.transform.position;
	}
}
