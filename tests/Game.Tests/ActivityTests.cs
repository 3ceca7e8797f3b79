using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ActivityTests : GameTest
	{
		// The scene's objects stay inactive: only the called rule runs, not the scene's start.
		static T MakeInactive<T>(string name) where T : Component
		{
			var go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		[Fact]
		public void Pharmacy_adds_the_scene_points_once_at_the_configured_count_of_finished_tools()
		{
			EngineHost.MakeObjects(() => { GameScenes.MakeGameConfigManager(); GameScenes.MakeAnalyticsManager(); });
			EngineHost.Step();
			var scene = MakeInactive<PharmacyScene>("PharmacyScene");
			scene.sceneName = ScenesDefinitions.SCENE_PHARMACY;
			scene.actionCountForScenePoints = 3;
			var controller = MakeInactive<PharmacyMainZoneController>("MainZone");
			controller.scene = scene;
			int points = (GameManager.Instance.GameConfigManager as GameConfigManager).GetSceneRewardPoints(ScenesDefinitions.SCENE_PHARMACY);

			controller.AddFinishTool();
			controller.AddFinishTool();
			Assert.False(scene.GetUserDataController().ExistsPendingPoints(ScenesDefinitions.SCENE_PHARMACY));
			controller.AddFinishTool();
			controller.AddFinishTool();
			Assert.Equal(points, scene.GetUserDataController().GetUserPendingPoints(ScenesDefinitions.SCENE_PHARMACY));
			NoExceptions();
		}

		[Fact]
		public void Kindergarten_kitchen_raises_its_first_food_slot_events_once_each()
		{
			var scene = MakeInactive<KindergartenScene>("KindergartenScene");
			GameManager.Instance.currentScene = scene;
			var slots = new List<string>();
			scene.OnSceneEvent.AddListener(e => slots.Add(((SceneEventDataSlot)e).currentState));
			var kitchen = MakeInactive<KindergartenKitchenController>("Kitchen");
			kitchen.feedingBottleDone = kitchen.fruitPlateDone = kitchen.porridgePlateDone = true;

			kitchen.CheckFistFullFood();
			kitchen.CheckFistFullFood();
			Assert.True(kitchen.checkZones());
			Assert.True(kitchen.checkZones());
			Assert.Equal(new[] { "1", "2" }, slots);
			NoExceptions();
		}
	}
}
