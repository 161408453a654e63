// Stands in for the Unity engine: colliders as axis-aligned boxes, raycasts and trigger entry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Colliders are world-space boxes, gathered afresh from the host's live objects on every
	/// raycast or trigger check.
	/// </summary>
	public class Collider : Component
	{
		internal bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	// Bounds: centre at the transform's world point of center, size scaled by lossyScale (rotation ignored).
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		static IEnumerable<Collider> LiveColliders()
		{
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col._enabled && !col.destroyed) yield return col;
			}
		}

		// Nearest enabled collider that the ray enters within maxDistance (one it starts inside is not hit).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = default(RaycastHit);
			bool any = false;
			foreach (Collider c in LiveColliders())
			{
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				if (!b.IntersectRay(ray, out float d) || d > maxDistance) continue;
				if (!any || d < hitInfo.distance)
				{
					hitInfo = new RaycastHit { collider = c, distance = d };
					any = true;
				}
			}
			return any;
		}

		static readonly Dictionary<Type, bool> receives = new Dictionary<Type, bool>();
		static bool Receives(GameObject go)
		{
			foreach (Component c in go.components)
			{
				if (!(c is MonoBehaviour)) continue;
				Type t = c.GetType();
				if (!receives.TryGetValue(t, out bool r)) receives[t] = r = EngineHost.HasMethod(t, "OnTriggerEnter", 1);
				if (r) return true;
			}
			return false;
		}

		// OnTriggerEnter(other) to both objects when two enabled colliders on distinct active objects
		// start to overlap; a pair gets one enter until it stops overlapping.
		internal static void CheckTriggers(HashSet<(int, int)> touching)
		{
			List<Collider> all = new List<Collider>(LiveColliders());
			Bounds[] bounds = all.ConvertAll(c => c.bounds).ToArray();
			var now = new HashSet<(int, int)>();
			var enters = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider r = all[i];
				if (!Receives(r.gameObject)) continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider c = all[j];
					// Unity sends trigger messages only when one collider is marked as a trigger
					// and a Rigidbody takes part. This stub has neither, so it sends
					// OnTriggerEnter for any overlap of plain colliders.
					if (c.gameObject == r.gameObject || !bounds[i].Intersects(bounds[j])) continue;
					var key = r.id < c.id ? (r.id, c.id) : (c.id, r.id);
					if (!now.Add(key)) continue;
					if (!touching.Contains(key)) enters.Add((r, c));
				}
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in enters)
			{
				SendEnter(a, b);
				SendEnter(b, a);
			}
		}

		static void SendEnter(Collider to, Collider other)
		{
			if (to.destroyed || other.destroyed || !to.gameObject.activeInHierarchy) return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					EngineHost.CallWith(b, "OnTriggerEnter", other, true);
		}
	}
}
