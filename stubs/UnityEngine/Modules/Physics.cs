// Stand-in for UnityEngine's Collider, BoxCollider, Physics.Raycast, Ray and RaycastHit (the Unity engine is not
// available here): a ray is tested against the box of each enabled collider on an active object, in the box's
// local space (so its transform's position, rotation and scale apply).
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;

		// Distance along the ray to where it enters the collider; rays that start inside don't hit, as in Unity.
		internal abstract bool Intersect(Ray ray, out float distance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance)
		{
			// The map to local space is affine, so a distance along the local ray is the same along the world ray.
			Vector3 lo3 = transform.InverseTransformPoint(ray.origin), ld3 = transform.InverseTransformPoint(ray.origin + ray.direction) - lo3;
			float[] mid = { center.x, center.y, center.z }, half = { Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, Mathf.Abs(size.z) / 2f };
			float[] o = { lo3.x, lo3.y, lo3.z }, d = { ld3.x, ld3.y, ld3.z };
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				float lo = mid[i] - half[i], hi = mid[i] + half[i];
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			if (tMin > tMax || tMin < 0f) return false;
			distance = tMin;
			return true;
		}
	}

	public static class Physics
	{
		// The nearest collider the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				float d;
				if (c.enabled && c.Intersect(ray, out d) && d <= best) {
					best = d;
					hitInfo = new RaycastHit { collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
