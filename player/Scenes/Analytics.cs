using System.Collections.Generic;
using GameAnalyticsSDK.Setup;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The analytics manager as the first scene holds it, with its GameAnalytics and Adjust prefabs and their config assets.
		static partial void MakeAnalyticsObjects()
		{
			MakeAnalyticsManager();
		}

		static readonly string[] IngameScenes = { ScenesDefinitions.SCENE_BABYSHOP, ScenesDefinitions.SCENE_DRESSUP, ScenesDefinitions.SCENE_KINDERGARTEN,
			ScenesDefinitions.SCENE_PHARMACY, ScenesDefinitions.SCENE_CATERING, ScenesDefinitions.SCENE_BODYPAINT, ScenesDefinitions.SCENE_HALLOFFAME };

		public static AnalyticsManager MakeAnalyticsManager()
		{
			var settings = EngineHost.MakeAsset<Settings>(s => s.Build = new[] { "1.0" });
			var scenes = new List<GAParamsBySceneConfig> { new GAParamsBySceneConfig { sceneId = ScenesDefinitions.SCENE_HOME, cartType = GACartType.HOME, resourceCurrencyName = "home" } };
			foreach (var id in IngameScenes) scenes.Add(new GAParamsBySceneConfig { sceneId = id, cartType = GACartType.INGAME, resourceCurrencyName = "ingame" });
			var purchases = new List<GAPurchaseConfig>();
			foreach (PurchaseDefs p in System.Enum.GetValues(typeof(PurchaseDefs)))
				if (PurchaseUtils.GetPurchaseId(p) != string.Empty)
					purchases.Add(new GAPurchaseConfig { purchaseId = PurchaseUtils.GetPurchaseId(p), itemType = p == PurchaseDefs.SUPER_ALL ? GAItemType.PACK : GAItemType.SCENE });
			var ga = EngineHost.MakePrefab("GameAnalytics", go =>
			{
				var m = go.AddComponent<GAManager>();
				m.settings = settings;
				m.config = EngineHost.MakeAsset<GAConfig>(c =>
				{
					c.eventNameStartApp = "start_app"; c.eventNameIAP = "iap"; c.eventNameStartGame = "start_game"; c.eventNameEndGame = "end_game";
					c.eventNameNavigation = "navigation"; c.eventNameSettings = "settings"; c.eventNameHomeCollectionAppCheck = "home_collection";
					c.eventNameStartTool = "start_tool"; c.eventNameEndTool = "end_tool"; c.eventNameABTest = "ab_test";
					c.eventParamNameDuration = "duration"; c.eventParamNameObjectives = "objectives"; c.eventParamNameHearts = "hearts"; c.eventParamNameSounds = "sounds";
					c.eventValueOn = "on"; c.eventValueOff = "off"; c.itemIdValueCollect = "collect"; c.itemIdValuePlay = "play";
					c.resourceCurrencyHeart = "heart"; c.resourceCurrencyCamera = "camera";
				});
				m.sceneConfig = EngineHost.MakeAsset<GASceneConfig>(c => c.config = scenes);
				m.purchaseConfig = EngineHost.MakeAsset<GAPurchaseToolConfig>(c => c.purchaseConfig = purchases);
			});
			return Make<AnalyticsManager>("AnalyticsManager", null, a =>
			{
				a.gaSettings = settings;
				a.gameAnalyticsPrefab = ga;
				a.activateAdjust = false;
			});
		}
	}
}
