using UnityEngine;

public class hpBar : MonoBehaviour {
	public GameObject hpbar;

	private GameObject parnt;

	void Start () {
		hpbar.transform.localScale = new Vector3 (1, 1, 1);
		// Detached so the bar keeps zero rotation while following its owner's position.
		parnt=transform.parent.gameObject;
		transform.parent = null;
		transform.eulerAngles = new Vector3 (0, 0, 0);
		// The owner's parent receives the bar through SetHpBar; it needs a receiver, or
		// SendMessage logs an error.
		parnt.transform.parent.SendMessage ("SetHpBar",hpbar);
		if (parnt.GetComponent<BOT> ()) {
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
		transform.position = parnt.transform.position;
	}
}
