// Stand-in for the Unity engine (no renderer): ScrollRect. A drag moves the content with the pointer inside the viewport; released,
// it keeps its velocity (inertia) and, when not Unrestricted, is held inside (Clamped) or springs back into (Elastic) the viewport.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true, vertical = true;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f;
		public bool inertia = true;
		public float decelerationRate = 0.135f;
		public Vector2 velocity;
		bool _dragging;
		Vector2 _pointerStart, _contentStart, _prevPosition;

		RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }
		bool Ready { get { return content != null && View != null && IsActive(); } }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// Any pointer button starts, moves and ends a drag in this stub, unlike Unity's
			// ScrollRect, which reacts only to the left button.
			if (!Ready || !RectTransformUtility.ScreenPointToLocalPointInRectangle(View, eventData.position, eventData.pointerPressRaycast.module?.eventCamera, out _pointerStart)) return;
			_contentStart = content.anchoredPosition;
			_dragging = true;
		}
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!_dragging || !Ready || !RectTransformUtility.ScreenPointToLocalPointInRectangle(View, eventData.position, eventData.pointerPressRaycast.module?.eventCamera, out var local)) return;
			var pos = _contentStart + (local - _pointerStart);
			var offset = Offset(pos - content.anchoredPosition);
			pos += offset;
			if (movementType == MovementType.Elastic)
				for (int a = 0; a < 2; a++) if (offset[a] != 0) pos[a] -= Rubber(offset[a], View.rect.size[a]);
			SetContent(pos);
		}
		public virtual void OnEndDrag(PointerEventData eventData) { _dragging = false; }
		public void StopMovement() { velocity = Vector2.zero; }

		static float Rubber(float over, float viewSize) { return (1 - 1 / (Mathf.Abs(over) * 0.55f / viewSize + 1)) * viewSize * Mathf.Sign(over); }

		// Content bounds in the viewport's space; a content smaller than the viewport counts as the viewport's size around its pivot.
		void Bounds(out Vector2 min, out Vector2 max)
		{
			var corners = new Vector3[4];
			content.GetWorldCorners(corners);
			Vector3 lo = View.InverseTransformPoint(corners[0]), hi = View.InverseTransformPoint(corners[2]);
			min = new Vector2(lo.x, lo.y); max = new Vector2(hi.x, hi.y);
			var view = View.rect.size;
			for (int a = 0; a < 2; a++)
			{
				float diff = view[a] - (max[a] - min[a]);
				if (diff > 0) { min[a] -= diff * content.pivot[a]; max[a] += diff * (1 - content.pivot[a]); }
			}
		}
		// How far the content, moved by delta, must move back to cover the viewport on the scrolled axes.
		Vector2 Offset(Vector2 delta)
		{
			var offset = Vector2.zero;
			if (movementType == MovementType.Unrestricted) return offset;
			Bounds(out var min, out var max);
			var v = View.rect;
			for (int a = 0; a < 2; a++)
			{
				if (a == 0 ? !horizontal : !vertical) continue;
				float lo = min[a] + delta[a], hi = max[a] + delta[a];
				if (lo > v.min[a]) offset[a] = v.min[a] - lo; else if (hi < v.max[a]) offset[a] = v.max[a] - hi;
			}
			return offset;
		}
		void SetContent(Vector2 pos)
		{
			if (!horizontal) pos.x = content.anchoredPosition.x;
			if (!vertical) pos.y = content.anchoredPosition.y;
			if (pos == content.anchoredPosition) return;
			content.anchoredPosition = pos;
		}

		protected virtual void LateUpdate()
		{
			if (!Ready) return;
			float dt = Time.unscaledDeltaTime;
			var offset = Offset(Vector2.zero);
			if (!_dragging && (offset != Vector2.zero || velocity != Vector2.zero))
			{
				var pos = content.anchoredPosition;
				var vel = velocity;
				for (int a = 0; a < 2; a++)
				{
					if (movementType == MovementType.Elastic && offset[a] != 0) { float s = vel[a]; pos[a] = Mathf.SmoothDamp(pos[a], pos[a] + offset[a], ref s, elasticity, Mathf.Infinity, dt); vel[a] = s; }
					else if (inertia) { vel[a] *= Mathf.Pow(decelerationRate, dt); if (Mathf.Abs(vel[a]) < 1) vel[a] = 0; pos[a] += vel[a] * dt; }
					else vel[a] = 0;
				}
				velocity = vel;
				if (movementType == MovementType.Clamped) pos += Offset(pos - content.anchoredPosition);
				SetContent(pos);
			}
			if (_dragging && inertia && dt > 0) velocity = Vector2.Lerp(velocity, (content.anchoredPosition - _prevPosition) / dt, dt * 10);
			_prevPosition = content.anchoredPosition;
		}
	}
}
