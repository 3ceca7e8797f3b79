/*
 * Writes messages to the Unity console wrapped in rich-text color tags; the color name comes from
 * COLOR_STR indexed by a COLOR value, taken from a default DebugConfig or passed in.
 */
using UnityEngine;

namespace com.RALVETO.Debug
{

	public static class Console
	{
		static string[] COLOR_STR =
			  { "black", "blue", "brown", "cyan","darkblue", "fuchsia", "green", "grey",  "lightblue", "lime", "magenta", "maroon", "navy", "olive", "orange", "purple", "red", "silver", "teal", "white", "yellow",  };

		static DebugConfig debugConfig = new DebugConfig();

		public static void Log (object message)
		{
			// The enum's integer value is used as the array index, so COLOR's members must stay in
			// the same order as this array.
			string colorString = COLOR_STR [(int)debugConfig.LogColor];

			UnityEngine.Debug.Log ( "<color=" + colorString + ">" + message + "</color>");
		}

		public static void LogWarning (object message)
		{
			string colorString = COLOR_STR [(int)debugConfig.LogWarningColor];
			UnityEngine.Debug.Log ( "<color=" + colorString + ">" + message + "</color>" );
		}

		public static void LogError (object message)
		{
			string colorString = COLOR_STR [(int)debugConfig.LogErrorColor];
			UnityEngine.Debug.Log ( "<color=" + colorString + ">" + message + "</color>" );
		}

		public static void Log (object message, COLOR color)
		{
			string colorString = COLOR_STR [(int)color];
			UnityEngine.Debug.Log ( "<color=" + colorString + ">" + message + "</color>");
		}
	}
}
