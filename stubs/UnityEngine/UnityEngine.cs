// Stand-in for Unity 4's engine (UnityEngine), which can't be had here: only the members the scripts call,
// under Unity's names, run by the frame loop in Engine.cs. It draws nothing and simulates no physics.
global using iPhoneInput = UnityEngine.Input;
global using iPhoneTouch = UnityEngine.Touch;
global using iPhoneTouchPhase = UnityEngine.TouchPhase;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) {
			return o != null && !o.destroyed;
		}

		// Copies the object with its children and components; references into the copied hierarchy point at the copy.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object> ();
			var copy = Copy ((GameObject)original, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var component in map.Values.OfType<Component> ())
				for (var type = component.GetType (); type != typeof(Object); type = type.BaseType)
					foreach (var field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue (component) is Object value && map.ContainsKey (value))
							field.SetValue (component, map [value]);
			Engine.Wake (copy);
			return copy;
		}

		static GameObject Copy (GameObject original, Dictionary<object, object> map) {
			var copy = new GameObject (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (var component in original.components.Skip (1)) {
				var clone = (Component)component.MemberwiseClone ();
				copy.components.Add (clone);
				map [component] = clone;
			}
			foreach (var child in original.transform.children) {
				var transform = Copy (child.gameObject, map).transform;
				transform.parent = copy.transform;
				transform.localPosition = child.localPosition;
			}
			return copy;
		}

		// The object goes at the end of the frame, with its children.
		public static void Destroy (Object obj) {
			// Only whole GameObjects are accepted here; the cast throws for a component, which
			// Unity would remove from its object on its own.
			Engine.doomed.Add ((GameObject)obj);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		public bool activeSelf { get; internal set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public void SetActive (bool value) {
			activeSelf = value;
			Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add (component);
			Engine.Wake (this);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// A method that no component has is skipped silently here, whereas Unity by default logs
		/// an error when nothing receives the message.
		/// </summary>
		public void SendMessage (string methodName, params object[] args) {
			foreach (var component in components.ToArray ())
				Engine.Call (component, methodName, args);
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform> ();
		Transform up;
		public Vector3 localPosition;
		public Quaternion rotation;

		/// <summary>
		/// Only the parent's position is added here, whereas Unity also applies the parents'
		/// rotation and scale.
		/// </summary>
		public Vector3 position {
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return up; }
			set {
				var world = position;
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
				position = world;
			}
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// Moves along the parent's axes here, whereas Unity by default moves along the object's
		/// own rotated axes.
		/// </summary>
		public void Translate (Vector3 translation) {
			localPosition += translation;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine (IEnumerator routine) {
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.Step (coroutine);
			Engine.coroutines.Add (coroutine);
			return coroutine;
		}

		public void Invoke (string methodName, float time) {
			StartCoroutine (Later (methodName, time));
		}

		IEnumerator Later (string methodName, float time) {
			yield return new WaitForSeconds (time);
			Engine.Call (this, methodName);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds {
		internal float due;

		public WaitForSeconds (float seconds) {
			due = Time.time + seconds;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		bool own;

		// Each renderer gets its own copy of its material on first use.
		public Material material {
			get {
				if (!own) {
					sharedMaterial = new Material (sharedMaterial);
					own = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class Material : Object {
		public Color color = new Color (1, 1, 1, 1);
		public Texture2D mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float> ();

		public Material (Material source) {
			if (source == null)
				return;
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float> (source.floats);
		}

		public void SetFloat (string propertyName, float value) {
			floats [propertyName] = value;
		}

		public float GetFloat (string propertyName) {
			return floats.GetValueOrDefault (propertyName);
		}
	}

	public class Texture2D : Object {
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Animation : Behaviour {
		// The clip it last played.
		public string clip;

		/// <summary>
		/// Play, Blend and CrossFade only record the name here; nothing moves and no animation
		/// events fire, unlike Unity.
		/// </summary>
		public void Play (string animation) {
			clip = animation;
		}

		public void Blend (string animation) {
			clip = animation;
		}

		public void CrossFade (string animation) {
			clip = animation;
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return Engine.objects.FirstOrDefault (o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera> (); }
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static bool operator == (Vector3 lhs, Vector3 rhs) {
			return Distance (lhs, rhs) < 1e-5f;
		}

		public static bool operator != (Vector3 lhs, Vector3 rhs) {
			return !(lhs == rhs);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			var d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0, 1);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Quaternion {
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color (1, 0, 0, 1); } }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
	}

	// Kept in a file so that values last from one start to the next; PLAYERPREFS points it at another file.
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "PlayerPrefs.txt";

		static Dictionary<string, int> Read () {
			return File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
		}

		public static bool HasKey (string key) {
			return Read ().ContainsKey (key);
		}

		public static int GetInt (string key) {
			return Read ().GetValueOrDefault (key);
		}

		public static void SetInt (string key, int value) {
			var values = Read ();
			values [key] = value;
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	// The assets are the files in the Resources folder beside the program.
	public static class Resources {
		public static Object Load (string path, Type systemTypeInstance) {
			// Any existing PNG gives a Texture2D named by its path, whatever type is asked for;
			// Unity returns an asset of the requested type, or null.
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
		}
	}

	public static class Time {
		/// <summary>
		/// timeScale is only stored: Engine.Frame sets deltaTime to the unscaled frame length,
		/// while Unity scales deltaTime by timeScale.
		/// </summary>
		public static float time, deltaTime, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// The host sets the touches.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// min inclusive, max exclusive; min when they are equal.
		public static int Range (int min, int max) {
			return min < max ? random.Next (min, max) : min;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Application {
		public static string loadedLevelName;

		// The scene is loaded at the end of the frame.
		public static void LoadLevel (string name) {
			Engine.level = name;
		}
	}
}
