// Stands in for the Unity engine's physics queries: rays cast against the enabled box colliders of
// the active scene objects (boxes turned and scaled with their objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The distance along the ray to where it enters the collider, or null.
		internal abstract float? Hit(Ray ray);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Slab test in the box's local space; the ray's parameter is the same there as in the world.
		internal override float? Hit(Ray ray)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float half = Math.Abs(size[i]) / 2;
				if (Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < -half || o[i] > half)
						return null;
					continue;
				}
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0)
				return null;
			// A ray starting inside the box hits it where it starts.
			return Math.Max(near, 0);
		}
	}

	public static class Physics
	{
		// Every layer but "Ignore Raycast".
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }

		// Nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in EngineHost.msObjects.ToArray())
				if (!go.mAsset && go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (Collider c in go.GetComponents<Collider>()) {
						float? t = c.enabled ? c.Hit(ray) : null;
						if (t != null && t.Value <= distance)
							hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t.Value), distance = t.Value });
					}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
