/*
 * Adds the given gold and gems to the saved Gold and Gem totals and writes both totals into the
 * two TextMesh labels.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public GameObject goldText;
	public GameObject gemText;

	// Adds to the saved totals and shows them.
	public void SetGoldGem (int gold, int gem) {
		PlayerPrefs.SetInt ("Gold", PlayerPrefs.GetInt ("Gold") + gold);
		PlayerPrefs.SetInt ("Gem", PlayerPrefs.GetInt ("Gem") + gem);
		goldText.GetComponent<TextMesh> ().text = "" + PlayerPrefs.GetInt ("Gold");
		gemText.GetComponent<TextMesh> ().text = "" + PlayerPrefs.GetInt ("Gem");
	}
}
