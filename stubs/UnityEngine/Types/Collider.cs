// Stand-in for the Unity engine (headless): Collider and BoxCollider (world bounds from the transform, ray tests against them; rotation ignored).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>World-space box; a plain Collider is a point at its transform.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>Ray against this collider's bounds (slab test); the hit is the entry point within maxDistance.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled)
				return false;
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
			float tMin = 0f, tMax = maxDistance;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref tMin, ref tMax) || !Slab(o.y, d.y, lo.y, hi.y, ref tMin, ref tMax) || !Slab(o.z, d.z, lo.z, hi.z, ref tMin, ref tMax))
				return false;
			hitInfo.distance = tMin;
			return true;
		}

		private static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-8f)
				return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2)
			{
				float t = t1;
				t1 = t2;
				t2 = t;
			}
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 worldSize = Vector3.Scale(size, s);
				worldSize = new Vector3(Math.Abs(worldSize.x), Math.Abs(worldSize.y), Math.Abs(worldSize.z));
				return new Bounds(transform.position + Vector3.Scale(center, s), worldSize);
			}
		}
	}
}
