// Stand-in for the Unity engine (no renderer): TextMesh (text state only) and the TextAnchor enum.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperRight = 2, MiddleCenter = 4 }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
