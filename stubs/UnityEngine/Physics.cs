// Stands in for Unity's physics: colliders, Rigidbody, trigger messages, OverlapSphere and Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's colliders and physics queries without any simulation. Spheres are tested
	/// exactly, and boxes only through their world axis-aligned bounds. Step sorts the live
	/// colliders by bounds.min.x to find touching trigger pairs, then sends enter and exit messages
	/// in a fixed order.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Axis-aligned, in world space
		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody> ();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		// A sphere's world center and radius (false for a box)
		internal virtual bool Sphere (out Vector3 center, out float radius)
		{
			center = Vector3.zero;
			radius = 0;
			return false;
		}

		internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 c;
				float r;
				Sphere (out c, out r);
				return new Bounds (c, Vector3.one * (2 * r));
			}
		}

		internal override bool Sphere (out Vector3 c, out float r)
		{
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint (center);
			r = radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Max (Mathf.Abs (s.y), Mathf.Abs (s.z)));
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Quaternion q = transform.rotation;
				Vector3 ax = q * new Vector3 (size.x * Mathf.Abs (s.x) / 2, 0, 0);
				Vector3 ay = q * new Vector3 (0, size.y * Mathf.Abs (s.y) / 2, 0);
				Vector3 az = q * new Vector3 (0, 0, size.z * Mathf.Abs (s.z) / 2);
				Bounds b = new Bounds (transform.TransformPoint (center), Vector3.zero);
				b.extents = new Vector3 (Mathf.Abs (ax.x) + Mathf.Abs (ay.x) + Mathf.Abs (az.x),
					Mathf.Abs (ax.y) + Mathf.Abs (ay.y) + Mathf.Abs (az.y), Mathf.Abs (ax.z) + Mathf.Abs (ay.z) + Mathf.Abs (az.z));
				return b;
			}
		}
	}

	// No simulation: the scripts move their bodies themselves
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		static bool[,] ignored = new bool[32, 32];
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]> ();
		static List<long> order = new List<long> ();

		internal static void Reset ()
		{
			ignored = new bool[32, 32];
			touching.Clear ();
			order.Clear ();
		}

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision (int layer1, int layer2) { return ignored[layer1, layer2]; }

		// Enabled colliders of active objects, in creation order
		static List<Collider> Live ()
		{
			List<Collider> l = new List<Collider> ();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled)
							l.Add ((Collider)c);
			return l;
		}

		static bool Overlap (Collider a, Bounds ba, Collider b, Bounds bb)
		{
			if (!ba.Intersects (bb))
				return false;
			Vector3 ca, cb;
			float ra, rb;
			bool sa = a.Sphere (out ca, out ra), sb = b.Sphere (out cb, out rb);
			if (sa && sb)
				return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (sa)
				return (bb.ClosestPoint (ca) - ca).sqrMagnitude <= ra * ra;
			if (sb)
				return (ba.ClosestPoint (cb) - cb).sqrMagnitude <= rb * rb;
			return true;
		}

		// After FixedUpdate: OnTriggerEnter once for pairs that start to overlap, OnTriggerExit when they part
		internal static void Step ()
		{
			List<Collider> cols = Live ();
			int n = cols.Count;
			Bounds[] b = new Bounds[n];
			Rigidbody[] body = new Rigidbody[n];
			int[] idx = new int[n];
			for (int i = 0; i < n; i++) {
				b[i] = cols[i].bounds;
				body[i] = cols[i].attachedRigidbody;
				idx[i] = i;
			}
			Array.Sort (idx, (i, j) => b[i].min.x != b[j].min.x ? b[i].min.x.CompareTo (b[j].min.x) : i.CompareTo (j));
			HashSet<long> now = new HashSet<long> ();
			List<int[]> entered = new List<int[]> ();
			for (int s = 0; s < n; s++) {
				int i = idx[s];
				for (int t = s + 1; t < n && b[idx[t]].min.x <= b[i].max.x; t++) {
					int j = idx[t];
					Collider ci = cols[i], cj = cols[j];
					// Pairs where neither collider is a trigger are skipped, so no collision
					// message such as OnCollisionEnter is ever sent, unlike in Unity.
					// OnTriggerStay is not sent either.
					if (!ci.isTrigger && !cj.isTrigger || body[i] == null && body[j] == null)
						continue;
					if (ci.go == cj.go || body[i] != null && ReferenceEquals (body[i], body[j]) || ignored[ci.go.layer, cj.go.layer])
						continue;
					if (!Overlap (ci, b[i], cj, b[j]))
						continue;
					Collider x = i < j ? ci : cj, y = i < j ? cj : ci;
					long key = ((long)x.GetInstanceID () << 32) | (uint)y.GetInstanceID ();
					now.Add (key);
					if (!touching.ContainsKey (key)) {
						touching[key] = new Collider[] { x, y };
						order.Add (key);
						entered.Add (new int[] { Math.Min (i, j), Math.Max (i, j) });
					}
				}
			}
			entered.Sort ((p, q) => p[0] != q[0] ? p[0].CompareTo (q[0]) : p[1].CompareTo (q[1]));
			foreach (long key in order.ToArray ())
				if (!now.Contains (key)) {
					Collider[] pair = touching[key];
					touching.Remove (key);
					order.Remove (key);
					Tell (pair[0], pair[1], "OnTriggerExit");
					Tell (pair[1], pair[0], "OnTriggerExit");
				}
			foreach (int[] pair in entered) {
				Tell (cols[pair[0]], cols[pair[1]], "OnTriggerEnter");
				Tell (cols[pair[1]], cols[pair[0]], "OnTriggerEnter");
			}
		}

		// To the collider's object, and to its rigidbody's object if that is another one
		static void Tell (Collider c, Collider other, string message)
		{
			if (c.destroyed)
				return;
			Engine.Send (c.go, message, other, SendMessageOptions.DontRequireReceiver, 0);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.go != c.go)
				Engine.Send (r.go, message, other, SendMessageOptions.DontRequireReceiver, 0);
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> hits = new List<Collider> ();
			Bounds pb = new Bounds (position, Vector3.one * (2 * radius));
			foreach (Collider c in Live ())
				if (((1 << c.go.layer) & layerMask) != 0) {
					Bounds cb = c.bounds;
					Vector3 cc;
					float cr;
					if (!pb.Intersects (cb))
						continue;
					// A box is tested through its axis-aligned bounds, so for a rotated box the
					// test follows its bounding box rather than its real shape as Unity would.
					if (c.Sphere (out cc, out cr) ? (cc - position).sqrMagnitude <= (cr + radius) * (cr + radius) : (cb.ClosestPoint (position) - position).sqrMagnitude <= radius * radius)
						hits.Add (c);
				}
			return hits.ToArray ();
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			bool any = false;
			foreach (Collider c in Live ()) {
				if (((1 << c.go.layer) & layerMask) == 0)
					continue;
				float t;
				Vector3 normal;
				if (Hit (c, origin, d, out t, out normal) && t <= distance && (!any || t < hitInfo.distance)) {
					any = true;
					hitInfo = new RaycastHit { point = origin + d * t, normal = normal, distance = t, collider = c };
				}
			}
			return any;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast (ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// Where the ray enters the collider (not when it starts inside)
		static bool Hit (Collider c, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			Vector3 center;
			float r;
			t = 0;
			normal = Vector3.zero;
			if (c.Sphere (out center, out r)) {
				Vector3 m = o - center;
				float bq = Vector3.Dot (m, d), cq = m.sqrMagnitude - r * r;
				if (cq <= 0 || bq > 0)
					return false;
				float disc = bq * bq - cq;
				if (disc < 0)
					return false;
				t = -bq - Mathf.Sqrt (disc);
				normal = (o + d * t - center).normalized;
				return true;
			}
			// Boxes are hit through their axis-aligned bounds, so a rotated box is hit where its
			// bounding box lies, not at the faces Unity would find.
			Bounds b = c.bounds;
			if (b.Contains (o))
				return false;
			float tmin = 0, tmax = float.MaxValue;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				float lo = b.min[i], hi = b.max[i];
				if (Mathf.Abs (d[i]) < 1e-8f) {
					if (o[i] < lo || o[i] > hi)
						return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) {
					float tt = t1;
					t1 = t2;
					t2 = tt;
				}
				if (t1 > tmin) {
					tmin = t1;
					axis = i;
				}
				tmax = Mathf.Min (tmax, t2);
				if (tmin > tmax)
					return false;
			}
			if (axis < 0)
				return false;
			t = tmin;
			normal[axis] = d[axis] > 0 ? -1 : 1;
			return true;
		}
	}
}
