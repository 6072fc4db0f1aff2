// Stands in for Unity's Component, Transform, Behaviour, MonoBehaviour, coroutines and script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum Space { World = 0, Self = 1 }

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// An undefined tag just gives false in this stub, where Unity reports the undefined tag as
		/// an error.
		/// </summary>
		public bool CompareTag (string tag) { return go.tag == tag; }

		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public T[] GetComponents<T> () where T : Component { return go.GetComponents<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T> (includeInactive); }

		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }

		public void SendMessage (string methodName) { go.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage (methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName) { go.BroadcastMessage (methodName); }
		public void BroadcastMessage (string methodName, object parameter) { go.BroadcastMessage (methodName, parameter); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { go.BroadcastMessage (methodName, options); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage (methodName, parameter, options); }
		public void SendMessageUpwards (string methodName) { go.SendMessageUpwards (methodName); }
		public void SendMessageUpwards (string methodName, object value) { go.SendMessageUpwards (methodName, value); }
		public void SendMessageUpwards (string methodName, SendMessageOptions options) { go.SendMessageUpwards (methodName, options); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards (methodName, value, options); }

		// Hooks for the engine's own components (AudioSource plays on awake, Animation plays automatically)
		internal virtual void EngineEnable () { }
		internal virtual void EngineDisable () { }
		// After Instantiate copied the fields
		internal virtual void Cloned () { }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal List<Transform> children = new List<Transform> ();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler (value); } }

		public Vector3 position
		{
			get { return p == null ? lp : p.TransformPoint (lp); }
			set { lp = p == null ? value : p.InverseTransformPoint (value); }
		}

		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse (p.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale (p.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// This is built only from world position, rotation and lossy scale. Under a rotated parent
		/// with non-uniform scale it therefore lacks the skew that Unity's matrix keeps, since
		/// Unity multiplies through each parent's full matrix.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS (position, rotation, lossyScale); } }

		// Setting the parent keeps the world pose
		public Transform parent
		{
			get { return p; }
			set
			{
				if (ReferenceEquals (value, p))
					return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				bool was = go.activeInHierarchy;
				if (p != null)
					p.children.Remove (this);
				p = value;
				if (p != null)
					p.children.Add (this);
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3 (ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
				if (was != go.activeInHierarchy)
					Engine.ActiveChanged (go, !was);
			}
		}

		public Transform root { get { return p == null ? this : p.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		// Direct children by name, or a path "a/b" below this one; inactive ones too
		public Transform Find (string name)
		{
			Transform cur = this;
			foreach (string part in name.Split ('/')) {
				Transform next = null;
				foreach (Transform c in cur.children)
					if (c.go.name == part) {
						next = c;
						break;
					}
				if (next == null)
					return null;
				cur = next;
			}
			return cur;
		}

		public bool IsChildOf (Transform parent)
		{
			for (Transform t = this; t != null; t = t.p)
				if (ReferenceEquals (t, parent))
					return true;
			return false;
		}

		public Vector3 TransformPoint (Vector3 v)
		{
			Vector3 l = lp + lr * Vector3.Scale (ls, v);
			return p == null ? l : p.TransformPoint (l);
		}

		public Vector3 InverseTransformPoint (Vector3 v)
		{
			Vector3 l = Quaternion.Inverse (lr) * ((p == null ? v : p.InverseTransformPoint (v)) - lp);
			return new Vector3 (ls.x != 0 ? l.x / ls.x : 0, ls.y != 0 ? l.y / ls.y : 0, ls.z != 0 ? l.z / ls.z : 0);
		}

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }

		public void Translate (Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection (translation) : translation;
		}
		public void Translate (float x, float y, float z, Space relativeTo = Space.Self) { Translate (new Vector3 (x, y, z), relativeTo); }

		public void Rotate (Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler (eulerAngles);
			if (relativeTo == Space.Self)
				lr = lr * q;
			else
				rotation = q * rotation;
		}
		public void Rotate (float x, float y, float z, Space relativeTo = Space.Self) { Rotate (new Vector3 (x, y, z), relativeTo); }

		// Live over the children, as Unity's enumerator
		public IEnumerator GetEnumerator ()
		{
			for (int i = 0; i < children.Count; i++)
				yield return children[i];
		}
	}

	public class Behaviour : Component
	{
		internal bool en = true, awoken, onEnabled;

		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value)
					return;
				en = value;
				Engine.EnabledChanged (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal Action[] ticks;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value) { return Engine.StartCoroutine (this, methodName, value); }

		// Stops the coroutines started with this method name
		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && c.name == methodName)
					c.done = true;
		}

		public void StopAllCoroutines () { Engine.StopCoroutines (this); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name, method;
		internal object wait;
		internal double resumeAt;
		internal int lastFrame = -1;
		internal bool done;
		internal List<Coroutine> waiters = new List<Coroutine> ();
	}

	// Counts scaled game time
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
