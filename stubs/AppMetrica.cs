// Stand-in for the AppMetrica analytics service: no event leaves the machine; each is logged and kept.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica {
	public static AppMetrica Instance = new AppMetrica ();
	public List<string> events = new List<string> ();
	public void ReportEvent (string message) {
		Debug.Log ("AppMetrica: " + message);
		events.Add (message);
	}
}
