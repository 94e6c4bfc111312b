// Stand-in for the Unity engine, not Unity itself: only the members that the game's scripts call.
// It runs a frame loop, messages, objects and transforms. Nothing is drawn or heard, and no physics
// runs: the host reports collisions. Children follow their parent by translation only (no rotation
// or scale is inherited), Translate moves along world axes, and a Quaternion only keeps Euler angles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool dead;
		string n;
		public string name { get => this is Component c ? c.gameObject.name : n; set => n = value; }
		public static implicit operator bool (Object o) => !(o is null) && !o.dead;
		public static bool operator == (Object a, Object b) => a ? ReferenceEquals (a, b) : !b;
		public static bool operator != (Object a, Object b) => !(a == b);

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object> ();
			var g = Clone (original, map);
			// Serialized fields are copied; those that lead inside the copied hierarchy point at the copies.
			foreach (var p in map.Where (p => p.Key is Component))
				for (var t = p.Key.GetType (); t != typeof (Object); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && (f.IsPublic || t.Assembly == typeof (Object).Assembly)) {
							var v = f.GetValue (p.Key);
							f.SetValue (p.Value, v is Object o && map.TryGetValue (o, out var c) ? c : v);
						}
			g.name = original.name + "(Clone)";
			g.transform.position = position;
			g.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<GameObject> ()) Host.Wake (c);
			return g;
		}
		static GameObject Clone (GameObject o, Dictionary<Object, Object> map) {
			var g = new GameObject (o.name) { tag = o.tag, active = o.active };
			map[o] = g;
			foreach (var c in o.comps) map[c] = c is Transform ? g.transform : g.Add (c.GetType ());
			foreach (Transform t in o.transform) Clone (t.gameObject, map).transform.parent = g.transform;
			return g;
		}
		public static void Destroy (Object o, float seconds = 0) {
			if (o) Host.doomed.Add ((o, Host.now + seconds));
		}
		public static void DontDestroyOnLoad (GameObject g) {
			g.keep = true;
		}
		public static T[] FindObjectsOfType<T> () where T : Object => Host.Scripts<T> ().ToArray ();
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component> ();
		internal bool keep;
		public Transform transform { get; }
		public string tag = "Untagged";
		public bool active = true;
		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Add (typeof (Transform));
			Host.scene.Add (this);
		}
		internal bool live => active && (transform.parent is null || transform.parent.gameObject.live);
		internal Component Add (Type t) {
			var c = (Component)Activator.CreateInstance (t);
			c.go = this;
			comps.Add (c);
			return c;
		}
		public GameObject gameObject => this;
		public void SetActive (bool value) {
			// Only the flag changes here: no OnEnable or OnDisable runs, unlike Unity.
			active = value;
		}
		public T GetComponent<T> () => comps.OfType<T> ().FirstOrDefault ();
		/// <summary>
		/// Awake waits for the next Host.Frame here, unlike Unity, which calls Awake inside
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component => (T)Add (typeof (T));
		public void SendMessage (string method, object value = null) {
			if (!Host.Send (this, method, value))
				Console.WriteLine ("SendMessage " + method + " has no receiver!");
		}
		public static GameObject Find (string name) => Host.scene.FirstOrDefault (g => g.name == name && g.live);
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag => go.tag;
		public T GetComponent<T> () => go.GetComponent<T> ();
		public void SendMessage (string method, object value = null) => go.SendMessage (method, value);
	}
	public class Behaviour : Component {
		/// <summary>
		/// A plain field here; in Unity, setting enabled also calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}
	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] Transform up;
		[NonSerialized] List<Transform> children = new List<Transform> ();
		public Vector3 localPosition, localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		public Transform parent {
			get => up;
			set {
				var p = position;
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
				position = p;
			}
		}
		public Vector3 position {
			get => up is null ? localPosition : up.position + localPosition;
			set => localPosition = up is null ? value : value - up.position;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
		public void Translate (Vector3 v) {
			position += v;
		}
		public void Rotate (Vector3 v) {
			eulerAngles += v;
		}
		// Turns +z toward the target.
		public void LookAt (Transform target) {
			var d = target.position - position;
			eulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static float Distance (Vector3 a, Vector3 b) {
			var d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
	}
	public struct Quaternion {
		public Vector3 eulerAngles;
	}
	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color red => new Color (1, 0, 0, 1);
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}
	public static class Random {
		static System.Random r = new System.Random ();
		public static int Range (int min, int max) => r.Next (min, max);
		/// <summary>
		/// Here max is never returned; Unity's float Range can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)r.NextDouble () * (max - min);
	}
	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}
	// Kept for the run only.
	public static class PlayerPrefs {
		static Dictionary<string, object> saved = new Dictionary<string, object> ();
		public static int GetInt (string key) => saved.GetValueOrDefault (key) is int i ? i : 0;
		public static void SetInt (string key, int value) {
			saved[key] = value;
		}
		public static string GetString (string key) => saved.GetValueOrDefault (key) as string ?? "";
	}
	public enum SystemLanguage { Chinese, English, Unknown }
	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Only Chinese and English are told apart here and the rest give Unknown; Unity names many
		/// more languages.
		/// </summary>
		public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch {
			"zh" => SystemLanguage.Chinese, "en" => SystemLanguage.English, _ => SystemLanguage.Unknown
		};
		// Takes effect at the end of the frame.
		public static void LoadLevel (string name) {
			Host.level = name;
		}
	}

	public class Camera : Behaviour {
		public static Camera main => Host.scene.FirstOrDefault (g => g.tag == "MainCamera" && g.live)?.GetComponent<Camera> ();
	}
	public class TextMesh : Component {
		public string text = "";
		public Color color = new Color (1, 1, 1, 1);
	}
	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
	}
	public class Sprite : Object {
		public Texture texture;
	}
	public class Texture : Object { }
	public class Material : Object {
		public Texture mainTexture;
	}
	public class ParticleSystemRenderer : Component {
		public Material material = new Material ();
	}
	public class LineRenderer : Behaviour {
		Vector3[] points = new Vector3[2];
		public void SetPosition (int index, Vector3 position) {
			points[index] = position;
		}
	}
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}
	// Plays nothing: it logs the sound.
	public class AudioSource : Component {
		public float volume = 1, pitch = 1;
		public void Play () {
			Debug.Log ("sound " + name + " at pitch " + pitch);
		}
	}
	public class Collision2D {
		public Transform transform;
	}
	public class HideInInspector : Attribute { }

	// The host's part, which Unity's own loop does: frames, reported collisions, prefabs and level loads.
	public static class Host {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<(Object o, float at)> doomed = new List<(Object, float)> ();
		internal static float now;
		internal static string level;
		// Builds the named level once Application.LoadLevel has ended the last one.
		public static Action<string> BuildLevel;

		// Takes the object with its children out of the scene: it gets no frames and Find does not see it.
		public static GameObject Prefab (GameObject g) {
			foreach (var c in Tree (g)) scene.Remove (c);
			return g;
		}
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			foreach (var g in scene.ToArray ()) Wake (g);
			foreach (var b in Scripts<MonoBehaviour> ().ToArray ())
				if (b.enabled && !b.started) {
					b.started = true;
					Call (b, "Start", null);
				}
			foreach (var b in Scripts<MonoBehaviour> ().ToArray ())
				if (b.started && b.enabled && b.go.live) Call (b, "Update", null);
			foreach (var d in doomed.Where (d => d.at <= now).ToArray ()) {
				doomed.Remove (d);
				Kill (d.o);
			}
			if (level != null) {
				foreach (var g in scene.Where (g => g.transform.parent is null && !g.keep).ToArray ()) Kill (g);
				Application.loadedLevelName = level;
				level = null;
				BuildLevel?.Invoke (Application.loadedLevelName);
			}
		}
		public static void Collide (GameObject a, GameObject b) {
			Send (a, "OnCollisionEnter2D", new Collision2D { transform = b.transform });
			Send (b, "OnCollisionEnter2D", new Collision2D { transform = a.transform });
		}
		// Calls the method on each of the object's scripts; false when none has it.
		internal static bool Send (GameObject g, string method, object value) {
			bool found = false;
			foreach (var b in g.comps.OfType<MonoBehaviour> ().ToArray ()) found |= Call (b, method, value);
			return found;
		}
		internal static IEnumerable<T> Scripts<T> () => scene.Where (g => g.live).SelectMany (g => g.comps.OfType<T> ());
		static IEnumerable<GameObject> Tree (GameObject g) => g.transform.Cast<Transform> ().SelectMany (t => Tree (t.gameObject)).Prepend (g);
		internal static void Wake (GameObject g) {
			if (g.live)
				foreach (var b in g.comps.OfType<MonoBehaviour> ().Where (b => !b.awoken).ToArray ()) {
					b.awoken = true;
					Call (b, "Awake", null);
				}
		}
		// Calls the script's method, private too, as Unity does; what it throws is logged.
		internal static bool Call (MonoBehaviour b, string method, object value) {
			var m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try {
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
			return true;
		}
		static void Kill (Object o) {
			if (o is GameObject g) {
				g.transform.parent = null;
				foreach (var c in Tree (g).ToArray ()) {
					scene.Remove (c);
					c.dead = true;
					c.comps.ForEach (k => k.dead = true);
				}
			} else if (o is Component c) {
				c.go.comps.Remove (c);
			}
			o.dead = true;
		}
	}
}
