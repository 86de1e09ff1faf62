// Stand-in for the game engine (not the engine): objects, components, the transform hierarchy and
// the behaviour base class with its coroutines and invokes. Only what src/ and the player call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object obj)
		{
			return !ReferenceEquals (obj, null);
		}

		// Copies a GameObject (tag, active state, each component with its field values) into the scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			foreach (Component c in source.components) {
				if (!(c is Transform)) copy.components.Add (c.CloneTo (copy));
			}
			copy.transform.position = position;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copy.SetActive (source.activeSelf);
			return copy;
		}

		// The scripts destroy only textures, whose pixels are managed memory here: nothing to free.
		public static void Destroy (Object obj)
		{
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component> ();
		internal bool inScene;

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			Engine.Add (this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Deactivating stops the routines and invokes of the behaviours here and below.
		public void SetActive (bool value)
		{
			activeSelf = value;
			if (!value) {
				foreach (MonoBehaviour b in transform.GetComponentsInChildren<MonoBehaviour> ()) {
					b.StopAllCoroutines ();
					b.CancelInvoke ();
				}
			}
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T) return (T)(object)c;
			}
			return default (T);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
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

		// Itself first, then each parent up the hierarchy.
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) return found;
			}
			return default (T);
		}

		// Itself and everything below it, active or not.
		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found)
		{
			foreach (Component c in t.gameObject.components) {
				if (c is T) found.Add ((T)(object)c);
			}
			foreach (Transform child in t.children) Collect (child, found);
		}

		internal virtual Component CloneTo (GameObject owner)
		{
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 eulerAngles;

		// World position: a child's is its parent's plus its own offset.
		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
				position = world;
			}
		}

		public void Translate (Vector3 translation)
		{
			position += translation;
		}

		public void Translate (float x, float y, float z)
		{
			position += new Vector3 (x, y, z);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		List<Routine> routines = new List<Routine> ();
		List<Invocation> invokes = new List<Invocation> ();

		// Runs the routine at once to its first yield.
		public void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine (routine);
			if (r.Step ()) routines.Add (r);
		}

		public void StopAllCoroutines ()
		{
			foreach (Routine r in routines) r.stopped = true;
			routines = new List<Routine> ();
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			invokes.Add (new Invocation { method = methodName, due = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke ()
		{
			foreach (Invocation i in invokes) i.cancelled = true;
			invokes = new List<Invocation> ();
		}

		internal void RunInvokes ()
		{
			foreach (Invocation i in invokes.ToArray ()) {
				if (i.cancelled || i.due > Engine.time + Engine.epsilon) continue;
				i.due += i.rate;
				Engine.Call (this, i.method);
			}
		}

		internal void RunRoutines ()
		{
			foreach (Routine r in routines.ToArray ()) {
				if (r.stopped || !r.Due ()) continue;
				if (!r.Step ()) routines.Remove (r);
			}
		}

		internal override Component CloneTo (GameObject owner)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CloneTo (owner);
			copy.awoken = copy.started = false;
			copy.routines = new List<Routine> ();
			copy.invokes = new List<Invocation> ();
			return copy;
		}
	}

	class Invocation
	{
		internal string method;
		internal double due;
		internal float rate;
		internal bool cancelled;
	}

	// A coroutine: a yielded IEnumerator runs nested to its end before the outer one goes on.
	class Routine
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		int resumeFrame;
		double resumeTime;
		internal bool stopped;

		internal Routine (IEnumerator routine)
		{
			stack.Push (routine);
		}

		internal bool Due ()
		{
			return Engine.frame >= resumeFrame && Engine.time + Engine.epsilon >= resumeTime;
		}

		// Runs to the next wait; false once the routine has ended or was stopped.
		internal bool Step ()
		{
			while (stack.Count > 0 && !stopped) {
				IEnumerator top = stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (System.Exception e) {
					Debug.Log (e);
					return false;
				}
				if (!more) {
					stack.Pop ();
					continue;
				}
				if (top.Current is IEnumerator) {
					stack.Push ((IEnumerator)top.Current);
					continue;
				}
				WaitForSeconds wait = top.Current as WaitForSeconds;
				resumeFrame = Engine.frame + (top.Current is WaitForEndOfFrame ? 0 : 1);
				resumeTime = wait == null ? 0 : Engine.time + wait.seconds;
				return true;
			}
			return false;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
