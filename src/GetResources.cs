using UnityEngine;

public class GetResources : MonoBehaviour {
	public int gold;
	public int gem;

	// The base grant; each rewarded ad grants it once more.
	void Start () {
		SetResource ();
	}
	public void SetResource () {
		PlayerPrefs.SetInt ("Gold", PlayerPrefs.GetInt ("Gold") + gold);
		PlayerPrefs.SetInt ("Gem", PlayerPrefs.GetInt ("Gem") + gem);
	}
}
