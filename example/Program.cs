// The Unity player's part: builds the scenes, starts scene 0 and plays a script of input,
// printing Debug.Log lines, errors and, at each `show`, what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each of --prefs, --seed and --fps takes the next argument as its value. Any other argument
	/// except "--" becomes the script path, and the last one wins. For example, "--seed 7 play.txt"
	/// seeds Random with 7 and plays play.txt. A trailing "--fps" with no value after it fails the
	/// length test and is taken as the script path. A value that is not an integer makes int.Parse
	/// throw.
	/// </summary>
	public static int Main (string[] args)
	{
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				Host.PrefsFile = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length)
				UnityEngine.Random.seed = int.Parse (args[++i], CultureInfo.InvariantCulture);
			else if (args[i] == "--fps" && i + 1 < args.Length)
				Host.FrameRate = int.Parse (args[++i], CultureInfo.InvariantCulture);
			else if (args[i] != "--")
				script = args[i];
		}
		// With no path on the command line, the known places are searched instead.
		if (script == null)
			script = FindSession ();
		if (script == null || !File.Exists (script))
		{
			// When nothing was found, the message names the default path rather than an empty one.
			Console.Error.WriteLine ("no script: " + (script ?? "example/session.txt"));
			return 1;
		}

		// Scenes are registered before Host.Start, so the scene the host starts already has its
		// builder.
		Scenes.Register ();
		Host.Start ();
		// The exit code is 0 even when commands logged errors along the way.
		Player.Run (File.ReadAllLines (script));
		return 0;
	}

	// example/session.txt, from the repository, the example folder or the build output.
	static string FindSession ()
	{
		// Tried in order and the first existing file wins; the last entry climbs three folders up
		// from the build output directory.
		string[] places = {
			Path.Combine ("example", "session.txt"),
			"session.txt",
			Path.Combine (AppContext.BaseDirectory, "..", "..", "..", "session.txt")
		};
		foreach (string p in places)
			if (File.Exists (p))
				return p;
		return null;
	}
}

// Plays a script of input against the running host, one command a line.
public static class Player
{
	static void Print (string line)
	{
		// Output goes nowhere while Host.Output is unset.
		if (Host.Output != null)
			Host.Output (line);
	}

	static float Num (string s)
	{
		// Invariant culture keeps "1.5" meaning one and a half on every locale; bad text throws
		// FormatException.
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	// Runs the commands; at the end (or on `quit`, or when the game quits) the app quits.
	public static void Run (IEnumerable<string> lines)
	{
		foreach (string raw in lines)
		{
			string line = raw;
			// Everything from '#' on is a comment, so "tap 100 200 # start" runs as "tap 100 200".
			int hash = line.IndexOf ('#');
			if (hash >= 0)
				line = line.Substring (0, hash);
			line = line.Trim ();
			if (line.Length == 0)
				continue;
			// Each command is echoed with "> " before its own output, so the log reads as a
			// transcript.
			Print ("> " + line);
			// Stops on `quit`, which makes Command return false, or when the game itself has quit
			// during the command.
			if (!Command (line) || Host.HasQuit)
				break;
		}
		// The HasQuit check keeps Quit from running a second time after `quit` or a game-side
		// quit.
		if (!Host.HasQuit)
			Host.Quit ();
	}

	// One command; false when it ends the script.
	public static bool Command (string line)
	{
		// Splits on any whitespace. Run never passes a blank line, so w[0] exists.
		string[] w = line.Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// The rest of the line after the command word is kept whole, so names with spaces work:
		// "click UI Root/Play" gives arg "UI Root/Play". This assumes no leading whitespace, as
		// Run trims it.
		string arg = line.Substring (w[0].Length).Trim ();
		switch (w[0])
		{
		case "wait":
			Host.Run (Num (w[1]));
			break;
		case "touch":
			Host.TouchDown (new Vector2 (Num (w[1]), Num (w[2])));
			Host.Step ();
			break;
		case "move":
			Host.TouchMove (new Vector2 (Num (w[1]), Num (w[2])));
			Host.Step ();
			break;
		case "release":
			Host.TouchUp ();
			Host.Step ();
			break;
		case "tap":
			// The press and the release each get their own step, so the game sees them in separate
			// updates.
			Host.TouchDown (new Vector2 (Num (w[1]), Num (w[2])));
			Host.Step ();
			Host.TouchUp ();
			Host.Step ();
			break;
		case "key":
			// Case-insensitive, so "key escape" gives KeyCode.Escape; an unknown name throws
			// ArgumentException.
			Host.PressKey ((KeyCode)Enum.Parse (typeof(KeyCode), arg, true));
			Host.Step ();
			break;
		case "click":
			// GameObject.Find sees only active objects and accepts a slash path such as PathOf
			// prints.
			GameObject button = GameObject.Find (arg);
			if (button == null)
			{
				Debug.LogError ("click: no active object " + arg);
				break;
			}
			// DontRequireReceiver means an object without an OnClick handler is not an error; the
			// step follows only a sent click.
			button.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
			Host.Step ();
			break;
		case "show":
			// The final newline is dropped so the block ends at its last entry.
			Print (Show ().TrimEnd ('\n'));
			break;
		case "where":
			GameObject go = GameObject.Find (arg);
			if (go == null || Camera.main == null)
			{
				Debug.LogError ("where: no active object or camera for " + arg);
				break;
			}
			Vector3 p = Camera.main.WorldToScreenPoint (go.transform.position);
			// Rounded screen pixels, origin bottom-left: (319.6, 240.2) prints "320 240", ready to
			// feed to tap.
			Print (Mathf.RoundToInt (p.x) + " " + Mathf.RoundToInt (p.y));
			break;
		case "background":
			// Focus changes do not step the host.
			Host.SetFocus (false);
			break;
		case "foreground":
			Host.SetFocus (true);
			break;
		case "quit":
			Host.Quit ();
			return false;
		default:
			// An unknown command is only logged; the script goes on.
			Debug.LogError ("unknown command: " + line);
			break;
		}
		return true;
	}

	// What the screen shows: the scene, active labels, checkboxes, faded sprites, music and loops playing.
	public static string Show ()
	{
		StringBuilder s = new StringBuilder ();
		int level = Application.loadedLevel;
		// A level beyond Names prints "?" instead of throwing.
		s.Append ("scene " + level + " " + (level < Scenes.Names.Length ? Scenes.Names[level] : "?") + "\n");
		// FindObjectsOfType returns only active objects, so hidden panels and popups stay out of
		// the listing.
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType (typeof(UILabel)))
			s.Append ("  label " + PathOf (l.transform) + ": " + l.text + "\n");
		foreach (UICheckbox c in UnityEngine.Object.FindObjectsOfType (typeof(UICheckbox)))
			s.Append ("  checkbox " + PathOf (c.transform) + ": " + (c.isChecked ? "on" : "off") + "\n");
		foreach (UISprite sp in UnityEngine.Object.FindObjectsOfType (typeof(UISprite)))
			if (sp.color.a < 1f)
				s.Append ("  sprite " + PathOf (sp.transform) + ": alpha " + sp.color.a.ToString ("0.00", CultureInfo.InvariantCulture) + "\n");
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType (typeof(AudioSource)))
			if (a.isPlaying && a.loop && a.clip != null)
				s.Append ("  sound " + PathOf (a.transform) + ": " + a.clip.name + "\n");
		return s.ToString ();
	}

	public static string PathOf (Transform t)
	{
		string path = t.name;
		// Walks up to the root, prepending each parent: a label under Panel under StoreGUI gives
		// "StoreGUI/Panel/Label".
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}
}
