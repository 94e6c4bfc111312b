/*
 * Makes a thrown or swung weapon deal damage when it hits another character's body, but not the
 * body of its own holder. Damage scales with the weapon's speed, may crit, and is passed to the
 * target's Stats; floating damage text is spawned for each hit. Awake finds the child objects it
 * needs. Update counts down shared timers that spawn aura effects once, hide the hit effect, draw
 * a tether to the holder and forget the last holder after release. timerDamage allows at most one
 * damaging hit per half second.
 */
using UnityEngine;

public class WeaponMain : MonoBehaviour {
	// All params
	public string weaponName;
	public float damage;
	/// <summary>
	/// chanceDisarm and chanceCrit are compared with Random.Range(0,100), so they work as
	/// percentages.
	/// </summary>
	public float chanceDisarm;
	public float chanceCrit;
	/// <summary>
	/// Awake adds 1.5, so a value of 0 multiplies critical hits by 1.5.
	/// </summary>
	public float critDamage;
	public float stunCoeficient;
	public float lifeSteal;
	public float backDamage;
	/// <summary>
	/// Any positive value spawns a fire aura and sets the damage of the fireDamage component added
	/// to targets.
	/// </summary>
	public float fireDamage;

	[HideInInspector]
	public GameObject player;
	[HideInInspector]
	public GameObject lastPlayer;

	private GameObject hitEffect;
	private GameObject playerHero;
	private GameObject freeWeapon;
	private GameObject dmgText;

	private float timerDamage;
	/// <summary>
	/// The starting value is outside the (-10,0) window that triggers StopEffect, so nothing
	/// happens until a collision sets it positive.
	/// </summary>
	private float timerHitEffect = -15;
	private float timerLastPlayer;
	/// <summary>
	/// Pinned to -500 once it drops below 0, so the aura effects spawn only once, about one second
	/// after Awake.
	/// </summary>
	private float timerEffectApply;

	void Awake(){
		timerEffectApply = 1;
		critDamage += 1.5f;
		GameObject weap2 = gameObject;
		foreach (Transform w in transform) {
			if (w.name == "freeWeapon" && freeWeapon == null) {
				freeWeapon = w.gameObject;
			}
			if(w.name == "effectHitWeapon" && hitEffect==null){
				hitEffect = w.gameObject;
			}
			if(w.name == "weap2" && weap2 == null){
				weap2 = w.gameObject;
			}
			// A Smoke child with no particle texture borrows weap2's sprite texture, and weap2
			// starts as this object.
			if (w.name == "Smoke" && w.GetComponent<ParticleSystemRenderer>().material.mainTexture==null) {
				w.GetComponent<ParticleSystemRenderer> ().material.mainTexture = weap2.GetComponent<SpriteRenderer> ().sprite.texture;
			}
		}
		// Detaches the hit effect so it stays in place until StartEffect reattaches it.
		StopEffect ();
		dmgText = GameObject.Find ("dmgText");
		// DoDamage shakes the camera only when lastPlayer is this first configured player.
		playerHero = GameObject.Find ("_MainConfig").GetComponent<MainConfig> ().players [0];
	}

	void StartEffect(){
		// Turning it off first means the activation below happens again even if the effect was
		// already showing.
		if (hitEffect.active) {
			hitEffect.active = false;
		}
		hitEffect.transform.parent = transform;
		hitEffect.transform.localPosition = -Vector3.up;
		hitEffect.active = true;
	}
	void StopEffect(){
		hitEffect.transform.parent = null;
	}
	
	// Take player who hits with weapon
	public void SetPlayer(GameObject pl)
	{
		player=pl;
		lastPlayer=pl;
	}
	void Update () {
		timerHitEffect -= Time.deltaTime;
		timerDamage -= Time.deltaTime;
		timerEffectApply -= Time.deltaTime;

		if (timerEffectApply < 0 && timerEffectApply > -100) {
			timerEffectApply = -500;
			if (fireDamage > 0) {
				GameObject effect = Instantiate (GameObject.Find ("fireWeapon"), transform.position, transform.rotation);
				effect.transform.parent = transform;
				effect.transform.localPosition = Vector3.up * -1;
			}
			if (stunCoeficient > 1.5f) {
				GameObject effect = Instantiate (GameObject.Find ("electicWeapon"), transform.position, transform.rotation);
				effect.transform.parent = transform;
				effect.transform.localPosition = Vector3.up * -1;
			}
			if (chanceDisarm > 15) {
				GameObject effect = Instantiate (GameObject.Find ("sunWeapon"), transform.position, transform.rotation);
				effect.transform.parent = transform;
				effect.transform.localPosition = Vector3.up * -1;
			}
		}

		// Runs StopEffect once per hit, then parks the timer at -11, outside the window.
		if (timerHitEffect < 0 && timerHitEffect>-10) {
			StopEffect ();
			timerHitEffect = -11;
		}
		// While held, the free-weapon marker is hidden and the LineRenderer draws a line from
		// weapon to holder.
		if (player) {
			freeWeapon.active = false;
			GetComponent <LineRenderer>().enabled=true;
			GetComponent <LineRenderer>().SetPosition (0, transform.position);
			GetComponent <LineRenderer>().SetPosition (1, player.transform.position);
		} else {
			GetComponent <LineRenderer>().enabled=false;
		}
		// timerLastPlayer is reset to 2 while held, so after release lastPlayer survives 2 seconds
		// before being cleared.
		if (!player && lastPlayer) {
			timerLastPlayer -= Time.deltaTime;
			if (timerLastPlayer < 0) {
				lastPlayer=null;
				freeWeapon.active=true;
			}
		} else {
			timerLastPlayer = 2;
		}
	}
	void OnCollisionEnter2D(Collision2D collision){
		StartEffect ();
		// Every collision shows the hit effect for 0.1 s; a damaging hit extends this to 0.5 s.
		timerHitEffect = 0.1f;
		if (timerDamage < 0) {
			// Speed / 10 * damage * 0.7: a speed of 20 with damage 10 gives 20/10*10*0.7 = 14.
			float dmgTemp = Vector3.Distance (Vector3.zero, GetComponent<Rigidbody2D> ().velocity) / 10 * damage*0.7f;
			GetComponent<AudioSource> ().volume = 1;
			if (collision.transform.tag == "Hero" || collision.transform.tag == "ForHit") {
				if (lastPlayer) {
					// A part sharing the holder's parent belongs to the holder, so it takes no
					// damage and the effect is stopped.
					if (collision.transform.parent != lastPlayer.transform.parent) {
						GetComponent<AudioSource> ().pitch = Random.Range (0.79f, 1.15f);
						GetComponent<AudioSource> ().Play ();
						GameObject txt = Instantiate (dmgText, transform.position, dmgText.transform.rotation);
						txt.GetComponent<dmgTextEffect> ().enabled = true;
						// With chanceCrit 25, 25 of the 100 values 0..99 crit; with critDamage 0.5
						// (2.0 after Awake) 14 becomes 28.
						if (Random.Range (0, 100) < chanceCrit) {
							dmgTemp *= critDamage;
							txt.GetComponent<TextMesh> ().color = Color.red;
							txt.GetComponent<TextMesh> ().text = "!";
							txt.transform.localScale *= 1.2f;
						}
						DoDamage (dmgTemp, collision.transform.parent.gameObject);
						// FIRE DAMAGE
						if(fireDamage>0 && !collision.transform.parent.gameObject.GetComponent<fireDamage>()){
							collision.transform.parent.gameObject.AddComponent<fireDamage>().dmg=fireDamage;
							GameObject effect = Instantiate (GameObject.Find ("flameEffect"), collision.transform.position, GameObject.Find ("flameEffect").transform.rotation);
							effect.transform.parent = collision.transform;
							effect.transform.localPosition = Vector3.zero;
							Destroy(effect,10);
						}
						txt.GetComponent<TextMesh> ().text += (int)dmgTemp;
						timerHitEffect = 0.5f;
					} else {
						timerHitEffect = -15;
						StopEffect();
					}
				}
			} else if(collision.transform.tag=="Weapon"){
				GetComponent<AudioSource> ().pitch = Random.Range (0.79f, 1.15f);
				GetComponent<AudioSource> ().Play ();
			}
			// Any collision during the ready state starts the cooldown, including hits on walls or
			// weapons.
			timerDamage = 0.5f;
		}
	}
	void DoDamage(float hitDamage,GameObject character){
		if (character == null || character.GetComponent<Stats>() == null) {
			return;
		}
		character.GetComponent<Stats>().DoDamage(hitDamage,stunCoeficient);
		character.GetComponent<Stats>().AddVelocity(GetComponent<Rigidbody2D>().velocity);
		if (Random.Range (0, 100) < chanceDisarm) {
			character.GetComponent<Stats>().DisarmCharacter();
		}
		// Life steal is a percentage: 14 damage with lifeSteal 10 restores 1.4 HP to the holder's
		// Stats.
		lastPlayer.transform.parent.GetComponent<Stats>().RestoreHp(hitDamage*(lifeSteal/100));
		if (playerHero == lastPlayer) {
			// Shake strength is 0.05 per damage point, so a 14-damage hit shakes by 0.7.
			Camera.main.GetComponent<CameraShake>().ShakeCamera(hitDamage*0.05f);
		}
	}
}
