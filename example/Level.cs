/*
 * Builds one match from plain objects and plays it. Build makes the hero, a bot held out of the
 * scene as survivalRespawn's prefab, the config, a shaking camera, two spawn points, a disabled
 * damage-number object and a sword for the hero's hand. Main lets ads_go load level "7", then each
 * 0.05 s frame swings the sword, reports hits on the current bot and prints what changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The start: plays the engine's part. It makes the boot scene, builds level "7" as its scene would hold
// it when ads_go loads it, runs frames and, as the physics would, reports the swinging weapon's
// collisions with the current bot's body, printing what the game shows.
public class Level {
	public static GameObject Make (string name, GameObject parent = null, string tag = "Untagged") {
		GameObject g = new GameObject (name) { tag = tag };
		if (parent) {
			g.transform.parent = parent.transform;
		}
		return g;
	}
	/// <summary>
	/// Looks only at direct children and gives the first with that name, or null.
	/// </summary>
	public static GameObject Child (GameObject g, string name) {
		foreach (Transform t in g.transform) {
			if (t.name == name) {
				return t.gameObject;
			}
		}
		return null;
	}
	static void HpBar (GameObject body) {
		GameObject holder = Make ("hpBar", body);
		GameObject bar = Make ("bar", holder);
		Make ("levelbar_shkala", bar).AddComponent<SpriteRenderer> ();
		holder.AddComponent<hpBar> ().hpbar = bar;
	}
	public static void Build (string level) {
		GameObject hero = Make ("HERO");
		// hp is set before Stats.Awake runs on a later frame, so 100 becomes the hero's full hp.
		hero.AddComponent<Stats> ().hp = 100;
		hero.AddComponent<Rigidbody2D> ();
		HpBar (Make ("_BodyMain", hero, "Hero"));
		GameObject hand = Make ("hand", hero);

		GameObject bot = Make ("Bot");
		bot.AddComponent<Stats> ().hp = 40;
		bot.AddComponent<Rigidbody2D> ();
		// The body carries BOT, which Stats.DoDamage looks for among the character's children to
		// treat a death as a bot's.
		GameObject botBody = Make ("_BodyMain", bot, "ForHit");
		botBody.AddComponent<BOT> ();
		HpBar (botBody);
		Make ("arrow", bot).AddComponent<arrowEnemy> ();
		Host.Prefab (bot);

		GameObject config = Make ("_MainConfig");
		config.AddComponent<MainConfig> ().players = new GameObject[] { hand };
		config.AddComponent<survivalRespawn> ().botPrefab = bot;
		Make ("Main Camera", null, "MainCamera").AddComponent<Camera> ().gameObject.AddComponent<CameraShake> ();
		Make ("resp1").transform.position = new Vector3 (2, 0, 0);
		Make ("resp2").transform.position = new Vector3 (-30, 0, 0);
		GameObject text = Make ("dmgText");
		text.AddComponent<TextMesh> ();
		text.AddComponent<dmgTextEffect> ().enabled = false;

		Weapon ("sword").SetPlayer (hand);
	}
	public static WeaponMain Weapon (string name) {
		GameObject g = Make (name);
		WeaponMain weapon = g.AddComponent<WeaponMain> ();
		weapon.damage = 10;
		weapon.chanceCrit = 10;
		weapon.stunCoeficient = 1.2f;
		weapon.lifeSteal = 20;
		Make ("freeWeapon", g);
		Make ("effectHitWeapon", g);
		g.AddComponent<LineRenderer> ();
		g.AddComponent<Rigidbody2D> ();
		g.AddComponent<AudioSource> ();
		g.AddComponent<SpriteRenderer> ().sprite = new Sprite { texture = new Texture () };
		return weapon;
	}

	static void Main () {
		Host.BuildLevel = Build;
		Make ("ads").AddComponent<ads_go> ().loadLevel = "7";
		Host.Frame (0.05f);
		Console.WriteLine ("level " + Application.loadedLevelName + " loaded");
		MainConfig config = GameObject.Find ("_MainConfig").GetComponent<MainConfig> ();
		GameObject sword = GameObject.Find ("sword");
		HashSet<TextMesh> shown = new HashSet<TextMesh> ();
		GameObject bot = null;
		float hp = 0;
		for (float t = 0; config.deathNum < 3; t += 0.05f) {
			// The hand swings the weapon around the hero, faster and faster.
			float speed = 2 * (6 + 2 * t), angle = (6 + t) * t;
			sword.transform.position = new Vector3 (2 * (float)Math.Cos (angle), 2 * (float)Math.Sin (angle), 0);
			sword.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-speed * (float)Math.Sin (angle), speed * (float)Math.Cos (angle));
			Host.Frame (0.05f);
			// A clone other than the one held means a respawn; the engine's == treats a destroyed
			// bot like null, so it still matches while no new clone exists.
			if (GameObject.Find ("Bot(Clone)") != bot) {
				bot = GameObject.Find ("Bot(Clone)");
				hp = bot.GetComponent<Stats> ().hp;
				// The spawn point is told by x alone: resp1 stands at x 2, resp2 at x -30.
				bool first = bot.transform.position.x == GameObject.Find ("resp1").transform.position.x;
				Console.WriteLine ("bot spawned at " + (first ? "resp1" : "resp2") + " with hp " + hp);
			}
			GameObject body = Child (bot, "_BodyMain");
			// Within 1 unit of the body counts as a hit, since no physics runs to detect it.
			if (Vector3.Distance (sword.transform.position, body.transform.position) < 1) {
				Host.Collide (sword, body);
			}
			foreach (TextMesh number in UnityEngine.Object.FindObjectsOfType<TextMesh> ()) {
				if (number.name == "dmgText(Clone)" && shown.Add (number)) {
					Console.WriteLine ("weapon at speed " + speed.ToString ("0.0") + " hits: damage number " + number.text);
				}
			}
			if (bot.GetComponent<Stats> ().hp != hp) {
				hp = bot.GetComponent<Stats> ().hp;
				Console.WriteLine ("bot hp " + hp.ToString ("0.0"));
			}
			if (hp <= 0) {
				Console.WriteLine ("bot killed, deathNum " + config.deathNum);
			}
		}
	}
}
