// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: only what the game's
// scripts call, plus Engine, the frame step that a host (example/) drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();
		public static Action<string> buildScene;
		public static string keyUp;
		public static bool quit;
		public static float time, delta = 0.02f;
		internal static string pendingLoad;
		static List<Job> jobs = new List<Job> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		class Job { public MonoBehaviour owner; public float due; public Action run; }

		internal static void Schedule (MonoBehaviour owner, float delay, Action run) {
			jobs.Add (new Job { owner = owner, due = time + delay, run = run });
		}

		internal static void Call (object target, string method, params object[] args) {
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			try {
				if (m != null) m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}

		static List<MonoBehaviour> Active () {
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		/// <summary>One frame: Start, Update, due Invokes and coroutines, triggers, a pending scene load.</summary>
		public static void Step () {
			foreach (MonoBehaviour b in Active ()) {
				if (!b.started && b.gameObject.activeSelf) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in Active ()) {
				if (b.started && b.gameObject.activeSelf) Call (b, "Update");
			}
			keyUp = null;
			time += Time.deltaTime;
			foreach (Job job in jobs.Where (j => j.due <= time).OrderBy (j => j.due).ToList ()) {
				jobs.Remove (job);
				if (!job.owner.gameObject.destroyed) job.run ();
			}
			// Any two active objects with a Collider touch when their distance is at most the sum
			// of their radii, and both get OnTriggerEnter/Exit; Unity needs trigger colliders and
			// a Rigidbody and uses the real shapes.
			Collider[] colliders = objects.Where (o => o.activeSelf).Select (o => o.GetComponent<Collider> ()).Where (c => c != null).ToArray ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Length; i++)
				for (int k = i + 1; k < colliders.Length; k++)
					if (Vector3.Distance (colliders [i].transform.position, colliders [k].transform.position) <= colliders [i].radius + colliders [k].radius)
						now.Add ((colliders [i], colliders [k]));
			foreach (var p in now.Except (touching)) Touch (p, "OnTriggerEnter");
			foreach (var p in touching.Except (now)) Touch (p, "OnTriggerExit");
			touching = now;
			if (pendingLoad != null) {
				foreach (GameObject o in objects.Where (o => !o.kept).ToList ()) Object.Destroy (o);
				string scene = pendingLoad;
				pendingLoad = null;
				Application.loadedLevelName = scene;
				buildScene (scene);
			}
		}

		static void Touch ((Collider, Collider) p, string message) {
			if (p.Item1.gameObject.activeSelf) p.Item1.gameObject.SendMessage (message, p.Item2);
			if (p.Item2.gameObject.activeSelf) p.Item2.gameObject.SendMessage (message, p.Item1);
		}
	}

	public class Object {
		/// <summary>
		/// Removes the object at once and takes only a GameObject, while Unity's Destroy accepts
		/// any Object and delays destruction until after the current Update loop.
		/// </summary>
		public static void Destroy (GameObject obj) {
			obj.destroyed = true;
			obj.SetActive (false);
			Engine.objects.Remove (obj);
		}

		public static void DontDestroyOnLoad (GameObject obj) {
			obj.kept = true;
		}
	}

	public class GameObject {
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool destroyed, kept;
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			Engine.Call (c, "Awake");
			return c;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () where T : class {
			return components.OfType<T> ().ToArray ();
		}

		/// <summary>
		/// Does nothing when no component has the method; Unity's default SendMessage logs an error
		/// for a missing receiver.
		/// </summary>
		public void SendMessage (string method, object value = null) {
			foreach (Component c in components.ToList ())
				Engine.Call (c, method, value == null ? new object[0] : new[] { value });
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke (string method, float delay) {
			Engine.Schedule (this, delay, () => Engine.Call (this, method));
		}

		public void StartCoroutine (IEnumerator routine) {
			if (!routine.MoveNext ()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Engine.Schedule (this, wait == null ? 0 : wait.seconds, () => StartCoroutine (routine));
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 forward = new Vector3 (0, 0, 1);
		/// <summary>
		/// Setting parent only stores it; in Unity, children follow the parent's position and
		/// rotation.
		/// </summary>
		public Transform parent;

		public void LookAt (Transform target) { LookAt (target.position); }

		public void LookAt (Vector3 point) {
			float length = Vector3.Distance (point, position);
			if (length > 0) forward = (point - position) * (1 / length);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public class Rigidbody : Component { public bool isKinematic; }
	/// <summary>
	/// Unity's base Collider has no radius (SphereCollider has one); here every collider is a
	/// sphere of this radius.
	/// </summary>
	public class Collider : Component { public float radius; }

	public class Animator : Component {
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool value) && value; }
	}

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class Terrain : Component {
		public TerrainData terrainData;
		public static Terrain activeTerrain {
			get { return Engine.objects.Where (o => o.activeSelf).Select (o => o.GetComponent<Terrain> ()).FirstOrDefault (t => t != null); }
		}
	}

	public class TerrainData {
		public Vector3 size;
		float[,,] map;
		public int alphamapWidth { get { return map.GetLength (1); } }
		public int alphamapHeight { get { return map.GetLength (0); } }

		/// <summary>Returns [height, width, layers] from the splat map, as Unity does.</summary>
		public float[,,] GetAlphamaps (int x, int y, int width, int height) {
			float[,,] cells = new float[height, width, map.GetLength (2)];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < map.GetLength (2); l++)
						cells [j, i, l] = map [y + j, x + i, l];
			return cells;
		}

		public void SetAlphamaps (int x, int y, float[,,] maps) {
			// The map is sized from the first call's offset and data; in Unity the size is fixed
			// by the alphamap resolution.
			if (map == null) map = new float[y + maps.GetLength (0), x + maps.GetLength (1), maps.GetLength (2)];
			for (int j = 0; j < maps.GetLength (0); j++)
				for (int i = 0; i < maps.GetLength (1); i++)
					for (int l = 0; l < maps.GetLength (2); l++)
						map [y + j, x + i, l] = maps [j, i, l];
		}
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 s per frame times timeScale; Unity's deltaTime is the measured frame time.
		/// </summary>
		public static float deltaTime { get { return Engine.delta * timeScale; } }
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message); }
	}

	public static class Input {
		public static bool GetKeyUp (string key) { return Engine.keyUp == key; }
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel (string name) { Engine.pendingLoad = name; }
		public static void Quit () { Engine.quit = true; }
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Mathf {
		public static float Floor (float f) { return (float)Math.Floor (f); }
	}

	/// <summary>Values live in memory; Save writes them to the file named by PLAYERPREFS_FILE
	/// (default playerprefs.txt), which is read back at the next start.</summary>
	public static class PlayerPrefs {
		static string path = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		static Dictionary<string, int> values = File.Exists (path)
			? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
		public static void Save () { File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value)); }
	}
}
