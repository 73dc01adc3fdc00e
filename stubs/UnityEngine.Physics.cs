// Stand-in for Unity's physics queries (UnityEngine.Physics): spheres and axis-aligned boxes sized by the transform,
// OverlapSphere, RaycastAll and trigger messages; no rigid bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// Every collider that is not a BoxCollider, the capsule included, is treated as a sphere,
		/// unlike Unity's capsule shape.
		/// </summary>
		internal bool IsBox { get { return this is BoxCollider; } }
		internal float Radius { get { Vector3 s = transform.localScale; return 0.5f * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		/// <summary>
		/// Boxes ignore rotation and take only the local scale, unlike Unity, whose boxes turn with
		/// the object and use its world scale.
		/// </summary>
		internal Vector3 Half { get { Vector3 s = transform.localScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; } }

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position, h = Half;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal bool Touches(Vector3 centre, float radius)
		{
			return IsBox ? Vector3.Distance(centre, Closest(centre)) < radius : Vector3.Distance(centre, transform.position) < radius + Radius;
		}

		internal bool Touches(Collider other)
		{
			if (!IsBox) return other.Touches(transform.position, Radius);
			if (!other.IsBox) return Touches(other.transform.position, other.Radius);
			Vector3 d = transform.position - other.transform.position, h = Half + other.Half;
			return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
		}

		// distance along the ray to the surface, or -1 when missed or when the origin is inside
		internal float Hit(Vector3 o, Vector3 d)
		{
			Vector3 p = transform.position, h = Half, e = o - p;
			if (IsBox ? Math.Abs(e.x) < h.x && Math.Abs(e.y) < h.y && Math.Abs(e.z) < h.z : e.magnitude < Radius) return -1;
			if (!IsBox)
			{
				float b = Vector3.Dot(e, d), c = Vector3.Dot(e, e) - Radius * Radius, disc = b * b - c;
				if (disc < 0) return -1;
				float t = -b - (float)Math.Sqrt(disc);
				return t >= 0 ? t : -1;
			}
			float near = float.MinValue, far = float.MaxValue;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
			float[] lo = { p.x - h.x, p.y - h.y, p.z - h.z }, hi = { p.x + h.x, p.y + h.y, p.z + h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-7f) { if (oo[i] < lo[i] || oo[i] > hi[i]) return -1; continue; }
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}

	public class SphereCollider : Collider { }
	public class BoxCollider : Collider { }
	public class CapsuleCollider : Collider { }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 2, DefaultRaycastLayers = ~(1 << IgnoreRaycastLayer);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).Where(c => c.Touches(position, radius)).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float t = c.Hit(origin, d);
				if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { point = origin + d * t, distance = t, collider = c });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// recorded only: the queries above ignore it, as Unity's do
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) ignored.Add((collider1, collider2)); else ignored.Remove((collider1, collider2));
		}

		// each fixed step: OnTriggerEnter on the first step a trigger overlaps a collider, OnTriggerStay after
		internal static void Triggers()
		{
			// When only one collider is a trigger, only its object is messaged, and OnTriggerExit
			// is never sent; Unity messages both objects, sends OnTriggerExit when they part and
			// needs a Rigidbody on one of them.
			List<Collider> all = Colliders(-1);
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider o in all)
					if (o.gameObject != t.gameObject && t.Touches(o)) now.Add((t, o));
			foreach (var pair in now)
				if (pair.Item1.enabled && pair.Item1.gameObject.activeInHierarchy)
					Engine.Send(pair.Item1.gameObject, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair.Item2);
			touching = now;
		}

		internal static void Reset()
		{
			touching.Clear();
			ignored.Clear();
		}
	}
}
