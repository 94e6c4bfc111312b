/*
 * Keeps one object alive across scenes and loads the configured scene on its first frame. It calls
 * methods on the current Android activity to show interstitial, video or rewarded ads.
 * ShowRewarded_CallBack takes a reward key and grants the matching reward: it moves a daily
 * chest's shop item, spawns a weapon, revives the hero, or applies resource payouts. Each reward
 * branch also reports an analytics event.
 */
using UnityEngine;

public class ads_go : MonoBehaviour {
	public string loadLevel;
	public bool showBanner;
	
	public string appId;
	public string adUnitIdBanner;
	public string adUnitIdInter;
	public string adUnitIdReward;
	private float gameTimer;
	private int loads;
	// Use this for initialization
	void Start () {
		// Survives the scene load it triggers, so its methods stay reachable in later scenes.
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		gameTimer += Time.deltaTime;
		// loads makes the scene load happen only on the first Update; an empty loadLevel skips it.
		if (loads == 0) {
			loads=1;
			if (loadLevel != "") {
				Application.LoadLevel (loadLevel);	
			}
		}
	}
	void ShowInterstitial()
	{
		Debug.Log ("ShowInterstitial");
		
		// Gets the running activity from UnityPlayer's static currentActivity field and calls the
		// method by name, which only works on Android.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowCpAd");
			}
		}
	}
	void ShowInterstitialVideoAd()
	{
		Debug.Log ("ShowInterstitialVideoAd");

		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowCpVideoAd");
			}
		}
	}
	public void ShowRewarded(string param)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowRewarded",param);
			}
		}
	}
    public void ShowRewarded_CallBack(string paramReward)
    {
		// Each key is tested on its own, and unknown keys do nothing.
		if(paramReward=="dailyWeaponChest"){
			foreach(Transform t in GameObject.Find("dailyWeaponChest").transform)
			{
				if(t.name=="b_shopItem"){
					// The b_shopItem child is shifted one unit right and one unit up in its local
					// space.
					t.transform.Translate(Vector3.right+Vector3.up);
				}
			}
			AppMetrica.Instance.ReportEvent("Reward dailyWeaponChest");
		}
		if(paramReward=="dailyResourceChest"){
			foreach(Transform t in GameObject.Find("dailyResourceChest").transform)
			{
				if(t.name=="b_shopItem"){
					t.transform.Translate(Vector3.right+Vector3.up);
				}
			}
			AppMetrica.Instance.ReportEvent("Reward dailyResourceChest");
		}
		if(paramReward=="dailyRunesChest"){
			foreach(Transform t in GameObject.Find("dailyRunesChest").transform)
			{
				if(t.name=="b_shopItem"){
					t.transform.Translate(Vector3.right+Vector3.up);
				}
			}
			AppMetrica.Instance.ReportEvent("Reward dailyRunesChest");

		}
		if(paramReward=="dailyGemChest"){
			foreach(Transform t in GameObject.Find("dailyGemChest").transform)
			{
				if(t.name=="b_shopItem"){
					t.transform.Translate(Vector3.right+Vector3.up);
				}
			}
			AppMetrica.Instance.ReportEvent("Reward dailyGemChest");
		}
		//Gane
		if(paramReward=="ReceiveGameWeapon"){
			// The scene name must parse as an integer. For scene "3": 8 is raised to 16, min is 6,
			// and Random.Range draws 6..15 because its upper bound is exclusive. For scene "30":
			// 35 is capped at 24, giving 14..23.
			int maxIndex=int.Parse(Application.loadedLevelName)+5;
			int minIndex=0;
			if(maxIndex>24){
				maxIndex=24;
			}
			if(maxIndex<16){
				maxIndex=16;
			}
			minIndex = maxIndex-10;
			if(minIndex<2){
				minIndex=2;
			}
			// The weapon appears 4.5 units to the right of HERO, and a copy of the weaponHere
			// marker is placed on it.
			GameObject weapon=Instantiate(GameObject.Find("_WeaponCollector").GetComponent<WeaponCollector>().Weapons[Random.Range(minIndex,maxIndex)],GameObject.Find("HERO").transform.position + new Vector3(4.5f,0,0),transform.rotation);
			Instantiate(GameObject.Find("weaponHere"),weapon.transform.position,weapon.transform.rotation);
			AppMetrica.Instance.ReportEvent("Reward ReceiveGameWeapon");
		}
		if(paramReward=="ReceiveRevive"){
			GameObject.Find("HERO").GetComponent<Stats>().Revive();
			// Restores normal time, which the revive prompt had set to 0.
			Time.timeScale=1;
			AppMetrica.Instance.ReportEvent("Reward RiviveHero");
			Destroy(GameObject.Find ("reviveHero"));
		}
		//open resources
		if(paramReward=="DailyReward"){
			GameObject.Find("DailyReward").GetComponent<GetResources>().SetResource();
			Destroy(GameObject.Find("DailyReward"));
			GameObject.Find("Menu").GetComponent<Menu>().SetGoldGem(0,0);
			AppMetrica.Instance.ReportEvent("Reward x2 DailyReward");

		}
		if(paramReward=="GetResourcesPlayMode"){
			GameObject.Find("GetResourcesPlayMode").GetComponent<GetResources>().SetResource();
			// SetResource is called twice here, but only once for DailyReward.
			GameObject.Find("GetResourcesPlayMode").GetComponent<GetResources>().SetResource();
			AppMetrica.Instance.ReportEvent("Reward x3 GetResourcesPlayMode");
			Destroy(GameObject.Find ("b_receive2"));
		}
	}
}
