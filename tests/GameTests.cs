using System.IO;
using UnityEngine;
using Xunit;

// Drives the game's scripts in level "7" as the start builds it, through the stand-in engine's frames
// and collisions. One class, so that the tests take the one engine in turn.
public class GameTests {
	/// <summary>
	/// Holds all console output, including Debug.Log and the stub's sound lines, so tests can
	/// search it for what was logged.
	/// </summary>
	static StringWriter log = new StringWriter ();

	// Loads level "7"; its scripts wake on the next frame, so a test may set their values first.
	static MainConfig Load () {
		System.Console.SetOut (log);
		log.GetStringBuilder ().Clear ();
		// A test that paused the game would otherwise leave deltaTime at 0 for the next one.
		Time.timeScale = 1;
		Host.BuildLevel = Level.Build;
		// LoadLevel only records the name; Frame(0) then kills the old roots that are not kept and
		// calls Level.Build, without moving the clock.
		Application.LoadLevel ("7");
		Host.Frame (0);
		return Find<MainConfig> ("_MainConfig");
	}
	static void Run (float seconds) {
		// The 0.01 keeps float rounding from adding a frame: Run(0.1f) divides to 2, the bound is
		// 1.99, so exactly two frames run.
		for (int i = 0; i < seconds / 0.05f - 0.01f; i++) {
			Host.Frame (0.05f);
		}
	}
	static T Find<T> (string name) => GameObject.Find (name).GetComponent<T> ();
	static GameObject Body (string character) => Level.Child (GameObject.Find (character), "_BodyMain");
	// The hero's sword after the first frames, moving at speed 20: a hit deals 20 / 10 * 10 * 0.7 = 14.
	static WeaponMain Sword (float crit = 0) {
		Load ();
		WeaponMain sword = Find<WeaponMain> ("sword");
		sword.chanceCrit = crit;
		// Two frames let the scripts wake and the bot clone appear before the velocity is set.
		Run (0.1f);
		sword.GetComponent<Rigidbody2D> ().velocity = new Vector2 (20, 0);
		return sword;
	}
	static ads_go Ads (string level) {
		ads_go ads = Level.Make ("ads").AddComponent<ads_go> ();
		ads.loadLevel = level;
		return ads;
	}

	[Fact]
	public void StrikeDamagesBySpeedKnocksBackHealsAndShakes () {
		WeaponMain sword = Sword ();
		Stats hero = Find<Stats> ("HERO");
		hero.hp = 50;
		Vector3 camera = Camera.main.transform.position;
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		// 40 minus the 14 dealt leaves 26.
		Assert.Equal (26, Find<Stats> ("Bot(Clone)").hp, 3);
		// 24 is the sword's speed 20 times its stunCoeficient 1.2.
		Assert.Equal (24, Find<Rigidbody2D> ("Bot(Clone)").velocity.x, 3);
		// 50 plus 2.8, a fifth of the 14 dealt.
		Assert.Equal (52.8, hero.hp, 3);
		Assert.Equal ("14", Find<TextMesh> ("dmgText(Clone)").text);
		Assert.Contains ("sound sword", log.ToString ());
		Host.Frame (0.05f);
		// CameraShake moves the camera on its next Update.
		Assert.NotEqual (camera, Camera.main.transform.position);
	}

	[Fact]
	public void StrikeRules () {
		// A crit shows "!" and multiplies by critDamage + 1.5.
		WeaponMain sword = Sword (100);
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		// 14 times 1.5 gives 21.
		Assert.Equal ("!21", Find<TextMesh> ("dmgText(Clone)").text);
		Assert.Equal (Color.red, Find<TextMesh> ("dmgText(Clone)").color);

		// The holder's own character is skipped; any hit starts the 0.5 s cooldown.
		sword = Sword ();
		Host.Collide (sword.gameObject, Body ("HERO"));
		Assert.Equal (100, Find<Stats> ("HERO").hp);
		Assert.Null (GameObject.Find ("dmgText(Clone)"));
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		Assert.Equal (40, Find<Stats> ("Bot(Clone)").hp);
		// Eleven frames, 0.55 s, end the cooldown so this hit lands; the next, 0.3 s later, falls
		// inside the new cooldown, so hp stays 26.
		Run (0.55f);
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		Run (0.3f);
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		Assert.Equal (26, Find<Stats> ("Bot(Clone)").hp, 3);

		// A weapon on a weapon clashes; a body whose character has no Stats takes nothing.
		Run (0.55f);
		log.GetStringBuilder ().Clear ();
		Host.Collide (sword.gameObject, Level.Make ("blade", null, "Weapon"));
		Assert.Contains ("sound sword", log.ToString ());
		Run (0.55f);
		Host.Collide (sword.gameObject, Level.Make ("_BodyMain", Level.Make ("dummy"), "ForHit"));
		Assert.Equal (26, Find<Stats> ("Bot(Clone)").hp, 3);
		Assert.Equal (100, Find<Stats> ("HERO").hp);
		// The stub catches script exceptions and prints them, so they show only in the log.
		Assert.DoesNotContain ("Exception", log.ToString ());
	}

	[Fact]
	public void FireBurnsForTenSeconds () {
		WeaponMain sword = Sword ();
		Level.Make ("flameEffect");
		sword.fireDamage = 1;
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		// fireDamage burns 1 per second: 26 becomes 21 after 5 s and 16 when its 10 s timer ends.
		Run (5);
		Assert.InRange (Find<Stats> ("Bot(Clone)").hp, 20.9, 21.1);
		Assert.NotNull (Level.Child (Body ("Bot(Clone)"), "flameEffect(Clone)"));
		Run (5.5f);
		Assert.InRange (Find<Stats> ("Bot(Clone)").hp, 15.9, 16.1);
		// fireDamage has removed itself after its 10 s.
		Assert.Null (Find<fireDamage> ("Bot(Clone)"));
		Assert.Null (Level.Child (Body ("Bot(Clone)"), "flameEffect(Clone)"));
	}

	[Fact]
	public void HeldWeaponShowsLineEffectsAndLetsGo () {
		Load ();
		foreach (string effect in new[] { "fireWeapon", "electicWeapon", "sunWeapon", "flameEffect" }) {
			Level.Make (effect);
		}
		WeaponMain sword = Find<WeaponMain> ("sword");
		sword.fireDamage = 1;
		sword.stunCoeficient = 2;
		sword.chanceDisarm = 100;
		WeaponMain axe = Level.Weapon ("axe");
		Run (0.1f);
		axe.SetPlayer (Body ("Bot(Clone)"));
		Host.Frame (0.05f);
		GameObject free = Level.Child (axe.gameObject, "freeWeapon");
		Assert.True (axe.GetComponent<LineRenderer> ().enabled);
		Assert.False (free.active);

		GameObject hit = GameObject.Find ("effectHitWeapon");
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		Assert.Same (sword.transform, hit.transform.parent);
		Assert.True (hit.active);
		// The axe's holder is the bot's body, whose parent is the bot, the case
		// Stats.DisarmCharacter clears.
		Assert.Null (axe.player);
		Run (0.6f);
		Assert.Null (hit.transform.parent);
		Run (1.6f);
		foreach (string effect in new[] { "fireWeapon(Clone)", "electicWeapon(Clone)", "sunWeapon(Clone)" }) {
			Assert.NotNull (Level.Child (sword.gameObject, effect));
		}
		Assert.False (axe.GetComponent<LineRenderer> ().enabled);
		Assert.True (free.active);
		Assert.Null (axe.lastPlayer);
	}

	[Fact]
	public void DamageNumberGrowsShrinksFadesAndGoes () {
		WeaponMain sword = Sword ();
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		GameObject number = GameObject.Find ("dmgText(Clone)");
		Run (0.2f);
		// Run(0.2f) is four frames, by when the number stands 1.1 times its size; 0.5 s later it
		// is back to 1 and part faded, and a second after that it is gone.
		Assert.Equal (1.1, number.transform.localScale.x, 3);
		Run (0.5f);
		Assert.Equal (1, number.transform.localScale.x, 3);
		Assert.InRange (number.GetComponent<TextMesh> ().color.a, 0.1, 0.9);
		Run (1);
		Assert.False (number);
	}

	[Fact]
	public void HpBarsShowHpAndTrail () {
		WeaponMain sword = Sword ();
		// Scene order gives the hero's bar first and the bot clone's second.
		hpBar[] bars = Object.FindObjectsOfType<hpBar> ();
		GameObject trail = Level.Make ("trail");
		trail.AddComponent<lerpVector3> ().mainHpBar = bars[0].hpbar;
		Assert.Equal (new Color (1, 1, 1, 1), Level.Child (bars[0].hpbar, "levelbar_shkala").GetComponent<SpriteRenderer> ().color);
		Assert.Same (bars[1].transform, bars[1].hpbar.transform.parent);
		Assert.Equal (Color.red, Level.Child (bars[1].hpbar, "levelbar_shkala").GetComponent<SpriteRenderer> ().color);
		Host.Collide (sword.gameObject, Body ("Bot(Clone)"));
		// Stats.ShowHp scales the bar to hp / fullHp: 26 / 40 = 0.65.
		Assert.Equal (0.65, bars[1].hpbar.transform.localScale.x, 3);
		Find<Stats> ("HERO").DoDamage (50, 0);
		// 50 / 100 = 0.5.
		Assert.Equal (0.5, bars[0].hpbar.transform.localScale.x, 3);
		Host.Frame (0.05f);
		// One frame later the trail has moved from 1 only part of the way toward the bar's 0.5.
		Assert.Equal (0.925, trail.transform.localScale.x, 3);
	}

	[Fact]
	public void PointerAimsAtFarBotAndHidesWhenItDies () {
		Load ();
		Run (0.1f);
		GameObject arrow = GameObject.Find ("arrow");
		Assert.Equal (50, arrow.transform.position.x);
		GameObject.Find ("Bot(Clone)").transform.position = new Vector3 (30, 0, 0);
		Host.Frame (0.05f);
		Assert.Equal (0, arrow.transform.position.x);
		// LookAt from x 0 toward the bot at x 30 gives atan2(30, 0) = 90 degrees about y.
		Assert.Equal (90, arrow.transform.eulerAngles.y, 3);
		Object.Destroy (GameObject.Find ("Bot(Clone)"));
		Run (0.1f);
		Assert.False (arrow.active);
	}

	[Fact]
	public void LevelLabelOnlyInStoryMode () {
		foreach (bool story in new[] { true, false }) {
			Load ().StoryMode = story;
			GameObject label = Level.Make ("label");
			label.AddComponent<TextMesh> ();
			label.AddComponent<levelTextNum> ().texts = label;
			Host.Frame (0.05f);
			// A label that was destroyed converts to false.
			Assert.Equal (story, (bool)label);
			if (story) {
				Assert.Equal ("LEVEL ", label.GetComponent<TextMesh> ().text);
				Assert.Same (Camera.main.transform, label.transform.parent);
			}
		}
	}

	[Fact]
	public void HeroDeathPromptsReviveAndRewardRevives () {
		MainConfig config = Load ();
		GameObject prompt = Level.Make ("reviveHero");
		prompt.AddComponent<rewardRevive> ();
		Level.Make ("ButtonPause");
		Run (0.1f);
		// 200 clamps hp to 0; the hero has no BOT child, so deathNum stays 0 and reviveHero gets
		// DoScript.
		Find<Stats> ("HERO").DoDamage (200, 0);
		Host.Frame (0.05f);
		Assert.Equal (0, Find<Stats> ("HERO").hp);
		Assert.Equal (0, config.deathNum);
		Assert.Equal (0, Time.timeScale);
		Assert.Same (Camera.main.transform, prompt.transform.parent);
		Assert.Null (GameObject.Find ("ButtonPause"));

		// The rewarded-ad callback that the activity would make, called by hand since the stub
		// never calls back.
		Ads ("").ShowRewarded_CallBack ("ReceiveRevive");
		Host.Frame (0.05f);
		Assert.Equal (100, Find<Stats> ("HERO").hp);
		Assert.Equal (1, Time.timeScale);
		Assert.False (prompt);
		Assert.Contains ("Reward RiviveHero", AppMetrica.Instance.events);
	}

	[Fact]
	public void WeaponOfferOnEveryFourthStoryMatch () {
		// Eight loads in one run: matches 4 and 8 should show the offer and pause time; Load
		// resets timeScale for each.
		for (int match = 1; match <= 8; match++) {
			Load ().StoryMode = true;
			GameObject offer = Level.Make ("offer");
			offer.AddComponent<rewardWeaponInGame> ();
			Host.Frame (0.05f);
			Assert.Equal (match % 4 == 0, (bool)offer);
			Assert.Equal (match % 4 == 0 ? 0 : 1, Time.timeScale);
		}
	}

	[Fact]
	public void SpinnerTurns300DegreesASecond () {
		Load ();
		GameObject spinner = Level.Make ("spinner");
		spinner.AddComponent<rotateZ> ();
		Run (0.5f);
		// 300 degrees a second for ten 0.05 s frames is 150.
		Assert.Equal (150, spinner.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void KilledBotRespawnsAwayFromHero () {
		MainConfig config = Load ();
		Run (0.1f);
		GameObject bot = GameObject.Find ("Bot(Clone)");
		Assert.Equal (2, bot.transform.position.x);
		// The kill counts at once, but Destroy waits for the next frame, so the old bot lives
		// until the Host.Frame below.
		bot.GetComponent<Stats> ().DoDamage (100, 0);
		Assert.Equal (1, config.deathNum);
		GameObject.Find ("HERO").transform.position = new Vector3 (-28, 0, 0);
		Host.Frame (0.05f);
		Assert.False (bot);
		Assert.Equal (-30, GameObject.Find ("Bot(Clone)").transform.position.x);
	}

	[Fact]
	public void VictoryScreenShowsTextThenResources () {
		Load ();
		GameObject[] parts = { Level.Make ("resources"), Level.Make ("bg"), Level.Make ("contents"), Level.Make ("text") };
		parts[1].AddComponent<SpriteRenderer> ();
		victoryMainPrefab screen = Level.Make ("victory").AddComponent<victoryMainPrefab> ();
		screen.resurces = parts[0];
		screen.resurcesBg = parts[1];
		screen.resurcesContain = parts[2];
		screen.textVictory = parts[3];
		Host.Frame (0.05f);
		Assert.False (parts[3].active);
		// The resources wait off screen at x 999 at first.
		Assert.Equal (999, parts[0].transform.position.x);
		Run (1);
		Assert.True (parts[3].active);
		Run (3.5f);
		Assert.Equal (0, parts[0].transform.position.x);
		Assert.Equal (0.08f, parts[1].GetComponent<SpriteRenderer> ().color.b);
		Assert.False (parts[2].active);
		Run (1);
		Assert.True (parts[2].active);
	}

	[Fact]
	public void BootKeepsAdsAndLoadsItsLevel () {
		Load ();
		GameObject old = GameObject.Find ("HERO");
		ads_go boot = Ads ("7");
		Host.Frame (0.05f);
		Assert.True (boot);
		// The load at the end of this frame killed the old level's roots; the boot object, made
		// before, survives it.
		Assert.False (old);
		GameObject hero = GameObject.Find ("HERO");
		Ads ("");
		// An empty level name starts no load, so the hero is still there.
		Run (0.1f);
		Assert.True (hero);
		// A kept object would outlive every later Load in this shared engine; Frame(0) runs the
		// kill without moving the clock.
		Object.Destroy (boot.gameObject);
		Host.Frame (0);
	}

	[Fact]
	public void AdRequestsReachTheActivity () {
		Load ();
		ads_go ads = Ads ("");
		// The stub's list of activity calls is static and shared by all tests.
		AndroidJavaObject.calls.Clear ();
		ads.SendMessage ("ShowInterstitial");
		ads.SendMessage ("ShowInterstitialVideoAd");
		ads.ShowRewarded ("DailyReward");
		Assert.Equal (new[] { "ShowCpAd()", "ShowCpVideoAd()", "ShowRewarded(DailyReward)" }, AndroidJavaObject.calls);
	}

	[Fact]
	public void RewardsPayOut () {
		string[] chests = { "dailyWeaponChest", "dailyResourceChest", "dailyRunesChest", "dailyGemChest" };
		Load ();
		foreach (string chest in chests) {
			Level.Make ("b_shopItem", Level.Make (chest));
		}
		WeaponCollector collector = Level.Make ("_WeaponCollector").AddComponent<WeaponCollector> ();
		// Host.Prefab keeps the 24 weapon prefabs out of the scene, so Find sees only drawn
		// clones.
		collector.Weapons = new GameObject[24];
		for (int i = 0; i < 24; i++) {
			collector.Weapons[i] = Host.Prefab (Level.Make ("W" + i));
		}
		Level.Make ("weaponHere");
		GetResources daily = Level.Make ("DailyReward").AddComponent<GetResources> ();
		daily.gold = 10;
		daily.gem = 1;
		Menu menu = Level.Make ("Menu").AddComponent<Menu> ();
		menu.goldText = menu.gemText = Level.Make ("totals");
		menu.gemText.AddComponent<TextMesh> ();
		Level.Make ("GetResourcesPlayMode").AddComponent<GetResources> ().gold = 100;
		Level.Make ("b_receive2");
		// PlayerPrefs lasts the whole run, so totals are checked relative to these.
		int gold = PlayerPrefs.GetInt ("Gold"), gem = PlayerPrefs.GetInt ("Gem");
		ads_go ads = Ads ("");
		Host.Frame (0.05f);
		// Both GetResources objects grant once in Start: 10 + 100 = 110.
		Assert.Equal (gold + 110, PlayerPrefs.GetInt ("Gold"));

		AppMetrica.Instance.events.Clear ();
		foreach (string reward in chests) {
			ads.ShowRewarded_CallBack (reward);
			Assert.Equal (new Vector3 (1, 1, 0), Level.Child (GameObject.Find (reward), "b_shopItem").transform.position);
		}
		ads.ShowRewarded_CallBack ("ReceiveGameWeapon");
		ads.ShowRewarded_CallBack ("DailyReward");
		ads.ShowRewarded_CallBack ("GetResourcesPlayMode");
		Host.Frame (0.05f);
		// 210 more: one further grant of 10 and two of 100, matching the x2 and x3 in the events.
		Assert.Equal (gold + 320, PlayerPrefs.GetInt ("Gold"));
		// Gems: 1 at Start and 1 more for DailyReward.
		Assert.Equal ("" + (gem + 2), menu.gemText.GetComponent<TextMesh> ().text);
		Assert.Null (GameObject.Find ("DailyReward"));
		Assert.Null (GameObject.Find ("b_receive2"));
		// Level 7 draws one of the weapons 6 to 15.
		int drawn = 0;
		for (int i = 0; i < 24; i++) {
			if (GameObject.Find ("W" + i + "(Clone)")) {
				drawn++;
				Assert.InRange (i, 6, 15);
			}
		}
		Assert.Equal (1, drawn);
		Assert.Equal (4.5, GameObject.Find ("weaponHere(Clone)").transform.position.x, 3);
		Assert.Equal (new[] { "Reward dailyWeaponChest", "Reward dailyResourceChest", "Reward dailyRunesChest", "Reward dailyGemChest", "Reward ReceiveGameWeapon", "Reward x2 DailyReward", "Reward x3 GetResourcesPlayMode" }, AppMetrica.Instance.events);
	}
}
