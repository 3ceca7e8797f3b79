// Stand-in for the Unity engine (no renderer): CanvasGroup (alpha and interaction flags; interactable and blocksRaycasts are read by the event system).
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
