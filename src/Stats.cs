/*
 * Tracks one character's hp against fullHp, the hp it held when Awake ran, and scales an attached
 * bar's x to hp / fullHp. A fatal DoDamage on a character with a BOT child raises
 * MainConfig.deathNum and destroys it; otherwise it sends DoScript to reviveHero if that exists.
 */
using UnityEngine;

public class Stats : MonoBehaviour {
	public float hp;

	private float fullHp;
	private float stun;
	private GameObject bar;

	void Awake () {
		fullHp = hp;
	}
	public void SetHpBar (GameObject hpBar) {
		bar = hpBar;
		ShowHp ();
	}
	void ShowHp () {
		if (bar) {
			bar.transform.localScale = new Vector3 (hp / fullHp, bar.transform.localScale.y, bar.transform.localScale.z);
		}
	}
	public void DoDamage (float damage, float stunCoeficient) {
		if (hp <= 0) {
			return;
		}
		// Kept for the knock-back that follows the hit.
		stun = stunCoeficient;
		// Clamps at 0: 40 hp taking 14 leaves 26 and a bar scale of 0.65.
		hp = hp > damage ? hp - damage : 0;
		ShowHp ();
		if (hp > 0) {
			return;
		}
		foreach (Transform t in transform) {
			if (t.GetComponent<BOT> ()) {
				GameObject.Find ("_MainConfig").GetComponent<MainConfig> ().deathNum++;
				Destroy (gameObject);
				return;
			}
		}
		GameObject revive = GameObject.Find ("reviveHero");
		if (revive) {
			revive.SendMessage ("DoScript");
		}
	}
	public void AddVelocity (Vector2 velocity) {
		// Scaled by the last hit's stunCoeficient, so before any hit it adds nothing.
		GetComponent<Rigidbody2D> ().velocity += velocity * stun;
	}
	// Lets go of each weapon that one of this character's parts holds.
	public void DisarmCharacter () {
		foreach (WeaponMain w in FindObjectsOfType<WeaponMain> ()) {
			if (w.player && w.player.transform.parent == transform) {
				w.player = null;
			}
		}
	}
	public void RestoreHp (float amount) {
		if (hp > 0) {
			hp = hp + amount < fullHp ? hp + amount : fullHp;
			ShowHp ();
		}
	}
	public void Revive () {
		hp = fullHp;
		ShowHp ();
	}
}
