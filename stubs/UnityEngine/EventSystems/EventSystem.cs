// Stand-in for the Unity engine (no renderer): the event system. Each frame it raycasts the host's pointer through every active
// raycaster (UI graphics, 2D colliders, 3D box colliders) and sends the pointer and drag interfaces as Unity's touch input module does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	/// <summary>
	/// Empty here, while Unity's interface declares OnScroll(PointerEventData); Update never sends
	/// scroll events.
	/// </summary>
	public interface IScrollHandler : IEventSystemHandler { }

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is not stored here, whereas Unity keeps it for the data's
		/// input module and selected object.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	/// <summary>
	/// Only these fields exist here; Unity's PointerEventData also carries pointerId, button,
	/// clickCount, clickTime, pointerEnter and more.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public bool dragging { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public BaseRaycaster module { get; set; }
		public float distance { get; set; }
		public float index { get; set; }
		public int depth { get; set; }
		public int sortingOrder { get; set; }
		public Vector3 worldPosition { get; set; }
		public Vector2 screenPosition { get; set; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
		public abstract Camera eventCamera { get; }
		public virtual int sortOrderPriority { get { return int.MinValue; } }
		public virtual int renderOrderPriority { get { return int.MinValue; } }
	}

	[RequireComponent(typeof(Camera))]
	public class Physics2DRaycaster : BaseRaycaster
	{
		public override Camera eventCamera { get { return GetComponent<Camera>(); } }
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var cam = eventCamera;
			if (cam == null) return;
			var world = cam.ScreenToWorldPoint(eventData.position);
			int i = 0;
			foreach (var c in Physics2D.AtPoint(cam, world))
			{
				var r = c.GetComponent<Renderer>();
				resultAppendList.Add(new RaycastResult { gameObject = c.gameObject, module = this, index = i++, worldPosition = new Vector3(world.x, world.y, c.transform.position.z),
					distance = Vector3.Dot(c.transform.position - cam.transform.position, cam.transform.forward), screenPosition = eventData.position, sortingOrder = r != null ? r.sortingOrder : 0 });
			}
		}
	}

	// Hits the 3D box colliders that the camera's ray through the pointer meets, nearest first.
	[RequireComponent(typeof(Camera))]
	public class PhysicsRaycaster : BaseRaycaster
	{
		public override Camera eventCamera { get { return GetComponent<Camera>(); } }
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var cam = eventCamera;
			if (cam == null) return;
			var ray = cam.ScreenPointToRay(eventData.position);
			// Unity's PhysicsRaycaster hits any kind of 3D collider through the physics engine;
			// this stub tests only enabled box colliders, so other collider shapes are never hit.
			var hits = Engine.LiveObjects().Where(g => g.activeInHierarchy && (cam.cullingMask & (1 << g.layer)) != 0 && g.layer != 2).SelectMany(g => g.GetComponents<BoxCollider>())
				.Where(c => c.enabled).Select(c => (c, t: c.Cast(ray))).Where(h => h.t >= 0).OrderBy(h => h.t).ToList();
			int i = resultAppendList.Count;
			foreach (var (c, t) in hits)
				resultAppendList.Add(new RaycastResult { gameObject = c.gameObject, module = this, index = i++, distance = t, worldPosition = ray.GetPoint(t), screenPosition = eventData.position });
		}
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem _current;
		public static EventSystem current { get { return _current; } }
		public int pixelDragThreshold { get; set; } = 10;
		PointerEventData _pointer;

		protected override void OnEnable() { _current = this; }
		/// <summary>
		/// Disabling the current system leaves no current one here, even while another is enabled,
		/// whereas Unity falls back to another enabled EventSystem.
		/// </summary>
		protected override void OnDisable() { if (_current == this) _current = null; }

		// Hits of every active raycaster, topmost first (camera depth, overlay canvases, sorting order, hierarchy depth, distance).
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var r in Object.FindObjectsOfType<BaseRaycaster>().Where(r => r.IsActive())) r.Raycast(eventData, raycastResults);
			raycastResults.Sort(Compare);
		}
		static int Compare(RaycastResult a, RaycastResult b)
		{
			if (a.module != b.module)
			{
				Camera ca = a.module.eventCamera, cb = b.module.eventCamera;
				if (ca != null && cb != null && ca.depth != cb.depth) return cb.depth.CompareTo(ca.depth);
				if (a.module.sortOrderPriority != b.module.sortOrderPriority) return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
				if (a.module.renderOrderPriority != b.module.renderOrderPriority) return b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
			}
			if (a.sortingOrder != b.sortingOrder) return b.sortingOrder.CompareTo(a.sortingOrder);
			if (a.depth != b.depth && a.module == b.module) return b.depth.CompareTo(a.depth);
			if (a.distance != b.distance) return a.distance.CompareTo(b.distance);
			return a.index.CompareTo(b.index);
		}

		protected virtual void Update()
		{
			// One pointer is tracked, and no enter, exit, drop or select events are sent, unlike
			// Unity's input modules, which send those as well.
			if (_current != this || !Input.pointerDown && _pointer == null) return;
			var p = _pointer ?? (_pointer = new PointerEventData(this));
			Vector2 pos = Input.mousePosition;
			p.delta = Input.pointerDown ? Vector2.zero : pos - p.position;
			p.position = pos;
			var hits = new List<RaycastResult>();
			RaycastAll(p, hits);
			p.pointerCurrentRaycast = hits.FirstOrDefault();
			var over = p.pointerCurrentRaycast.gameObject;
			if (Input.pointerDown) Press(p, over);
			if (Input.pointerUp) { Release(p, over); _pointer = null; }
			else Drag(p);
		}

		void Press(PointerEventData p, GameObject over)
		{
			p.eligibleForClick = true; p.dragging = false;
			p.pressPosition = p.position; p.pointerPressRaycast = p.pointerCurrentRaycast;
			p.pointerPress = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(p)) ?? HandlerOf<IPointerClickHandler>(over);
			p.pointerDrag = HandlerOf<IDragHandler>(over);
			Execute<IInitializePotentialDragHandler>(p.pointerDrag, h => h.OnInitializePotentialDrag(p));
		}

		void Drag(PointerEventData p)
		{
			if (p.pointerDrag == null || p.delta == Vector2.zero) return;
			if (!p.dragging && (p.position - p.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
			{
				Execute<IBeginDragHandler>(p.pointerDrag, h => h.OnBeginDrag(p));
				p.dragging = true;
			}
			if (!p.dragging) return;
			if (p.pointerPress != p.pointerDrag)
			{
				Execute<IPointerUpHandler>(p.pointerPress, h => h.OnPointerUp(p));
				p.eligibleForClick = false; p.pointerPress = null;
			}
			Execute<IDragHandler>(p.pointerDrag, h => h.OnDrag(p));
		}

		void Release(PointerEventData p, GameObject over)
		{
			Execute<IPointerUpHandler>(p.pointerPress, h => h.OnPointerUp(p));
			if (p.pointerPress != null && p.pointerPress == HandlerOf<IPointerClickHandler>(over) && p.eligibleForClick)
				Execute<IPointerClickHandler>(p.pointerPress, h => h.OnPointerClick(p));
			p.eligibleForClick = false; p.pointerPress = null;
			if (p.pointerDrag != null && p.dragging) Execute<IEndDragHandler>(p.pointerDrag, h => h.OnEndDrag(p));
			p.pointerDrag = null; p.dragging = false;
		}

		// The handlers of T on one object (active and enabled behaviours, other components always); true when there was one.
		internal static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			if (go == null) return false;
			var handlers = go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToArray();
			foreach (var h in handlers)
				try { call(h); } catch (Exception e) { Engine.Report(e); }
			return handlers.Length > 0;
		}
		// The first object from go up its parents that handles T.
		internal static GameObject HandlerOf<T>(GameObject go) where T : class, IEventSystemHandler
		{
			for (var t = go != null ? go.transform : null; t != null; t = t.parent)
				if (t.gameObject.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
			return null;
		}
		internal static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			var target = HandlerOf<T>(go);
			Execute(target, call);
			return target;
		}
	}
}
