// The engine host's part: loads the splash scene, then reads commands from standard input, one a
// line, until quit or the end of input. Each command but wait and screen runs one frame.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// Finger id of the latest touch; it is raised before each new touch, so the first is 1, and
	/// drag and release act only on the touch with this id.
	/// </summary>
	static int lastFinger;

	public static void Main (string[] args)
	{
		// Without an argument the host uses the same port that the score server stub listens on by
		// default.
		Start (args.Length > 0 ? args [0] : "http://127.0.0.1:5080");
		// Run's messages end in their own newline, so Write adds none, and an empty result prints
		// nothing.
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") Console.Write (Run (line));
	}

	public static void Start (string scoreServerURL)
	{
		Engine.Reset ();
		Scenes.Register (scoreServerURL);
		Engine.Load ("Splash");
	}

	// The active object of that name in the loaded scene, or null.
	public static GameObject Find (string name)
	{
		foreach (GameObject go in Engine.Objects) {
			if (go.name == name && go.activeInHierarchy) return go;
		}
		return null;
	}

	// Runs one command; returns what it prints.
	public static string Run (string line)
	{
		// The limit of two keeps spaces inside the argument, so "type AB C" types "AB C"; an empty
		// line gives the command "", which reaches the unknown-command answer.
		string[] words = line.Trim ().Split (new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words [1] : "";
		switch (words [0]) {
		case "wait":
			// Seconds become whole frames of Engine.step: "wait 1" runs 50 frames and "wait 0.3"
			// runs 15; these return without the extra frame stepped at the end.
			int frames = (int)Math.Round (double.Parse (argument, CultureInfo.InvariantCulture) / Engine.step);
			for (int i = 0; i < frames; i++) Engine.Step ();
			return "";
		case "screen":
			return Screen ();
		case "left":
		case "right":
		case "stop":
			// The axis keeps its value over later frames until the next left, right or stop, since
			// Input.EndFrame clears only keys and touches.
			Input.SetAxis ("Horizontal", words [0] == "left" ? -1f : words [0] == "right" ? 1f : 0f);
			break;
		case "fire":
			Input.PressKey ("space");
			break;
		case "touch":
			GameObject target = Find (argument);
			if (target == null) return "nothing named " + argument + "\n";
			Action click;
			// A text with no collider but a registered click (Retry, Share, Quit) runs that click
			// at once; anything else gets a new finger put down over its position on screen.
			if (target.GetComponent<BoxCollider2D> () == null && Scenes.clicks.TryGetValue (argument, out click)) click ();
			else Input.SetTouch (new Touch { fingerId = ++lastFinger, position = Camera.main.WorldToScreenPoint (target.transform.position), phase = TouchPhase.Began });
			break;
		case "drag":
		case "release":
			// Drag keeps the finger's world y and sets its world x to the argument; release lifts
			// it where it is, and Input then drops it after the frame.
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId != lastFinger) continue;
				Vector3 at = Camera.main.ScreenToWorldPoint (touch.position);
				if (words [0] == "drag") at.x = float.Parse (argument, CultureInfo.InvariantCulture);
				Input.SetTouch (new Touch { fingerId = lastFinger, position = Camera.main.WorldToScreenPoint (at), phase = words [0] == "drag" ? TouchPhase.Moved : TouchPhase.Ended });
			}
			break;
		case "type":
		case "enter":
		case "delete":
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.opened;
			if (keyboard == null) return "no keyboard is open\n";
			if (words [0] == "enter") keyboard.done = true;
			if (words [0] == "delete" && keyboard.text.Length > 0) keyboard.text = keyboard.text.Remove (keyboard.text.Length - 1);
			// Each typed character gets its own frame, so the script sees the text grow one letter
			// at a time.
			foreach (char c in argument) {
				keyboard.text += c;
				Engine.Step ();
			}
			// Typing already stepped its frames; enter, delete and an empty type fall through to
			// the single frame below.
			if (argument.Length > 0) return "";
			break;
		default:
			return "unknown command: " + words [0] + "\n";
		}
		// One frame lets the scripts read the input set above before EndFrame clears key presses
		// and advances touch phases.
		Engine.Step ();
		return "";
	}

	// Each enabled text and each shown sprite of the active objects, a line each.
	static string Screen ()
	{
		StringBuilder shown = new StringBuilder ();
		foreach (GameObject go in Engine.Objects) {
			if (!go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text> ();
			if (text != null && text.enabled) shown.Append ("text " + go.name + ": " + text.text.Replace ("\n", " ") + Tint (text.color) + "\n");
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer> ();
			if (sprite == null || !sprite.enabled) continue;
			Vector3 p = go.transform.position;
			// Line form: name, sprite name or "-", x and y to two decimals, any tint, then the
			// animator state if one is playing.
			shown.Append ("sprite " + go.name + " " + (sprite.sprite == null ? "-" : sprite.sprite.name) + " "
				+ p.x.ToString ("0.00", CultureInfo.InvariantCulture) + " " + p.y.ToString ("0.00", CultureInfo.InvariantCulture) + Tint (sprite.color));
			Animator animator = go.GetComponent<Animator> ();
			if (animator != null && animator.enabled && animator.state != null) shown.Append (" playing " + animator.state);
			shown.Append ("\n");
		}
		return shown.ToString ();
	}

	static string Tint (Color c)
	{
		// A tint is printed only when the colour is not pure white; yellow adds " RGBA(1.00, 1.00,
		// 0.00, 1.00)".
		return c.r == 1f && c.g == 1f && c.b == 1f && c.a == 1f ? "" : " " + c;
	}
}
