using UnityEngine;

public class WeaponCollector : MonoBehaviour {
	// Weapon prefabs, weakest first.
	public GameObject[] Weapons;
}
