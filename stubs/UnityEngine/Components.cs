// Stand-in for the game engine (not the engine): placeholders for what it would draw, play or
// animate (missing art is blank, there is no sound device), the 2D colliders and the camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider2D : Behaviour { }

	// A box centred on the object's world position.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1f, 1f);

		internal bool Overlaps (BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs (a.x - b.x) * 2 < size.x + other.size.x && Math.Abs (a.y - b.y) * 2 < size.y + other.size.y;
		}

		internal bool Contains (Vector2 point)
		{
			Vector3 a = transform.position;
			return Math.Abs (a.x - point.x) * 2 <= size.x && Math.Abs (a.y - point.y) * 2 <= size.y;
		}
	}

	public class RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		// With a zero direction: the collider that contains the point, or null.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction)
		{
			Collider2D c = Engine.ColliderAt (origin);
			return c == null ? null : new RaycastHit2D { collider = c };
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main { get { return Engine.MainCamera (); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Pixels to world over the camera's view.
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, 0f);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3 (((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((position.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, 0f);
		}
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	// Records the state played and the parameters set; the state's length is the one the scene gives.
	public class Animator : Behaviour
	{
		public float stateLength;
		public string state { get; private set; }
		public Dictionary<string, bool> parameters { get; private set; } = new Dictionary<string, bool> ();

		public void Play (string stateName, int layer, float normalizedTime)
		{
			state = stateName;
		}

		public void SetBool (string parameterName, bool value)
		{
			parameters [parameterName] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo { length = stateLength };
		}

		internal override Component CloneTo (GameObject owner)
		{
			Animator copy = (Animator)base.CloneTo (owner);
			copy.parameters = new Dictionary<string, bool> (parameters);
			return copy;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip (string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	// Keeps its volume and whether it plays; there is no sound device.
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.step; } }
	}

	public static class Debug
	{
		// The log goes to standard error.
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void LoadLevel (string name)
		{
			SceneManagement.SceneManager.LoadScene (name);
		}

		// No browser here: the address is printed.
		public static void OpenURL (string url)
		{
			Console.WriteLine ("open " + url);
		}
	}

	// Kept in a file in the current folder, so stored values survive a restart.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int> ();
					if (System.IO.File.Exists (file)) {
						foreach (string line in System.IO.File.ReadAllLines (file)) {
							string[] parts = line.Split ('=');
							values [parts [0]] = int.Parse (parts [1]);
						}
					}
				}
				return values;
			}
		}

		internal static void Reload ()
		{
			values = null;
		}

		public static int GetInt (string key)
		{
			int value;
			return Values.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
		}

		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, int> pair in Values) lines.Add (pair.Key + "=" + pair.Value);
			System.IO.File.WriteAllLines (file, lines);
		}
	}
}
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The load happens at the end of the frame.
		public static void LoadScene (string sceneName)
		{
			Engine.RequestLoad (sceneName);
		}
	}
}
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}
}
