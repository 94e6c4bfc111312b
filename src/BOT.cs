using UnityEngine;

// Marks a bot's body.
public class BOT : MonoBehaviour {
}
