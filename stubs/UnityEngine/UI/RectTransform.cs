// Stand-in for the Unity engine (no renderer): RectTransform (anchors, pivot, size; the rect follows the parent's rect) and Canvas
// (a root screen-space canvas is fitted each frame to the screen: overlay in pixels, camera mode on the camera's plane).
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f), _pivot = new Vector2(0.5f, 0.5f), _sizeDelta = new Vector2(100, 100);

		Rect ParentRect { get { return parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }
		// Where anchoredPosition (0,0) lies in the parent's local space: the anchors' point, split between them by the pivot.
		Vector2 AnchorReference
		{
			get { var r = ParentRect; return new Vector2(r.x + r.width * Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x), r.y + r.height * Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y)); }
		}
		public Vector2 anchoredPosition
		{
			get { var l = localPosition; return new Vector2(l.x, l.y) - AnchorReference; }
			set { var p = AnchorReference + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
		}
		public Vector2 anchorMin { get { return _anchorMin; } set { var a = anchoredPosition; _anchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return _anchorMax; } set { var a = anchoredPosition; _anchorMax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return _pivot; } set { var a = anchoredPosition; _pivot = value; anchoredPosition = a; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
		public Rect rect
		{
			get
			{
				var pr = ParentRect;
				var size = new Vector2(pr.width * (_anchorMax.x - _anchorMin.x), pr.height * (_anchorMax.y - _anchorMin.y)) + _sizeDelta;
				return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
			}
		}

		// Bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] corners)
		{
			// A null array or one shorter than four throws here, unlike Unity, which logs an error
			// and returns.
			var r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
			corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
			corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			var a = anchoredPosition;
			Vector2 min = _anchorMin, max = _anchorMax, sd = _sizeDelta;
			min[axis] = max[axis] = end ? 1 : 0;
			sd[axis] = size;
			a[axis] = end ? -inset - size * (1 - _pivot[axis]) : inset + size * _pivot[axis];
			_anchorMin = min; _anchorMax = max; _sizeDelta = sd;
			anchoredPosition = a;
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		RenderMode _renderMode;
		Camera _worldCamera;
		float _planeDistance = 100f;
		Canvas() { if (!Engine.InputHooks.Contains(FitAll)) Engine.InputHooks.Add(FitAll); }

		public RenderMode renderMode { get { return _renderMode; } set { _renderMode = value; Fit(); } }
		public Camera worldCamera { get { return _worldCamera; } set { _worldCamera = value; Fit(); } }
		public float planeDistance { get { return _planeDistance; } set { _planeDistance = value; Fit(); } }
		public int sortingOrder { get; set; }
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas { get { return transform.GetComponentsInParent<Canvas>(true).LastOrDefault() ?? this; } }
		// The camera that sees this canvas for screen conversions; null in overlay mode (screen pixels are its units).
		internal Camera EventCamera { get { var root = rootCanvas; return root._renderMode == RenderMode.ScreenSpaceOverlay ? null : root._worldCamera != null ? root._worldCamera : root._renderMode == RenderMode.WorldSpace ? Camera.main : null; } }

		static void FitAll() { foreach (var c in Object.FindObjectsOfType<Canvas>()) c.Fit(); }
		void Fit()
		{
			var rt = transform as RectTransform;
			if (rt == null || gameObject._isAsset || _renderMode == RenderMode.WorldSpace || !isRootCanvas) return;
			rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
			rt.sizeDelta = new Vector2(Screen.width, Screen.height);
			var cam = _worldCamera;
			if (_renderMode == RenderMode.ScreenSpaceOverlay || cam == null)
			{
				rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0); rt.rotation = Quaternion.identity; rt.localScale = Vector3.one;
				return;
			}
			float worldHeight = cam.orthographic ? 2 * cam.orthographicSize : 2 * _planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
			rt.position = cam.transform.position + cam.transform.forward * _planeDistance;
			rt.rotation = cam.transform.rotation;
			rt.localScale = Vector3.one * (worldHeight / Screen.height);
		}
	}

	// Screen point to a RectTransform's plane through the canvas camera (none: screen pixels are world units).
	internal static class RectTransformUtility
	{
		internal static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			// With no camera the point simply takes the rect's z, so a rotated rect is not hit
			// where Unity hits it. Unity casts a ray forward from the screen point onto the rect's
			// plane in that case too.
			if (cam == null) world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			else
			{
				var ray = cam.ScreenPointToRay(screenPoint);
				if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out float d)) return false;
				world = ray.GetPoint(d);
			}
			var l = rect.InverseTransformPoint(world);
			localPoint = new Vector2(l.x, l.y);
			return true;
		}
		internal static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
		}
	}
}
