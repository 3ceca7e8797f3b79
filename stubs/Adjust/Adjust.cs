// Stand-in for the Adjust SDK: the Adjust component, AdjustConfig, AdjustEvent and their enums. start and trackEvent record what they
// are given (Adjust.Recorded) and print it instead of sending it.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment { Sandbox, Production }
	/// <summary>
	/// Only two levels here, unlike the Adjust SDK, whose AdjustLogLevel also has Verbose, Info,
	/// Warn, Assert and Suppress.
	/// </summary>
	public enum AdjustLogLevel { Debug, Error }

	public class Adjust : MonoBehaviour
	{
		public string appToken;
		public AdjustEnvironment environment;
		public AdjustLogLevel logLevel;

		public static List<string> Recorded = new List<string>();

		static void Record(string line)
		{
			Recorded.Add(line);
			Debug.Log("[Adjust stand-in] " + line);
		}

		public static void start(AdjustConfig config)
		{
			Record("start " + config.appToken + " " + config.environment + " " + config.logLevel + (config.eventBuffering ? " buffered" : ""));
		}

		public static void trackEvent(AdjustEvent adjustEvent) { Record("event " + adjustEvent.eventToken); }
	}

	public class AdjustConfig
	{
		public readonly string appToken;
		public readonly AdjustEnvironment environment;
		public AdjustLogLevel logLevel;
		public bool eventBuffering;

		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
		public void setEventBufferingEnabled(bool enabled) { eventBuffering = enabled; }
	}

	public class AdjustEvent
	{
		public readonly string eventToken;
		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
	}
}
