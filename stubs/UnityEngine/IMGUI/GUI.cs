// Stand-in for the Unity engine (no renderer): immediate-mode GUI and gizmos for the game's debug drawing. Nothing is drawn;
// buttons are never pressed.
namespace UnityEngine
{
	public enum FontStyle { BoldAndItalic = 3 }

	public class GUIStyleState { public Color textColor { get; set; } }

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUIContent
	{
		public string text { get; set; }
		public GUIContent(string text) { this.text = text; }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, GUIContent content) { return false; }
	}

	public static class GUILayout
	{
		/// <summary>
		/// The option returned here and by Height carries no size, unlike Unity's, which holds the
		/// value for layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
	}
}
