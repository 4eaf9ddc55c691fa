// Stand-in for the Unity engine, which is not on this machine: plain, with only the members that
// the game's scripts call, run as Unity runs them, and Engine, the few members that the host
// (example/) needs to build a scene and step frames. What a player would see or hear and no script
// reads back is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> build;
		public static List<GameObject> objects = new List<GameObject> ();
		public static KeyCode key;
		public static bool quit;
		internal static string scene, next;
		static bool building, waking;
		static List<(float at, Action run)> jobs = new List<(float, Action)> ();

		public static void Open (string name)
		{
			objects.ToList ().ForEach (End);
			objects.Clear ();
			jobs.Clear ();
			scene = name;
			building = true;
			build (name);
			building = false;
			Wake ();
			Begin ();
		}

		public static GameObject Prefab (GameObject prefab)
		{
			objects.Remove (prefab);
			prefab.inScene = false;
			return prefab;
		}

		public static void Frame ()
		{
			// Every frame is a fixed thirtieth of a second scaled by timeScale, unlike Unity,
			// where deltaTime follows the real frame time.
			Time.deltaTime = Time.timeScale / 30f;
			Time.time += Time.deltaTime;
			Begin ();
			foreach (var b in Live ())
				if (b.enabled && b.gameObject.activeInHierarchy)
					Send (b, "Update");
			for (var due = Due (); due.run != null; due = Due ()) {
				jobs.Remove (due);
				due.run ();
			}
			key = KeyCode.None;
			if (next != null) {
				var name = next;
				next = null;
				Open (name);
			}
			Begin ();
		}

		static (float at, Action run) Due ()
		{
			return jobs.Where (j => j.at <= Time.time).OrderBy (j => j.at).FirstOrDefault ();
		}

		internal static void Later (float delay, Action run)
		{
			jobs.Add ((Time.time + delay, run));
		}

		static List<MonoBehaviour> Live ()
		{
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();
		}

		static void Begin ()
		{
			foreach (var b in Live ())
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send (b, "Start");
				}
		}

		// Awake, then OnEnable, on each object that is active for the first time, in the order built.
		internal static void Wake ()
		{
			if (building || waking)
				return;
			waking = true;
			try {
				for (bool again = true; again;) {
					again = false;
					foreach (var o in objects.ToList ())
						if (!o.awoken && o.activeInHierarchy) {
							o.awoken = again = true;
							foreach (var b in o.components.OfType<MonoBehaviour> ().ToList ()) {
								Send (b, "Awake");
								Send (b, "OnEnable");
							}
						}
				}
			} finally {
				waking = false;
			}
		}

		// OnDestroy on each behaviour of an object that woke; then it is out of the scene.
		internal static void End (GameObject o)
		{
			if (o.awoken)
				o.components.OfType<MonoBehaviour> ().ToList ().ForEach (b => Send (b, "OnDestroy"));
			o.inScene = false;
		}

		internal static void Send (object target, string method)
		{
			try {
				target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (target, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject (original.name + "(Clone)");
			// Only the object's own components are copied, shallowly. Unlike Unity, children are
			// not cloned, and the tag and layer stay at their defaults.
			copy.active = original.active;
			foreach (var c in original.components.Skip (1))
				copy.components.Add (c.CopyTo (copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake ();
			return copy;
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			// Only a GameObject can be destroyed here, when its job runs after the frame's
			// Updates; Unity also destroys single components.
			Engine.Later (t, () => {
				var gameObject = (GameObject)obj;
				Engine.objects.Remove (gameObject);
				Engine.End (gameObject);
			});
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent (type)).FirstOrDefault (c => c != null);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true, awoken, inScene = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			bool enabling = value && !active && awoken;
			active = value;
			if (enabling)
				components.OfType<MonoBehaviour> ().ToList ().ForEach (b => Engine.Send (b, "OnEnable"));
			Engine.Wake ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault (type.IsInstanceOfType);
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// A tag with no active object, or one never defined, gives null; Unity throws for a
			// tag that is not defined.
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent (type);
		}

		internal virtual Component CopyTo (GameObject owner)
		{
			var copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component CopyTo (GameObject owner)
		{
			var copy = (MonoBehaviour)base.CopyTo (owner);
			copy.started = false;
			return copy;
		}

		// Runs to the first yield at once; a coroutine whose object is off when its wait ends, or that
		// StopCoroutine stopped, goes no further.
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var coroutine = new Coroutine ();
			Step (routine, coroutine);
			return coroutine;
		}

		void Step (IEnumerator routine, Coroutine coroutine)
		{
			if (routine.MoveNext ())
				Engine.Later ((routine.Current as WaitForSeconds)?.seconds ?? 0f, () => {
					if (gameObject.activeInHierarchy && !coroutine.stopped)
						Step (routine, coroutine);
				});
		}

		public void StopCoroutine (Coroutine routine)
		{
			routine.stopped = true;
		}

		public void Invoke (string methodName, float time)
		{
			Engine.Later (time, () => Engine.Send (this, methodName));
		}
	}

	public class Coroutine
	{
		internal bool stopped;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		// Only for being active: positions are all the world's.
		public Transform parent;

		public Vector3 localPosition { get { return position; } set { position = value; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public void LookAt (Transform target)
		{
			// The shortest turn that points forward at the target.
			var to = (target.position - position).normalized;
			// Unlike Unity's LookAt, no up direction is kept, so the turn may roll the transform.
			rotation = to.z < -0.9999f ? new Quaternion (0, 1, 0, 0) : new Quaternion (-to.y, to.x, 0, 1 + to.z).normalized;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : this; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01 (t);
		}

		public override string ToString ()
		{
			return $"({x:0.00}, {y:0.00}, {z:0.00})";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public Quaternion normalized
		{
			get {
				float m = (float)Math.Sqrt (x * x + y * y + z * z + w * w);
				return new Quaternion (x / m, y / m, z / m, w / m);
			}
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			return new Quaternion (a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t).normalized;
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1f, fixedDeltaTime = 0.02f;
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}

		public static Vector3 insideUnitSphere
		{
			get {
				var v = new Vector3 (Range (-1, 1), Range (-1, 1), Range (-1, 1));
				return v.magnitude <= 1 ? v : insideUnitSphere;
			}
		}
	}

	public static class Mathf
	{
		public static float Clamp01 (float value)
		{
			return Math.Clamp (value, 0f, 1f);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}

		public static float Floor (float f)
		{
			return (float)Math.Floor (f);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory only, so they last for this run; Unity's PlayerPrefs are saved
		/// between runs.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key)
		{
			return ints.TryGetValue (key, out int value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
	}

	public class Animator : Behaviour
	{
		public void Play (string stateName)
		{
			Console.WriteLine ($"{name} plays {stateName}");
		}

		public void SetFloat (string parameter, float value)
		{
			Console.WriteLine ($"{name} {parameter} = {value}");
		}

		public void SetBool (string parameter, bool value)
		{
			Console.WriteLine ($"{name} {parameter} = {value}");
		}
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1f)
		{
			// Position and the volume argument are ignored, unlike Unity, which plays the clip at
			// that point. The clip is only named here, and only while the listener volume is above
			// zero.
			if (AudioListener.volume > 0)
				Console.WriteLine ($"sound {clip.name}");
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
	}

	public static class Application
	{
		public static void OpenURL (string url)
		{
			Console.WriteLine ($"open {url}");
		}

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			Engine.quit = true;
		}
	}

	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen
	{
		public static ScreenOrientation orientation;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return key == Engine.key;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;

		public Collision (GameObject other, Vector3 point)
		{
			gameObject = other;
			contacts = new [] { new ContactPoint { point = point } };
		}
	}

	public class Collider : Component
	{
	}

	public static class LayerMask
	{
		// The project's layers: Unity's own, then the game's from 8.
		static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };

		public static int NameToLayer (string layerName)
		{
			return Array.IndexOf (layers, layerName);
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
