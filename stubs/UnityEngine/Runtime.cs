// Stands in for Unity's runtime services: Time, Input, Application, Screen, PlayerPrefs, Debug,
// QualitySettings, Handheld, Resources, WWW and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's runtime services for a fixed, Android-like host. Time advances by one fixed
	/// step a frame, taken from Host.FrameRate. Input comes from a single queued finger and a set
	/// of keys. Platform calls such as OpenURL and Vibrate only print through Host.
	/// </summary>
	public static class Time
	{
		internal static double exactTime, realTime;
		static float scale = 1;

		public static float time { get { return (float)exactTime; } }
		// timeScale / Host.FrameRate, also inside FixedUpdate (one fixed step a frame)
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale { get { return scale; } set { scale = Math.Max (0, value); } }
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance ()
		{
			frameCount++;
			deltaTime = scale / Host.FrameRate;
			exactTime += deltaTime;
			realTime += 1.0 / Host.FrameRate;
		}

		internal static void Reset ()
		{
			exactTime = realTime = 0;
			scale = 1;
			deltaTime = 0;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		internal Vector2 pos, delta;
		internal TouchPhase ph;

		/// <summary>
		/// Here the id is always 0 and the tap count always 1, whereas Unity reports each finger's
		/// own id and the real number of taps.
		/// </summary>
		public int fingerId { get { return 0; } }
		public Vector2 position { get { return pos; } }
		public Vector2 deltaPosition { get { return delta; } }
		public float deltaTime { get { return Time.deltaTime; } }
		public int tapCount { get { return 1; } }
		public TouchPhase phase { get { return ph; } }
	}

	// Fed by the host: one finger (also the mouse and "Fire1", as on a phone) and key presses
	public static class Input
	{
		internal const int Down = 0, Move = 1, Up = 2;
		static Queue<KeyValuePair<int, Vector2>> events = new Queue<KeyValuePair<int, Vector2>> ();
		static bool touching;
		static Touch touch;
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode> ();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		internal static void Feed (int kind, Vector2 pos) { events.Enqueue (new KeyValuePair<int, Vector2> (kind, pos)); }

		internal static void Reset ()
		{
			events.Clear ();
			pendingKeys.Clear ();
			keysDown.Clear ();
			touching = false;
			touch = new Touch ();
		}

		// One touch event a frame: Began, Moved, Ended; Stationary in between; gone after Ended
		internal static void NextFrame ()
		{
			HashSet<KeyCode> k = keysDown;
			keysDown = pendingKeys;
			pendingKeys = k;
			pendingKeys.Clear ();
			if (touching && touch.ph == TouchPhase.Ended)
				touching = false;
			touch.delta = Vector2.zero;
			if (touching)
				touch.ph = TouchPhase.Stationary;
			while (events.Count > 0) {
				KeyValuePair<int, Vector2> e = events.Dequeue ();
				if (e.Key == Down) {
					touching = true;
					touch.ph = TouchPhase.Began;
					touch.pos = e.Value;
					break;
				}
				if (e.Key == Move) {
					touch.delta = e.Value - touch.pos;
					touch.pos = e.Value;
					if (touching)
						touch.ph = TouchPhase.Moved;
					if (events.Count == 0 || events.Peek ().Key != Move)
						break;
				} else if (touching) {
					touch.ph = TouchPhase.Ended;
					break;
				}
			}
		}

		public static int touchCount { get { return touching ? 1 : 0; } }

		public static Touch GetTouch (int index)
		{
			if (index < 0 || index >= touchCount)
				throw new ArgumentException ("Index out of bounds.");
			return touch;
		}

		public static Vector3 mousePosition { get { return new Vector3 (touch.pos.x, touch.pos.y, 0); } }

		/// <summary>
		/// Only "Fire1" is recognised and any other name gives false, whereas Unity reads every
		/// button set up in its input manager.
		/// </summary>
		public static bool GetButton (string buttonName) { return buttonName == "Fire1" && touching && touch.ph != TouchPhase.Ended; }
		public static bool GetButtonDown (string buttonName) { return buttonName == "Fire1" && touching && touch.ph == TouchPhase.Began; }
		public static bool GetButtonUp (string buttonName) { return buttonName == "Fire1" && touching && touch.ph == TouchPhase.Ended; }

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 42
	}

	public static class Application
	{
		static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage> {
			{ "en", SystemLanguage.English }, { "pt", SystemLanguage.Portuguese }, { "es", SystemLanguage.Spanish },
			{ "fr", SystemLanguage.French }, { "de", SystemLanguage.German }, { "it", SystemLanguage.Italian },
			{ "nl", SystemLanguage.Dutch }, { "ru", SystemLanguage.Russian }, { "ja", SystemLanguage.Japanese },
			{ "ko", SystemLanguage.Korean }, { "zh", SystemLanguage.Chinese }, { "pl", SystemLanguage.Polish },
			{ "tr", SystemLanguage.Turkish }, { "sv", SystemLanguage.Swedish }, { "ar", SystemLanguage.Arabic }
		};

		// This is the Android player
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// From LANG (e.g. pt_BR), else the process's culture
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable ("LANG");
				if (string.IsNullOrEmpty (lang) || lang == "C" || lang.StartsWith ("C.") || lang == "POSIX")
					lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				lang = lang.Length >= 2 ? lang.Substring (0, 2).ToLowerInvariant () : lang;
				SystemLanguage l;
				return languages.TryGetValue (lang, out l) ? l : lang == "iv" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		internal static void Reset ()
		{
			loadedLevel = 0;
			loadedLevelName = "";
			targetFrameRate = -1;
		}

		// At the end of the frame, as in Unity
		public static void LoadLevel (int index) { Engine.pendingLevel = index; }

		public static void LoadLevel (string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in Engine.scenes)
				if (s.Value.Key == name) {
					LoadLevel (s.Key);
					return;
				}
			Debug.LogError ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static AsyncOperation LoadLevelAsync (int index)
		{
			AsyncOperation op = new AsyncOperation ();
			Engine.pendingOps.Add (op);
			LoadLevel (index);
			return op;
		}

		public static void Quit () { Host.Quit (); }

		/// <summary>
		/// Only prints the URL, whereas Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL (string url) { Host.Print ("OpenURL: " + url); }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps straight from 0 to 1 when done, without the values in between that Unity reports
		/// while loading.
		/// </summary>
		public float progress { get { return done ? 1 : 0; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640, unlike Unity, which reports the actual screen size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static bool showCursor = true;
	}

	public static class Debug
	{
		public static void Log (object message) { Host.Print (message == null ? "Null" : message.ToString ()); }
		public static void Log (object message, Object context) { Log (message); }
		public static void LogWarning (object message) { Log (message); }

		public static void LogError (object message)
		{
			string m = message == null ? "Null" : message.ToString ();
			if (Host.Errors != null)
				Host.Errors.Add (m);
			Host.Print ("ERROR: " + m);
		}
		public static void LogError (object message, Object context) { LogError (message); }
	}

	// Kept in Host.PrefsFile (read at Host.Start if it exists): one "type<TAB>key<TAB>value" line each
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { object v; return prefs.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { object v; return prefs.TryGetValue (key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { object v; return prefs.TryGetValue (key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value ?? ""; }
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void DeleteKey (string key) { prefs.Remove (key); }
		public static void DeleteAll () { prefs.Clear (); }

		public static void Save ()
		{
			if (Host.PrefsFile == null)
				return;
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> kv in prefs) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString ("R", CultureInfo.InvariantCulture) : kv.Value.ToString ();
				sb.Append (type).Append ('\t').Append (Escape (kv.Key)).Append ('\t').Append (Escape (value)).Append ('\n');
			}
			File.WriteAllText (Host.PrefsFile, sb.ToString ());
		}

		internal static void Load ()
		{
			if (Host.PrefsFile == null || !File.Exists (Host.PrefsFile))
				return;
			prefs.Clear ();
			foreach (string line in File.ReadAllLines (Host.PrefsFile)) {
				string[] f = line.Split ('\t');
				if (f.Length != 3)
					continue;
				string key = Unescape (f[1]), value = Unescape (f[2]);
				if (f[0] == "i")
					prefs[key] = int.Parse (value, CultureInfo.InvariantCulture);
				else if (f[0] == "f")
					prefs[key] = float.Parse (value, CultureInfo.InvariantCulture);
				else
					prefs[key] = value;
			}
		}

		internal static void Clear () { prefs.Clear (); }

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r"); }

		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append (c);
			}
			return sb.ToString ();
		}
	}

	public static class QualitySettings
	{
		internal const int DefaultLevel = 3;
		internal static int level = DefaultLevel;

		/// <summary>
		/// applyExpensiveChanges is ignored, and only the stored index changes.
		/// </summary>
		public static void SetQualityLevel (int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel () { return level; }
	}

	public static class Handheld
	{
		/// <summary>
		/// Only prints; no device vibrates.
		/// </summary>
		public static void Vibrate () { Host.Print ("Vibrate"); }
	}

	// Assets are missing: a blank placeholder of the type asked, named as the path's last part
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object> ();

		public static Object Load (string path) { return Load (path, typeof (Object)); }

		public static Object Load (string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (!cache.TryGetValue (key, out o)) {
				o = (Object)Activator.CreateInstance (systemTypeInstance, true);
				o.name = path.Substring (path.LastIndexOf ('/') + 1);
				cache[key] = o;
			}
			return o;
		}
	}

	// Reads file:// URLs; done one frame later
	public sealed class WWW : IDisposable
	{
		int frame;
		byte[] data;
		string err;

		public WWW (string url)
		{
			this.url = url;
			frame = Time.frameCount;
			if (!url.StartsWith ("file://"))
				err = "Unsupported URL";
			else {
				string path = url.Substring (7);
				try {
					data = File.ReadAllBytes (path);
				} catch (Exception) {
					err = "Couldn't open file " + path;
				}
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return Time.frameCount > frame; } }
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get { return err; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString (data); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D (2, 2);
				if (data != null)
					t.LoadImage (data);
				return t;
			}
		}

		public void LoadImageIntoTexture (Texture2D tex)
		{
			if (data != null)
				tex.LoadImage (data);
		}

		public void Dispose () { }
	}
}
