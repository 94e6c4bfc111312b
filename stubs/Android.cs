// Stand-in for Unity's Android bridge: there is no Android activity here. The activity logs and keeps
// each call it gets (the ad requests); it shows no ad and never calls back.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public static List<string> calls = new List<string> ();
		public void Call (string methodName, params object[] args) {
			var call = methodName + "(" + string.Join (", ", args) + ")";
			Debug.Log ("activity: " + call);
			calls.Add (call);
		}
		public void Dispose () { }
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) { }
		public T GetStatic<T> (string fieldName) where T : new() => new T ();
	}
}
