// Stand-in for the game engine (not the engine): keys, the Horizontal axis, touches and the
// on-screen keyboard, as the host sets them for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static float horizontal;
		static readonly HashSet<string> pressed = new HashSet<string> ();
		static readonly List<Touch> current = new List<Touch> ();

		public static Touch[] touches { get { return current.ToArray (); } }

		public static float GetAxis (string axisName)
		{
			return axisName == "Horizontal" ? horizontal : 0f;
		}

		// True in the one frame after the host pressed the key.
		public static bool GetKeyDown (string name)
		{
			return pressed.Contains (name);
		}

		public static void SetAxis (string axisName, float value)
		{
			if (axisName == "Horizontal") horizontal = value;
		}

		public static void PressKey (string name)
		{
			pressed.Add (name);
		}

		// Puts a finger down, moves or lifts it: a touch with the same fingerId is replaced.
		public static void SetTouch (Touch touch)
		{
			current.RemoveAll (t => t.fingerId == touch.fingerId);
			current.Add (touch);
		}

		internal static void Reset ()
		{
			horizontal = 0f;
			pressed.Clear ();
			current.Clear ();
		}

		// After a frame a new or moved finger is stationary and a lifted one is gone.
		internal static void EndFrame ()
		{
			pressed.Clear ();
			current.RemoveAll (t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < current.Count; i++) {
				Touch t = current [i];
				t.phase = TouchPhase.Stationary;
				current [i] = t;
			}
		}
	}

	public enum TouchScreenKeyboardType { Default }

	// The host types into the keyboard last opened and presses its done key.
	public class TouchScreenKeyboard
	{
		public static bool hideInput;
		public string text;
		public bool done;

		public static TouchScreenKeyboard opened { get; private set; }

		public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType)
		{
			opened = new TouchScreenKeyboard { text = text };
			return opened;
		}
	}
}
