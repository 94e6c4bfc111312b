using UnityEngine;

public class MainConfig : MonoBehaviour {
	// players[0] is the hero's hand that holds weapons.
	public GameObject[] players;
	public bool StoryMode;
	// Bots killed; survivalRespawn spawns the next bot when it changes.
	public int deathNum;
}
