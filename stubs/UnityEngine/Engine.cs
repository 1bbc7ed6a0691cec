// Host side of the Unity stand-in, not a Unity API: what Unity's player does for the scripts.
// It loads the scenes the host registers and runs frames: Start, Update, coroutines, destruction, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		internal static string level;
		static bool loading;
		static int frame;

		// Destroys the scene's objects and builds the named scene; its components Awake once all are built.
		public static void Load (string name) {
			foreach (var o in objects)
				o.destroyed = true;
			objects.Clear ();
			coroutines.Clear ();
			doomed.Clear ();
			loading = true;
			Scenes [name] ();
			loading = false;
			Application.loadedLevelName = name;
			foreach (var o in objects.ToArray ())
				Wake (o);
		}

		// Takes an object out of the scene: it never Awakes nor Updates, its copies do.
		public static GameObject Prefab (GameObject root) {
			foreach (var o in Tree (root))
				objects.Remove (o);
			return root;
		}

		public static void Frame (float seconds) {
			frame++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			var behaviours = objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToArray ();
			foreach (var b in behaviours)
				if (Runs (b) && !b.started) {
					b.started = true;
					if (Call (b, "Start") is IEnumerator routine)
						b.StartCoroutine (routine);
				}
			foreach (var b in behaviours)
				if (Runs (b) && b.started)
					Call (b, "Update");
			foreach (var c in coroutines.ToArray ())
				if (!c.done && c.frame < frame && c.owner.gameObject && (c.wait is WaitForSeconds w ? w.due <= Time.time : !(c.wait is Coroutine k) || k.done))
					Step (c);
			coroutines.RemoveAll (c => c.done || !c.owner.gameObject);
			foreach (var o in doomed.ToArray ()) {
				o.transform.parent = null;
				foreach (var child in Tree (o)) {
					child.destroyed = true;
					objects.Remove (child);
				}
			}
			doomed.Clear ();
			if (level != null) {
				var name = level;
				level = null;
				Load (name);
			}
		}

		static bool Runs (MonoBehaviour b) {
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Step (Coroutine c) {
			c.frame = frame;
			if (c.routine.MoveNext ())
				c.wait = c.routine.Current;
			else
				c.done = true;
		}

		internal static void Wake (GameObject root) {
			if (loading)
				return;
			foreach (var o in Tree (root))
				if (objects.Contains (o) && o.activeInHierarchy)
					foreach (var c in o.components.ToArray ())
						if (!c.awake) {
							c.awake = true;
							Call (c, "Awake");
						}
		}

		static IEnumerable<GameObject> Tree (GameObject root) {
			return new [] { root }.Concat (root.transform.children.ToArray ().SelectMany (t => Tree (t.gameObject)));
		}

		// Unity calls the scripts' methods by name, private ones too.
		internal static object Call (object target, string name, params object[] args) {
			var method = target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == args.Length);
			return method?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
