// Stands in for the Unity player: the host's API (scenes, frames, input, focus, quit) and the engine's
// loop (life cycle, coroutines, messages, Destroy, Instantiate, level loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static int FrameRate = 50;                 // frames per second of game time
		public static string PrefsFile;                   // PlayerPrefs file (null: in memory only)
		public static Action<string> Output = Console.WriteLine;  // Debug.Log / LogError / OpenURL / Vibrate lines
		public static List<string> Errors = new List<string> ();

		public static bool HasQuit { get; private set; }

		internal static void Print (string line)
		{
			if (Output != null)
				Output (line);
		}

		// Forgets every object, scene, pref, input, time and error, as a fresh process
		public static void Reset ()
		{
			Engine.Reset ();
			Time.Reset ();
			Input.Reset ();
			Physics.Reset ();
			PlayerPrefs.Clear ();
			Application.Reset ();
			Resources.cache.Clear ();
			Random.seed = Random.DefaultSeed;
			QualitySettings.level = QualitySettings.DefaultLevel;
			Screen.showCursor = true;
			FrameRate = 50;
			HasQuit = false;
			if (Errors == null)
				Errors = new List<string> ();
			Errors.Clear ();
		}

		// build() makes the scene's objects in code
		public static void RegisterScene (int index, string name, Action build)
		{
			Engine.scenes[index] = new KeyValuePair<string, Action> (name, build);
		}

		// Reads the PlayerPrefs file and loads scene 0
		public static void Start ()
		{
			PlayerPrefs.Load ();
			Engine.LoadScene (0);
		}

		public static void Step ()
		{
			if (!HasQuit)
				Engine.Frame ();
		}

		public static void Run (float seconds)
		{
			int frames = (int)Math.Round (seconds * FrameRate);
			for (int i = 0; i < frames && !HasQuit; i++)
				Engine.Frame ();
		}

		public static void TouchDown (Vector2 screenPos) { Input.Feed (Input.Down, screenPos); }
		public static void TouchMove (Vector2 screenPos) { Input.Feed (Input.Move, screenPos); }
		public static void TouchUp () { Input.Feed (Input.Up, Vector2.zero); }
		public static void PressKey (KeyCode key) { Input.pendingKeys.Add (key); }

		// The app loses (false) or regains (true) the focus
		public static void SetFocus (bool focused)
		{
			Engine.SendToAll ("OnApplicationPause", !focused);
			Engine.SendToAll ("OnApplicationFocus", focused);
		}

		// As Application.Quit: OnApplicationQuit to all, PlayerPrefs written
		public static void Quit ()
		{
			if (HasQuit)
				return;
			Engine.SendToAll ("OnApplicationQuit", null);
			PlayerPrefs.Save ();
			HasQuit = true;
		}
	}

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Object> toDestroy = new List<Object> ();
		internal static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>> ();
		internal static int pendingLevel = -1;
		internal static List<AsyncOperation> pendingOps = new List<AsyncOperation> ();
		internal static bool building;
		static List<Component> built = new List<Component> ();
		static Dictionary<(Type, string), Receiver[]> methods = new Dictionary<(Type, string), Receiver[]> ();

		internal static void Reset ()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear ();
			behaviours.Clear ();
			coroutines.Clear ();
			toDestroy.Clear ();
			scenes.Clear ();
			pendingLevel = -1;
			pendingOps.Clear ();
			building = false;
			built.Clear ();
		}

		// ---- frame loop ----

		internal static void Frame ()
		{
			Time.Advance ();
			Input.NextFrame ();
			// FixedUpdate runs at most once per frame here, and only while Time.timeScale is above
			// zero. Unity instead runs it as many times per frame as its fixed time step fits into
			// the elapsed game time, which can be zero, one or several times.
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour mb in Starts ())
					if (Runs (mb) && mb.started)
						Tick (mb, 0);
				Physics.Step ();
			}
			foreach (MonoBehaviour mb in Starts ())
				if (Runs (mb) && mb.started)
					Tick (mb, 1);
			StepCoroutines ();
			foreach (MonoBehaviour mb in Starts ())
				if (Runs (mb) && mb.started)
					Tick (mb, 2);
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (Runs (mb) && mb.started)
					Tick (mb, 3);
			EndOfFrame ();
		}

		static bool Runs (MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.awoken && mb.go.activeInHierarchy;
		}

		// Start for the ones not started yet, in creation order; gives the ones to run this phase
		static MonoBehaviour[] Starts ()
		{
			MonoBehaviour[] all = behaviours.ToArray ();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && Runs (mb)) {
					mb.started = true;
					Call (mb, "Start");
				}
			return all;
		}

		static void EndOfFrame ()
		{
			while (toDestroy.Count > 0) {
				Object[] list = toDestroy.ToArray ();
				toDestroy.Clear ();
				foreach (Object o in list)
					DestroyNow (o);
			}
			Prune ();
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene (level);
			}
		}

		static void Prune ()
		{
			objects.RemoveAll (go => go.destroyed);
			behaviours.RemoveAll (mb => mb.destroyed);
		}

		// ---- scenes ----

		internal static void LoadScene (int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue (index, out scene)) {
				Debug.LogError ("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray ())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy)
					DestroyNow (go);
			Prune ();
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.Key;
			// as a saved scene: the fields are set before Awake and OnEnable run
			building = true;
			try {
				scene.Value ();
			} finally {
				building = false;
			}
			Component[] made = built.ToArray ();
			built.Clear ();
			foreach (Component c in made)
				Activate (c);
			foreach (AsyncOperation op in pendingOps)
				op.done = true;
			pendingOps.Clear ();
		}

		// ---- life cycle ----

		internal static void Added (Component c)
		{
			if (c is MonoBehaviour)
				behaviours.Add ((MonoBehaviour)c);
			if (building)
				built.Add (c);
			else
				Activate (c);
		}

		// Awake (once) and OnEnable, if its object is active
		internal static void Activate (Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed || !b.go.activeInHierarchy || (building && !b.awoken))
				return;
			if (!b.awoken) {
				b.awoken = true;
				if (b is MonoBehaviour)
					Call ((MonoBehaviour)b, "Awake");
			}
			if (b.en && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) {
				b.onEnabled = true;
				if (b is MonoBehaviour)
					Call ((MonoBehaviour)b, "OnEnable");
				else
					b.EngineEnable ();
			}
		}

		static void Disable (Behaviour b)
		{
			if (!b.onEnabled)
				return;
			b.onEnabled = false;
			if (b is MonoBehaviour)
				Call ((MonoBehaviour)b, "OnDisable");
			else
				b.EngineDisable ();
		}

		// An object and its descendants became active or inactive
		internal static void ActiveChanged (GameObject go, bool nowActive)
		{
			List<Component> list = new List<Component> ();
			Subtree (go, list, true);
			foreach (Component c in list) {
				if (nowActive)
					Activate (c);
				else if (c is Behaviour && !c.go.activeInHierarchy) {
					Disable ((Behaviour)c);
					if (c is MonoBehaviour)
						StopCoroutines ((MonoBehaviour)c);
				}
			}
		}

		// Components of go and of its descendants (only the active-self ones if activeOnly)
		static void Subtree (GameObject go, List<Component> list, bool activeOnly)
		{
			list.AddRange (go.components);
			foreach (Transform child in go.transform.children.ToArray ())
				if (!activeOnly || child.gameObject.activeSelf)
					Subtree (child.gameObject, list, activeOnly);
		}

		internal static void EnabledChanged (Behaviour b)
		{
			if (b.en)
				Activate (b);
			else
				Disable (b);
		}

		static void DestroyNow (Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go != null) {
				List<Component> list = new List<Component> ();
				Subtree (go, list, false);
				foreach (Component c in list)
					if (c is Behaviour) {
						Disable ((Behaviour)c);
						if (c is MonoBehaviour)
							StopCoroutines ((MonoBehaviour)c);
					}
				foreach (Component c in list) {
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
						Call ((MonoBehaviour)c, "OnDestroy");
					c.destroyed = true;
					c.go.destroyed = true;
				}
				if (go.transform.p != null)
					go.transform.p.children.Remove (go.transform);
			} else if (o is Transform) {
				Debug.LogError ("Destroying the transform component is not allowed.");
			} else if (o is Component) {
				Component c = (Component)o;
				if (c is Behaviour) {
					Disable ((Behaviour)c);
					if (c is MonoBehaviour) {
						StopCoroutines ((MonoBehaviour)c);
						if (((MonoBehaviour)c).awoken)
							Call ((MonoBehaviour)c, "OnDestroy");
					}
				}
				c.destroyed = true;
				c.go.components.Remove (c);
			} else
				o.destroyed = true;
		}

		// ---- calling scripts ----

		// A script method and its parameter's type (null: none)
		class Receiver
		{
			public MethodInfo mi;
			public Type param;
		}

		// Methods of that name taking 0 or 1 parameter, declared on the type or its bases
		static Receiver[] Methods (Type type, string name)
		{
			Receiver[] found;
			if (methods.TryGetValue ((type, name), out found))
				return found;
			List<Receiver> list = new List<Receiver> ();
			for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] ps = mi.GetParameters ();
					Type param = ps.Length == 1 ? ps[0].ParameterType : null;
					if (mi.Name == name && ps.Length <= 1 && !mi.ContainsGenericParameters && !list.Exists (r => r.param == param))
						list.Add (new Receiver { mi = mi, param = param });
				}
			found = list.ToArray ();
			methods[(type, name)] = found;
			return found;
		}

		// Calls a life cycle method (no parameter) if the script has one
		static void Call (MonoBehaviour mb, string name)
		{
			foreach (Receiver r in Methods (mb.GetType (), name))
				if (r.param == null)
					Invoke (mb, r.mi, null);
		}

		/// <summary>
		/// OnGUI is ticked once per frame, like the other phases. Unity can call OnGUI several
		/// times in one frame, once for each GUI event such as layout and repaint.
		/// </summary>
		static readonly string[] tickNames = { "FixedUpdate", "Update", "LateUpdate", "OnGUI" };

		// The per-frame methods, through delegates made once per script
		static void Tick (MonoBehaviour mb, int phase)
		{
			if (mb.ticks == null) {
				mb.ticks = new Action[tickNames.Length];
				for (int i = 0; i < tickNames.Length; i++)
					foreach (Receiver r in Methods (mb.GetType (), tickNames[i]))
						if (r.param == null && r.mi.ReturnType == typeof (void))
							mb.ticks[i] = (Action)Delegate.CreateDelegate (typeof (Action), mb, r.mi);
			}
			Action a = mb.ticks[phase];
			if (a == null)
				return;
			try {
				a ();
			} catch (Exception e) {
				LogException (e, mb, tickNames[phase]);
			}
		}

		// Coroutine methods are started as coroutines, as Unity does
		static void Invoke (MonoBehaviour mb, MethodInfo mi, object[] args)
		{
			try {
				object r = mi.Invoke (mb, args);
				if (r is IEnumerator)
					StartCoroutine (mb, (IEnumerator)r, null);
			} catch (TargetInvocationException e) {
				LogException (e.InnerException, mb, mi.Name);
			} catch (ArgumentException e) {
				LogException (e, mb, mi.Name);
			}
		}

		internal static void LogException (Exception e, object script, string method)
		{
			string where = script.GetType ().Name + "." + method;
			System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace (e, false);
			MethodBase top = st.FrameCount > 0 ? st.GetFrame (0).GetMethod () : null;
			string at = top != null && top.DeclaringType != null ? top.DeclaringType.Name + "." + top.Name : where;
			if (at != where)
				where += ", at " + at;
			Debug.LogError (e.GetType ().Name + ": " + e.Message + " (in " + where + ")");
		}

		// dir 0: the object; 1: it and its active descendants; -1: it and its ancestors
		internal static void Send (GameObject go, string name, object value, SendMessageOptions options, int dir)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			bool received = false;
			if (dir == 0)
				received = Deliver (go, name, value);
			else if (dir > 0)
				received = DeliverDown (go, name, value);
			else
				for (Transform t = go.transform; t != null; t = t.parent)
					received |= Deliver (t.gameObject, name, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + name + " has no receiver!");
		}

		static bool DeliverDown (GameObject go, string name, object value)
		{
			bool received = Deliver (go, name, value);
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeInHierarchy)
					received |= DeliverDown (child.gameObject, name, value);
			return received;
		}

		// Every MonoBehaviour of the object, enabled or not
		internal static bool Deliver (GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				foreach (Receiver r in Methods (mb.GetType (), name)) {
					object[] args = null;
					if (r.param != null) {
						if (value == null ? r.param.IsValueType && Nullable.GetUnderlyingType (r.param) == null : !r.param.IsInstanceOfType (value))
							continue;
						args = new object[] { value };
					}
					received = true;
					Invoke (mb, r.mi, args);
				}
			}
			return received;
		}

		// To every enabled script of the active objects
		internal static void SendToAll (string name, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (Runs (mb))
					foreach (Receiver r in Methods (mb.GetType (), name)) {
						if (r.param == null)
							Invoke (mb, r.mi, null);
						else if (value != null && r.param.IsInstanceOfType (value))
							Invoke (mb, r.mi, new object[] { value });
					}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!mb.go.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			string method = routine.GetType ().Name;
			int a = method.IndexOf ('<'), b = method.IndexOf ('>');
			Coroutine c = new Coroutine { owner = mb, routine = routine, name = name, method = a >= 0 && b > a ? method.Substring (a + 1, b - a - 1) : method };
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour mb, string methodName, object value)
		{
			foreach (Receiver r in Methods (mb.GetType (), methodName))
				if (typeof (IEnumerator).IsAssignableFrom (r.mi.ReturnType) && (r.param == null) == (value == null)) {
					IEnumerator routine;
					try {
						routine = (IEnumerator)r.mi.Invoke (mb, value == null ? null : new object[] { value });
					} catch (Exception e) {
						LogException (e is TargetInvocationException ? e.InnerException : e, mb, methodName);
						return null;
					}
					return StartCoroutine (mb, routine, methodName);
				}
			Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		internal static void StopCoroutines (MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals (c.owner, mb))
					c.done = true;
		}

		// Runs the coroutine to its next yield
		static void Advance (Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			bool more;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				LogException (e, c.owner, c.method);
				more = false;
			}
			if (c.done)
				return;
			if (!more) {
				c.done = true;
				foreach (Coroutine w in c.waiters.ToArray ())
					if (!w.done && w.wait == c && !w.owner.destroyed && w.owner.go.activeInHierarchy)
						Advance (w);
				return;
			}
			object y = c.routine.Current;
			if (y is IEnumerator)
				y = StartCoroutine (c.owner, (IEnumerator)y, null);
			c.wait = y;
			if (y is WaitForSeconds)
				c.resumeAt = Time.exactTime + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine)
				((Coroutine)y).waiters.Add (c);
		}

		static bool Ready (Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds)
				return Time.exactTime >= c.resumeAt - 1e-5;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is WWW)
				return ((WWW)w).isDone;
			return true;
		}

		static void StepCoroutines ()
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done || c.lastFrame == Time.frameCount)
					continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
					c.done = true;
				else if (Ready (c))
					Advance (c);
			}
			coroutines.RemoveAll (c => c.done);
		}

		// ---- Instantiate ----

		internal static Object Clone (Object original, Object.Pose? pose)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) {
				Object copy = original.Copy ();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>> ();
			GameObject root = CopyTree (src, null, map, made);
			root.name = src.name + "(Clone)";
			root.transform.position = pose.HasValue ? pose.Value.p : src.transform.position;
			root.transform.rotation = pose.HasValue ? pose.Value.r : src.transform.rotation;
			foreach (KeyValuePair<Component, Component> kv in made) {
				CopyFields (kv.Key, kv.Value, map);
				kv.Value.Cloned ();
			}
			foreach (KeyValuePair<Component, Component> kv in made)
				Added (kv.Value);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> made)
		{
			GameObject go = new GameObject (src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			Transform t = go.transform;
			map[src] = go;
			map[src.transform] = t;
			if (parent != null) {
				t.p = parent;
				parent.children.Add (t);
			}
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.go = go;
				go.components.Add (copy);
				map[c] = copy;
				made.Add (new KeyValuePair<Component, Component> (c, copy));
			}
			foreach (Transform child in src.transform.children)
				CopyTree (child.gameObject, t, map, made);
			return go;
		}

		// Fields of the script (and of engine components), references into the copied tree remapped
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour)
				((Behaviour)to).en = ((Behaviour)from).en;
			// Every instance field declared on the script's types is copied, including private and
			// non-serialized ones, and List<> contents are remapped. Unity's Instantiate copies
			// only serialized fields and leaves the others at their defaults. Here other
			// reference-type fields, such as dictionaries, end up shared between the original and
			// the clone.
			for (Type t = from.GetType (); t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (to, Remap (f.GetValue (from), map));
		}

		static object Remap (object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object m;
			if (!ReferenceEquals (o, null) && map.TryGetValue (o, out m))
				return m;
			Array a = v as Array;
			if (a != null) {
				Array copy = (Array)a.Clone ();
				if (a.Rank == 1 && !a.GetType ().GetElementType ().IsValueType)
					for (int i = 0; i < a.Length; i++)
						copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			if (v != null && v.GetType ().IsGenericType && v.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				IList list = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object item in (IList)v)
					list.Add (Remap (item, map));
				return list;
			}
			return v;
		}
	}
}
