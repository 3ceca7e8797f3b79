using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BodyPaintTests : AppTest
	{
		static Vector2 OnScreen(float x, float y) { return new Vector2(640 + 72 * x, 360 + 72 * y); }

		// Presses at `from`, moves just past the drag threshold, then on to `to`, and holds there.
		static void Hold(Vector2 from, Vector2 to)
		{
			EngineHost.PointerDown(from);
			EngineHost.PointerMove(from + (to - from).normalized * 12);
			for (int i = 1; i <= 5; i++) EngineHost.PointerMove(Vector2.Lerp(from, to, i / 5f));
			EngineHost.RunSeconds(0.5f);
		}

		static void Release(Vector2 at)
		{
			EngineHost.PointerUp(at);
			EngineHost.RunSeconds(1f);
		}

		static bool Changing(BodyPaintActionZone zone) { return zone.sencondaryScrollChanging || zone.eraseToolChanging; }

		static string[] Items(BodyPaintActionZone zone) { return zone.scrollsConfig.secondaryScrollManager.actionObjects.Select(a => a.GetComponent<DataBase>().id).ToArray(); }

		[Fact]
		public void Main_tool_switches_scroll_and_tool_the_item_paints_its_zone_the_eraser_erases_and_zone_and_photo_count_as_objectives()
		{
			PersistenceManager.SaveBool("com.elvetec.mnb3.bodypaint", true);   // the scene bought: its pink lipstick is a locked item
			StartAtTitle();
			GoThroughHome(ScenesDefinitions.SCENE_BODYPAINT);
			var scene = Scene<BodyPaintScene>();
			var zone = scene.actionZone;
			var lips = GameObject.Find("LipsPainter").GetComponent<TexturePainter>();
			var eyes = GameObject.Find("EyesPainter").GetComponent<TexturePainter>();

			EngineHost.Tap(GameScenes.BodyPaintLipstick);
			Assert.True(EngineHost.RunUntil(() => !Changing(zone), 5f));
			Assert.Equal(new[] { "red_lipstick", "pink_lipstick" }, Items(zone));
			Assert.Equal("Lipstick(Clone)", zone.toolsConfig.dragToolPlaceholder.GetChild(0).name);
			Assert.True(zone.toolsConfig.eraseTool.activeSelf);
			Assert.True(lips.GetComponentInParent<MakeUpZone>().enabled);   // the default red is applied
			Assert.False(eyes.GetComponentInParent<MakeUpZone>().enabled);   // only the applied make-up's zone runs
			int strokes = 0;
			lips.GetComponentInParent<MakeUpZone>().OnTexturePaintersInitPaiting += () => strokes++;

			EngineHost.Tap(GameScenes.BodyPaintItem1);
			Assert.Equal((Color32)GameScenes.BodyPaintPink, (Color32)lips.sourceTexture.GetPixel(0, 0));
			Assert.Equal("pink_lipstick", lips.colorizeMaterial.name);   // the item's material on its make-up and on the drag tool
			Assert.Equal(GameScenes.BodyPaintPink, zone.toolsConfig.dragToolPlaceholder.GetChild(0).GetComponent<SpriteRenderer>().material.GetColor("_HSL"));
			Assert.Equal(0, lips.destinationTexture.GetPixel(4, 8).a);

			// The tool dragged onto the lips' left half paints only there, then along to the right until the zone is complete
			Hold(GameScenes.BodyPaintTool, OnScreen(-0.5f, -1.5f));
			Assert.Equal((Color32)GameScenes.BodyPaintPink, (Color32)lips.destinationTexture.GetPixel(4, 8));
			Assert.Equal(0, lips.destinationTexture.GetPixel(28, 8).a);
			Assert.False(scene.GetUserDataController().ExistsPendingPoints(ScenesDefinitions.SCENE_BODYPAINT));
			for (int i = 1; i <= 5; i++) EngineHost.PointerMove(OnScreen(-0.5f + 0.3f * i, -1.5f));
			Assert.True(EngineHost.RunUntil(() => lips.completedPaintingFinished, 2f));
			Release(OnScreen(1f, -1.5f));
			Assert.Equal(1, strokes);   // one stroke starts painting once
			Assert.Equal(255, ((Color32)lips.destinationTexture.GetPixel(31, 15)).a);   // the last texel of the stamps at the right edge
			Assert.Equal(1, zone.totalCompletedObjectivesCounter);
			int points = ((GameConfigManager)GameManager.Instance.GameConfigManager).GetSceneRewardPoints(ScenesDefinitions.SCENE_BODYPAINT);
			Assert.Equal(points, scene.GetUserDataController().GetUserPendingPoints(ScenesDefinitions.SCENE_BODYPAINT));   // no objective count configured for the scene

			Hold(GameScenes.BodyPaintEraser, OnScreen(-0.5f, -1.5f));
			Release(OnScreen(-0.5f, -1.5f));
			Assert.Equal(0, lips.destinationTexture.GetPixel(4, 8).a);
			Assert.Equal(0, lips.destinationTexture.GetPixel(13, 15).a);   // the eraser stamp's last texel
			Assert.Equal(255, ((Color32)lips.destinationTexture.GetPixel(28, 8)).a);

			EngineHost.Tap(GameScenes.BodyPaintBrush);
			Assert.True(EngineHost.RunUntil(() => !Changing(zone), 5f));
			Assert.Equal(new[] { "blue_shadow", "green_shadow" }, Items(zone));
			Assert.Equal("Brush(Clone)", zone.toolsConfig.dragToolPlaceholder.GetChild(0).name);
			Assert.Equal(1, zone.toolsConfig.dragToolPlaceholder.childCount);
			Assert.False(lips.GetComponentInParent<MakeUpZone>().enabled);
			Assert.Equal((Color32)Color.blue, (Color32)eyes.sourceTexture.GetPixel(0, 0));

			// Photo: confirmation OK, the session, a tap on the locator ends it
			EngineHost.Tap(GameScenes.BodyPaintPhoto);
			EngineHost.Step(3);
			EngineHost.Tap(new Vector2(520, 210));
			var locator = zone.photoConfig.photoSessionManager.screenShotLocator;
			Assert.True(EngineHost.RunUntil(() => locator.gameObject.activeSelf && locator.GetComponent<BoxCollider2D>().enabled, 8f));
			EngineHost.Tap(new Vector2(640, 360));
			Assert.True(EngineHost.RunUntil(() => zone.totalCompletedObjectivesCounter == 2, 5f));
			Assert.Single(ScreenshotManager.SavedPaths);

			EngineHost.RunSeconds(1f);
			EngineHost.Tap(GameScenes.TopHome);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			NoExceptions();
		}
	}
}
