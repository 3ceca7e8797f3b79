// Stand-in for the GameAnalytics SDK: the static facade (handing on to the game's GA_* event classes), Settings, the SDK enums and
// GA_Wrapper, which records every event it is given (kind and fields) and prints it instead of sending it.
using System.Collections.Generic;
using GameAnalyticsSDK.Events;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete, Fail }
	public enum GAResourceFlowType { Source, Sink }
	/// <summary>
	/// GAErrorSeverity has no values in this stub, unlike the SDK's enum, which names severities
	/// such as Error and Critical; so the only severity that can reach AddErrorEvent here is the
	/// default, zero.
	/// </summary>
	public enum GAErrorSeverity { }

	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) { GA_Design.NewEvent(eventName); }
		public static void NewDesignEvent(string eventName, float eventValue) { GA_Design.NewEvent(eventName, eventValue); }
		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
		{
			GA_Progression.NewEvent(status, progression01, progression02, progression03, score);
		}
		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			GA_Resource.NewEvent(flowType, currency, amount, itemType, itemId);
		}
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			GA_Business.NewEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
		}
	}
}

namespace GameAnalyticsSDK.Setup
{
	public class Settings : ScriptableObject
	{
		public bool InfoLogBuild, InfoLogEditor, VerboseLogBuild;
		public string[] Build;
	}
}

namespace GameAnalyticsSDK.Wrapper
{
	public class GAEvent
	{
		public string kind;
		public object[] fields;
		public override string ToString() { return kind + "(" + string.Join(", ", fields) + ")"; }
	}

	/// <summary>
	/// Unlike the SDK's wrapper, nothing reaches the GameAnalytics service. Recorded is never
	/// cleared, so it keeps every event of the run.
	/// </summary>
	public static class GA_Wrapper
	{
		public static List<GAEvent> Recorded = new List<GAEvent>();

		static void Record(string kind, params object[] fields)
		{
			var e = new GAEvent { kind = kind, fields = fields };
			Recorded.Add(e);
			Debug.Log("[GameAnalytics stand-in] " + e);
		}

		public static void AddDesignEvent(string eventName) { Record("Design", eventName); }
		public static void AddDesignEvent(string eventName, float value) { Record("Design", eventName, value); }
		public static void AddProgressionEvent(GAProgressionStatus status, string p01, string p02, string p03) { Record("Progression", status, p01, p02, p03); }
		public static void AddProgressionEventWithScore(GAProgressionStatus status, string p01, string p02, string p03, int score)
		{
			Record("Progression", status, p01, p02, p03, score);
		}
		public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Record("Resource", flowType, currency, amount, itemType, itemId);
		}
		public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Record("Business", currency, amount, itemType, itemId, cartType);
		}
		public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature)
		{
			Record("Business", currency, amount, itemType, itemId, cartType, receipt, store, signature);
		}
		public static void AddErrorEvent(GAErrorSeverity severity, string message) { Record("Error", severity, message); }
	}
}
