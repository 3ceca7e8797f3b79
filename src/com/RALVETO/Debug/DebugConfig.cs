/*
 * Holds the console colors for plain logs, warnings and errors, defaulting to white, yellow and
 * red.
 */
using UnityEngine;

using com.RALVETO.Debug;

namespace com.RALVETO.Debug
{
	[System.Serializable]
	public class DebugConfig
	{
		public COLOR LogColor;
		public COLOR LogWarningColor;
		public COLOR LogErrorColor;

		public DebugConfig ()
		{
			LogColor = COLOR.WHITE;
			LogWarningColor = COLOR.YELLOW;
			LogErrorColor = COLOR.RED;
		}
	}
}
