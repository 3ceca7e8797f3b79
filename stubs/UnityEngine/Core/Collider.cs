// Stand-in for the Unity engine (no renderer): the 3D box collider, an axis-aligned box (centre and size scaled by the transform, rotation
// ignored) that a PhysicsRaycaster's ray meets; the stand-in runs no 3D physics, so it takes no part in triggers.
namespace UnityEngine
{
	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// Distance along the ray where it first meets the box, 0 when it starts inside; -1 when it misses.
		internal float Cast(Ray ray)
		{
			var c = transform.TransformPoint(center); var s = transform.lossyScale;
			float[] h = { Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2, Mathf.Abs(size.z * s.z) / 2 }, m = { c.x, c.y, c.z };
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float t0 = 0, t1 = float.PositiveInfinity;
			for (int a = 0; a < 3; a++)
			{
				float o = origin[a], d = dir[a], lo = m[a] - h[a], hi = m[a] + h[a];
				if (Mathf.Abs(d) < 1e-9f) { if (o < lo || o > hi) return -1; continue; }
				float ta = (lo - o) / d, tb = (hi - o) / d;
				t0 = Mathf.Max(t0, Mathf.Min(ta, tb)); t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
			}
			return t0 <= t1 ? t0 : -1;
		}
	}
}
