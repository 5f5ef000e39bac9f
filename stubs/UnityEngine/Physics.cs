// Stand-in for the Unity engine: box colliders, trigger events and raycasts against bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Contains(Vector3 p) =>
			p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		public override string ToString() => "Center: " + center + ", Extents: " + extents;
	}

	public class Collider : Component
	{
		static long lastId;
		internal readonly long id = ++lastId;

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// World bounds from the position and lossyScale (rotation is not applied).
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(size, s);
				return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<(long, long)> touching = new HashSet<(long, long)>();

		static List<(Collider c, Bounds b)> ActiveColliders()
		{
			var list = new List<(Collider, Bounds)>();
			foreach (GameObject go in Engine.gameObjects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed) list.Add((col, col.bounds));
			return list;
		}

		// Nearest collider along the ray, skipping any collider that holds the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (var (c, b) in ActiveColliders())
			{
				if (b.Contains(origin)) continue;
				float near = 0, far = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = origin[axis], dir = d[axis], lo = b.min[axis], hi = b.max[axis];
					if (Math.Abs(dir) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (!miss && near <= maxDistance && near < best)
				{
					best = near;
					hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near };
				}
			}
			return hitInfo.collider != null;
		}

		// After Update: OnTriggerEnter for each pair of colliders that began to overlap, one a trigger.
		// Sweep along z over the bounds sorted by their near edge.
		internal static void CheckTriggers()
		{
			var list = ActiveColliders();
			int n = list.Count;
			var cols = new Collider[n];
			var lo = new Vector3[n];
			var hi = new Vector3[n];
			var keys = new float[n];
			for (int i = 0; i < n; i++)
			{
				Bounds b = list[i].b;
				cols[i] = list[i].c;
				lo[i] = b.min;
				hi[i] = b.max;
				keys[i] = lo[i].z;
			}
			var order = new int[n];
			for (int i = 0; i < n; i++) order[i] = i;
			Array.Sort(keys, order);
			var now = new HashSet<(long, long)>();
			var entered = new List<(Collider, Collider)>();
			for (int oi = 0; oi < n; oi++)
			{
				int i = order[oi];
				for (int oj = oi + 1; oj < n; oj++)
				{
					int j = order[oj];
					if (lo[j].z > hi[i].z) break;
					Collider a = cols[i], b = cols[j];
					// Only the trigger flag is checked here; Unity sends trigger messages only
					// when one of the two colliders also has a Rigidbody.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (lo[i].x > hi[j].x || hi[i].x < lo[j].x || lo[i].y > hi[j].y || hi[i].y < lo[j].y) continue;
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			touching = now;
			// Only OnTriggerEnter is sent. Pairs that stay overlapping or separate get no
			// OnTriggerStay or OnTriggerExit here, as they would in Unity.
			foreach (var (a, b) in entered)
			{
				Send(a, b);
				Send(b, a);
			}
		}

		static void Send(Collider to, Collider other)
		{
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Engine.Message(mb, "OnTriggerEnter", other);
		}

		internal static void Reset() => touching.Clear();
	}
}
