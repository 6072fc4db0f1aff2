// Stands in for Unity's Object (null after Destroy, Instantiate, Find*) and GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Object and GameObject in memory. An object compares equal to null and
	/// converts to false once it is destroyed. Each copy takes a fresh instance id from a shared
	/// counter. Every search walks Engine.objects in creation order and skips objects that are
	/// destroyed or inactive in the hierarchy.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		int id = nextId++;
		string objName = "";
		internal bool destroyed;
		internal bool dontDestroy;

		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID () { return id; }

		internal Object Copy ()
		{
			Object o = (Object)MemberwiseClone ();
			o.id = nextId++;
			return o;
		}

		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		// Takes effect at the end of the frame, as in Unity
		public static void Destroy (Object obj)
		{
			if (!IsNull (obj))
				Engine.toDestroy.Add (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
				go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object Instantiate (Object original)
		{
			return Engine.Clone (original, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone (original, new Pose { p = position, r = rotation });
		}

		internal struct Pose { public Vector3 p; public Quaternion r; }

		// Active objects only, in creation order
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.objects.ToArray ())
				if (!go.destroyed && go.activeInHierarchy) {
					if (type.IsInstanceOfType (go))
						found.Add (go);
					foreach (Component c in go.components)
						if (type.IsInstanceOfType (c))
							found.Add (c);
				}
			return found.ToArray ();
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Array.ConvertAll (FindObjectsOfType (typeof (T)), o => (T)o);
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType (typeof (T));
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		Transform t;

		/// <summary>
		/// Any string can be assigned here, whereas Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add (this);
			t = new Transform ();
			t.go = this;
			this.components.Add (t);
			foreach (Type c in components)
				AddComponent (c);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (t.parent == null || t.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged (this, !was);
		}

		public bool CompareTag (string tag) { return this.tag == tag; }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent (r) == null)
						AddComponent (r);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }

		public Component GetComponent (string type)
		{
			foreach (Component c in components)
				if (c.GetType ().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T> () where T : Component
		{
			List<T> l = new List<T> ();
			foreach (Component c in components)
				if (c is T)
					l.Add ((T)c);
			return l.ToArray ();
		}

		// Itself and its descendants, active ones only unless includeInactive
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component
		{
			List<T> l = new List<T> ();
			Collect (this, l, includeInactive);
			return l.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> l, bool inactive) where T : Component
		{
			if (!inactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (c is T)
					l.Add ((T)c);
			foreach (Transform child in go.t.children)
				Collect (child.gameObject, l, inactive);
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all[0] : null;
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public void SendMessage (string methodName) { Engine.Send (this, methodName, null, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage (string methodName, object value) { Engine.Send (this, methodName, value, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage (string methodName, SendMessageOptions options) { Engine.Send (this, methodName, null, options, 0); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { Engine.Send (this, methodName, value, options, 0); }
		public void BroadcastMessage (string methodName) { Engine.Send (this, methodName, null, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage (string methodName, object parameter) { Engine.Send (this, methodName, parameter, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { Engine.Send (this, methodName, null, options, 1); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options) { Engine.Send (this, methodName, parameter, options, 1); }
		public void SendMessageUpwards (string methodName) { Engine.Send (this, methodName, null, SendMessageOptions.RequireReceiver, -1); }
		public void SendMessageUpwards (string methodName, object value) { Engine.Send (this, methodName, value, SendMessageOptions.RequireReceiver, -1); }
		public void SendMessageUpwards (string methodName, SendMessageOptions options) { Engine.Send (this, methodName, null, options, -1); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { Engine.Send (this, methodName, value, options, -1); }

		// By name, or by path "a/b" ("/a/b": a is a root); active objects only
		public static GameObject Find (string name)
		{
			bool rooted = name.StartsWith ("/");
			string[] parts = name.Trim ('/').Split ('/');
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy && Matches (go.t, parts, parts.Length - 1, rooted))
					return go;
			return null;
		}

		static bool Matches (Transform tr, string[] parts, int i, bool rooted)
		{
			if (tr == null || tr.gameObject.name != parts[i])
				return false;
			if (i == 0)
				return !rooted || tr.parent == null;
			return Matches (tr.parent, parts, i - 1, rooted);
		}

		public static GameObject FindWithTag (string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.FindAll (go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}
}
