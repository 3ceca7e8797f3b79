// Stand-in for the Unity engine (no renderer): 2D colliders (box, circle) in world space from their transforms, Rigidbody2D (no
// simulation: bodies move only when scripts move them), Physics2D queries, trigger messages each fixed step and OnMouse* messages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	// As in Unity, a pair of colliders triggers only when one of them has a Rigidbody2D on its object or a parent.
	public class Rigidbody2D : Component { }

	public abstract class Collider2D : Behaviour
	{
		protected Collider2D() { Physics2D.EnsureHooks(); }
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 Center { get { var c = transform.TransformPoint(offset); return new Vector2(c.x, c.y); } }
		public Bounds bounds { get { var h = HalfSize; var c = transform.TransformPoint(offset); return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(h.x * 2, h.y * 2, 0)); } }
		internal abstract Vector2 HalfSize { get; }
		internal bool Live { get { return !_destroyed && enabled && gameObject.activeInHierarchy && !gameObject._isAsset; } }
		public bool OverlapPoint(Vector2 point) { var d = point - Center; var h = HalfSize; return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y && Inside(d); }
		internal virtual bool Inside(Vector2 d) { return true; }
		// Distance along the ray (direction normalized) where it first meets this collider, 0 when it starts inside; -1 when it misses.
		internal virtual float Cast(Vector2 o, Vector2 dir)
		{
			var lo = Center - HalfSize; var hi = Center + HalfSize;
			float t0 = 0, t1 = float.PositiveInfinity;
			for (int a = 0; a < 2; a++)
			{
				if (Mathf.Abs(dir[a]) < 1e-9f) { if (o[a] < lo[a] || o[a] > hi[a]) return -1; continue; }
				float ta = (lo[a] - o[a]) / dir[a], tb = (hi[a] - o[a]) / dir[a];
				t0 = Mathf.Max(t0, Mathf.Min(ta, tb)); t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
			}
			return t0 <= t1 ? t0 : -1;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		// Box rotation is ignored: the box is axis aligned, scaled by the transform.
		internal override Vector2 HalfSize { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override Vector2 HalfSize { get { return new Vector2(WorldRadius, WorldRadius); } }
		internal override bool Inside(Vector2 d) { return d.sqrMagnitude <= WorldRadius * WorldRadius; }
		internal override float Cast(Vector2 o, Vector2 dir)
		{
			var m = o - Center; float r = WorldRadius, b = Vector2.Dot(m, dir), c = m.sqrMagnitude - r * r;
			if (c <= 0) return 0;
			float disc = b * b - c;
			return b > 0 || disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
		static GameObject _mouseDown;

		internal static IEnumerable<Collider2D> Colliders()
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<Collider2D>()).Where(c => c.Live);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var dir = direction.normalized;
			var best = new RaycastHit2D();
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = dir == Vector2.zero ? (c.OverlapPoint(origin) ? 0 : -1) : c.Cast(origin, dir);
				if (t < 0 || t > distance || best.collider != null && t >= best.distance) continue;
				best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
			}
			return best;
		}

		// Colliders under a world point, nearest the camera first (then the later made on top), as a ray from the camera meets them.
		internal static List<Collider2D> AtPoint(Camera cam, Vector3 world)
		{
			return Colliders().Where(c => (cam.cullingMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.layer != 2 && c.OverlapPoint(world))
				.OrderBy(c => Vector3.Dot(c.transform.position - cam.transform.position, cam.transform.forward)).ThenByDescending(c => c.GetInstanceID()).ToList();
		}

		internal static void EnsureHooks()
		{
			if (Engine.FixedStepHooks.Contains(StepTriggers)) return;
			_contacts.Clear(); _mouseDown = null;
			Engine.FixedStepHooks.Add(StepTriggers);
			Engine.InputHooks.Add(MouseEvents);
		}

		static bool Touching(Collider2D a, Collider2D b)
		{
			if (!a.isTrigger && !b.isTrigger) return false;
			var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
			if (ra == null && rb == null || ra == rb) return false;
			var d = b.Center - a.Center; var ha = a.HalfSize; var hb = b.HalfSize;
			if (Mathf.Abs(d.x) > ha.x + hb.x || Mathf.Abs(d.y) > ha.y + hb.y) return false;
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) return d.magnitude <= ca.WorldRadius + cb.WorldRadius;
			if (a is CircleCollider2D c1) return CircleBox(c1, b);
			if (b is CircleCollider2D c2) return CircleBox(c2, a);
			return true;
		}
		static bool CircleBox(CircleCollider2D c, Collider2D box)
		{
			var lo = box.Center - box.HalfSize; var hi = box.Center + box.HalfSize; var p = c.Center;
			var q = new Vector2(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y));
			return (p - q).sqrMagnitude <= c.WorldRadius * c.WorldRadius;
		}

		// Enter for pairs that began to overlap, Stay for those still overlapping, Exit for those apart, disabled or deactivated.
		static void StepTriggers()
		{
			var all = Colliders().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (Touching(all[i], all[j])) now.Add((all[i], all[j]));
			foreach (var p in _contacts.Where(p => !now.Contains(p)).ToArray()) { _contacts.Remove(p); Send(p, "OnTriggerExit2D"); }
			foreach (var p in now) Send(p, _contacts.Add(p) ? "OnTriggerEnter2D" : "OnTriggerStay2D");
		}
		// Not sent when either object is already destroyed.
		static void Send((Collider2D a, Collider2D b) p, string message)
		{
			if (!p.a._destroyed && !p.b._destroyed) p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
			if (!p.a._destroyed && !p.b._destroyed) p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
		}

		// OnMouseDown to the topmost collider under the pointer, OnMouseDrag while held, OnMouseUp (and OnMouseUpAsButton when still over it) on release.
		static void MouseEvents()
		{
			if (!Input.pointerDown && _mouseDown == null) return;
			var cam = Camera.main;
			var hit = cam == null ? null : AtPoint(cam, cam.ScreenToWorldPoint(Input.mousePosition)).Select(c => c.gameObject).FirstOrDefault();
			if (Input.pointerDown) { _mouseDown = hit; hit?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); return; }
			var down = _mouseDown;
			if (down == null) { _mouseDown = null; return; }
			if (Input.pointerHeld) { down.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver); return; }
			_mouseDown = null;
			down.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			if (hit == down) down.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		}
	}
}
