// Stand-in for the Unity engine (no renderer): UI graphics (Image, Text) that the GraphicRaycaster hits, and Button (Selectable).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material _defaultMaterial;
		Material _material;
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public static Material defaultGraphicMaterial { get { return _defaultMaterial ?? (_defaultMaterial = new Material(Shader.Find("UI/Default"))); } }
		// Without its own material a graphic draws with the default UI material, so this is never null.
		public virtual Material material { get { return _material != null ? _material : defaultGraphicMaterial; } set { _material = value; } }

		// A hit when the graphic is on and no CanvasGroup above it (up to one ignoring parent groups) blocks raycasts.
		internal bool Hit(Vector2 screen, Camera cam)
		{
			if (!isActiveAndEnabled || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screen, cam)) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g == null || !g.enabled) continue;
				if (!g.blocksRaycasts) return false;
				if (g.ignoreParentGroups) break;
			}
			return true;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		Sprite _override;
		public Sprite overrideSprite { get { return _override != null ? _override : sprite; } set { _override = value; } }
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		// Interactable unless a CanvasGroup above it (up to one ignoring parent groups) is not.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g == null || !g.enabled) continue;
				if (!g.interactable) return false;
				if (g.ignoreParentGroups) break;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
		}
	}
}
