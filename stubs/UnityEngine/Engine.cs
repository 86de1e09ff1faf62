// Stand-in for the game engine (not the engine): the host side. The host registers scene builders,
// loads a scene and steps frames; each frame runs the scripts' messages, triggers, invokes and
// coroutines in the engine's order, then a pending scene load.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;
		internal const double epsilon = 1e-6;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static List<GameObject> objects = new List<GameObject> ();
		static HashSet<Tuple<Collider2D, Collider2D>> overlaps = new HashSet<Tuple<Collider2D, Collider2D>> ();
		static string pendingScene;

		public static string scene { get; private set; }

		internal static int frame { get; private set; }

		internal static double time { get { return frame * (double)step; } }

		// The objects of the loaded scene, prefabs left out.
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		// Clears the scenes, the frame count and the input; stored preferences are read again.
		public static void Reset ()
		{
			builders.Clear ();
			objects = new List<GameObject> ();
			overlaps.Clear ();
			pendingScene = null;
			scene = null;
			frame = 0;
			Input.Reset ();
			PlayerPrefs.Reload ();
		}

		public static void Register (string sceneName, Action build)
		{
			builders [sceneName] = build;
		}

		// Drops the old scene's objects and builds the new one.
		public static void Load (string sceneName)
		{
			foreach (GameObject go in objects) go.inScene = false;
			objects = new List<GameObject> ();
			overlaps.Clear ();
			scene = sceneName;
			builders [sceneName] ();
		}

		// Takes an object out of the scene: its copies enter the scene, it does not.
		public static void Prefab (GameObject go)
		{
			go.inScene = false;
			objects.Remove (go);
		}

		internal static void Add (GameObject go)
		{
			go.inScene = true;
			objects.Add (go);
		}

		internal static void RequestLoad (string sceneName)
		{
			pendingScene = sceneName;
		}

		public static void Step ()
		{
			frame++;
			Wake ();
			foreach (MonoBehaviour b in Behaviours ()) {
				if (Running (b)) Call (b, "FixedUpdate");
			}
			Triggers ();
			foreach (MonoBehaviour b in Behaviours ()) {
				if (Running (b)) Call (b, "Update");
			}
			foreach (MonoBehaviour b in Behaviours ()) b.RunInvokes ();
			foreach (MonoBehaviour b in Behaviours ()) b.RunRoutines ();
			// Then, with the frame drawn, the routines waiting for its end.
			foreach (MonoBehaviour b in Behaviours ()) b.RunRoutines ();
			Input.EndFrame ();
			if (pendingScene != null) {
				string next = pendingScene;
				pendingScene = null;
				Load (next);
			}
		}

		// Awake, then Start once enabled, of each new behaviour on an active object.
		static void Wake ()
		{
			bool called = true;
			while (called) {
				called = false;
				List<MonoBehaviour> active = Behaviours ().FindAll (b => b.gameObject.activeInHierarchy);
				foreach (MonoBehaviour b in active) {
					if (b.awoken) continue;
					b.awoken = called = true;
					Call (b, "Awake");
				}
				foreach (MonoBehaviour b in active) {
					if (b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
					b.started = called = true;
					Call (b, "Start");
				}
			}
		}

		static bool Running (MonoBehaviour b)
		{
			return b.started && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;
		}

		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour> ();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) found.Add ((MonoBehaviour)c);
				}
			}
			return found;
		}

		static bool Touchable (Collider2D c)
		{
			return c.enabled && c.gameObject.activeInHierarchy && c.gameObject.inScene;
		}

		static List<BoxCollider2D> Colliders ()
		{
			List<BoxCollider2D> found = new List<BoxCollider2D> ();
			foreach (GameObject go in objects) {
				BoxCollider2D c = go.GetComponent<BoxCollider2D> ();
				if (c != null && Touchable (c)) found.Add (c);
			}
			return found;
		}

		// Sends OnTriggerEnter2D to both sides of each pair that began to overlap since the last pass.
		static void Triggers ()
		{
			List<BoxCollider2D> live = Colliders ();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>> ();
			List<Tuple<Collider2D, Collider2D>> entering = new List<Tuple<Collider2D, Collider2D>> ();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if (!live [i].Overlaps (live [j])) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create<Collider2D, Collider2D> (live [i], live [j]);
					now.Add (pair);
					if (!overlaps.Contains (pair)) entering.Add (pair);
				}
			}
			overlaps = now;
			foreach (Tuple<Collider2D, Collider2D> pair in entering) {
				Enter (pair.Item1, pair.Item2);
				Enter (pair.Item2, pair.Item1);
			}
		}

		// A side disabled or deactivated during the pass gets no more calls.
		static void Enter (Collider2D self, Collider2D other)
		{
			foreach (Component c in self.gameObject.components.ToArray ()) {
				if (c is MonoBehaviour && Touchable (self) && Touchable (other)) Call ((MonoBehaviour)c, "OnTriggerEnter2D", other);
			}
		}

		internal static Collider2D ColliderAt (Vector2 point)
		{
			foreach (BoxCollider2D c in Colliders ()) {
				if (c.Contains (point)) return c;
			}
			return null;
		}

		internal static Camera MainCamera ()
		{
			foreach (GameObject go in objects) {
				Camera cam = go.GetComponent<Camera> ();
				if (cam != null) return cam;
			}
			return null;
		}

		// Calls a message by name, whatever its access; an exception is logged as the engine does.
		internal static void Call (MonoBehaviour target, string message, params object[] args)
		{
			Type type = target.GetType ();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!methods.TryGetValue (key, out method)) {
				method = type.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods [key] = method;
			}
			if (method == null) return;
			try {
				method.Invoke (target, method.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}
	}
}
