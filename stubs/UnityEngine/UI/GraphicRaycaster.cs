// Stand-in for the Unity engine (no renderer): GraphicRaycaster, the event system's raycaster over one canvas's graphics.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		Canvas canvas { get { return GetComponent<Canvas>(); } }
		public override Camera eventCamera { get { return canvas != null ? canvas.EventCamera : null; } }
		public override int sortOrderPriority { get { return canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : int.MinValue; } }

		// Graphics of this canvas (not of a nested one) under the point; later in the hierarchy is drawn on top (higher depth).
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var c = canvas;
			if (c == null) return;
			var cam = eventCamera;
			var graphics = c.GetComponentsInChildren<Graphic>().Where(g => g.GetComponentInParent<Canvas>() == c).ToList();
			var hits = new List<RaycastResult>();
			for (int depth = 0; depth < graphics.Count; depth++)
			{
				var g = graphics[depth];
				if (!g.Hit(eventData.position, cam)) continue;
				float distance = 0;
				var world = new Vector3(eventData.position.x, eventData.position.y, g.transform.position.z);
				if (cam != null)
				{
					var ray = cam.ScreenPointToRay(eventData.position);
					distance = Vector3.Dot(cam.transform.forward, g.transform.position - ray.origin);
					if (distance < 0) continue;
					world = ray.GetPoint(distance);
				}
				hits.Add(new RaycastResult { gameObject = g.gameObject, module = this, distance = distance, depth = depth, sortingOrder = c.sortingOrder, worldPosition = world, screenPosition = eventData.position });
			}
			int i = resultAppendList.Count;
			foreach (var h in hits.OrderByDescending(h => h.depth)) { var r = h; r.index = i++; resultAppendList.Add(r); }
		}
	}
}
