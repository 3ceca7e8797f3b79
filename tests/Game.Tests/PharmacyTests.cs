using System.Linq;
using GameAnalyticsSDK.Wrapper;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PharmacyTests : AppTest
	{
		static Vector2 At(Component c) { return Camera.main.WorldToScreenPoint(c.transform.position); }

		// The pointer goes from where it is to the point in ten moves and stays there for the seconds.
		Vector2 pointer;
		void Press(Vector2 at) { EngineHost.PointerDown(pointer = at); EngineHost.Step(); }
		void MoveTo(Vector2 to, float seconds = 0.4f)
		{
			for (int i = 1; i <= 10; i++) EngineHost.PointerMove(Vector2.Lerp(pointer, to, i / 10f));
			pointer = to;
			EngineHost.RunSeconds(seconds);
		}
		void Release() { EngineHost.PointerUp(pointer); EngineHost.Step(3); }

		[Fact]
		public void Pharmacy_counts_each_finished_tool_adds_the_scene_points_once_at_the_configured_count_and_finishes_after_all_six()
		{
			PersistenceManager.SaveBool("com.elvetec.mnb3.pharmacy", true);   // the scene bought: syrup and stethoscope are locked items
			StartAtTitle();
			GoThroughHome(ScenesDefinitions.SCENE_PHARMACY);
			var scene = Scene<PharmacyScene>();
			var tools = scene.ScrollManager;
			var controller = Find<PharmacyMainZoneController>();
			var user = scene.userDataController;
			Assert.True(EngineHost.RunUntil(() => scene.currentState is PharmacyMainState && tools.actionObjects.Count == 6 && !tools.rebuilding, 3f));
			EngineHost.RunSeconds(1f);   // the scroll's entry, buttons off
			Assert.Equal(4, scene.actionCountForScenePoints);   // the server's config
			Vector2 Item(ActionObjectType t) { return At(tools.actionObjects.First(a => a.type == t)); }
			Vector2 mouth = At(Find<PharmacyActionZoneGirlMouth>()), drop = At(controller.mainZone) + new Vector2(80, 40);

			// Thermometer: held in the mouth until it reads.
			Press(Item(ActionObjectType.THERMOMETER));
			MoveTo(mouth);
			Assert.True(EngineHost.RunUntil(() => controller.thermometherDone, 6f));
			Release();
			Assert.Equal(1, controller.toolsDone);

			// Syrup: five spoonfuls from the bottle to the mouth.
			Press(Item(ActionObjectType.SIRUO));
			MoveTo(Item(ActionObjectType.SIRUO) + new Vector2(0, 60));
			var bottle = At(Find<PharmacyActionZoneSirupBottle>());
			for (int i = 0; i < 5; i++) { MoveTo(bottle); MoveTo(mouth); }
			Assert.True(EngineHost.RunUntil(() => controller.toolsDone == 2, 4f));
			Assert.Null(Find<PharmacyActionObjectSirup>());   // the held spoon reset on the syrup's end
			Release();

			// Scale: dropped on the girl it opens the number pad; three rounds of shining digits, then the foot pads held.
			Press(Item(ActionObjectType.BASCULE));
			MoveTo(drop);
			Release();
			// Other tools dragged out of the scroll and let go while the pop-up is open: nothing breaks.
			foreach (var t in new[] { ActionObjectType.ULTRASOUND, ActionObjectType.STETHOSCOPE, ActionObjectType.SIRUO })
			{
				EngineHost.Drag(Item(t), Item(t) + new Vector2(0, 150));
				EngineHost.RunSeconds(1f);
			}
			NoExceptions();
			var pad = Find<PharmacyBasculePopUpControllerPad>();
			for (int round = 0; round < 3; round++)
			{
				foreach (int n in pad.sequence.Take(round < 2 ? 2 : 3).ToList()) EngineHost.Tap(At(pad.numbers[n - 1].transform));
				if (round == 0) EngineHost.Tap(At(pad.numbers[pad.sequence[1] - 1].transform));   // the last digit again in the pause
				EngineHost.RunSeconds(1.1f);
				if (round == 0) Assert.Equal("State2", pad.screenIcon.sprite.name);   // one round on, not two
			}
			Assert.True(EngineHost.RunUntil(() => Find<PharmacyActionZoneBasculeFoots>() != null, 2f));
			Assert.Null(Find<PharmacyBasculePopUpControllerPad>());
			Press(At(Find<PharmacyActionZoneBasculeFoots>()));
			EngineHost.RunSeconds(3.5f);
			Release();
			Assert.True(controller.basculeDone);
			Assert.Equal(3, controller.toolsDone);
			Assert.False(user.ExistsPendingPoints(ScenesDefinitions.SCENE_PHARMACY));

			// Blood pressure: the cuff onto the arm, a swipe to the right, then four squeezes of the bulb; the fourth tool adds the points.
			Press(Item(ActionObjectType.BLOODPRESSURE));
			MoveTo(drop);
			Release();
			Press(At(Find<PharmacyActionObjectMetalBloodPressureActivity>()));
			MoveTo(At(Find<PharmacyActionZoneArmBloodPressure>()));
			Release();
			var swipe = At(Find<PharmacyActionZonePopUpSwipe>());
			EngineHost.Drag(swipe + new Vector2(100, 0), swipe - new Vector2(100, 0));   // the wrong way: nothing
			Assert.False(Find<PharmacyActionZonePopUpSwipe>().isFinished);
			EngineHost.Drag(swipe - new Vector2(100, 0), swipe + new Vector2(100, 0));
			Assert.True(EngineHost.RunUntil(() => Find<PharmacyBloodPressureTool>() != null, 2f));
			for (int i = 0; i < 4; i++) { EngineHost.Tap(At(Find<PharmacyBloodPressureTool>())); EngineHost.RunSeconds(0.8f); }
			Assert.True(EngineHost.RunUntil(() => controller.toolsDone == 4, 2f));
			Assert.Equal(10, user.GetUserPendingPoints(ScenesDefinitions.SCENE_PHARMACY));

			// Ultrasound: the grey button swiped, both green ones on, then the probe on the belly until the babies show.
			Press(Item(ActionObjectType.ULTRASOUND));
			MoveTo(drop);
			Release();
			var grey = At(Find<PharmacyActionZoneGreyButtonsUltraSound>());
			EngineHost.Drag(grey - new Vector2(100, 0), grey + new Vector2(100, 0));
			foreach (var green in Object.FindObjectsOfType<PharmacyActionZoneGreenButtonsUltraSound>()) EngineHost.Tap(At(green));
			Assert.True(EngineHost.RunUntil(() => Find<PharmacyUltraSoundActionObject>() != null, 2f));
			Press(At(Find<PharmacyUltraSoundActionObject>()));
			MoveTo(At(Find<PharmacyActionZoneUltraSound>()));
			Assert.True(EngineHost.RunUntil(() => controller.toolsDone == 5, 4f));
			Release();

			// Stethoscope: five beats on the mother's heart and five on the baby's; the sixth tool ends Main.
			Press(Item(ActionObjectType.STETHOSCOPE));
			MoveTo(At(controller.zoneMom.transform), 2.5f);
			MoveTo(At(controller.zoneBaby.transform), 0f);
			Assert.True(EngineHost.RunUntil(() => controller.toolsDone == 6, 2.5f));
			Assert.IsType<PharmacyFinishState>(scene.currentState);
			Release();   // right after the last beat: the counter bar still leaves, the tool ends under the id it started with
			EngineHost.RunSeconds(3f);
			Assert.Null(Find<PharmacyStethoscopeToolController>());
			Assert.Contains("Design(end_tool:Pharmacy:Stethoscope)", GA_Wrapper.Recorded.Select(e => e.ToString()));
			Assert.Contains("Design(start_tool:Pharmacy:Stethoscope)", GA_Wrapper.Recorded.Select(e => e.ToString()));
			Assert.Equal(10, user.GetUserPendingPoints(ScenesDefinitions.SCENE_PHARMACY));
			Assert.Single(GA_Wrapper.Recorded, e => e.ToString().StartsWith("Progression(Complete, Pharmacy"));   // the objective, once

			EngineHost.Tap(GameScenes.TopHome);
			Assert.True(EngineHost.RunUntil(() => scene.goHomePlaceholder.childCount == 1, 2f));
			Assert.Equal("Win(Clone)", scene.goHomePlaceholder.GetChild(0).name);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			NoExceptions();
		}

		[Fact]
		public void Thermometer_taken_out_of_the_mouth_before_it_reads_stops_the_reading_and_counts_nothing()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_PHARMACY);
			var scene = Scene<PharmacyScene>();
			var controller = Find<PharmacyMainZoneController>();
			Assert.True(EngineHost.RunUntil(() => scene.ScrollManager.actionObjects.Count == 6, 3f));
			EngineHost.RunSeconds(1.5f);
			Press(At(scene.ScrollManager.actionObjects.First(a => a.type == ActionObjectType.THERMOMETER)));
			MoveTo(At(Find<PharmacyActionZoneGirlMouth>()), 1.5f);
			Assert.True(controller.thermomether.activeSelf);
			MoveTo(new Vector2(1000, 300), 4f);
			Assert.False(controller.thermomether.activeSelf);
			Release();
			EngineHost.RunSeconds(1f);
			Assert.False(controller.thermometherDone);
			Assert.Equal(0, controller.toolsDone);
			Assert.Null(Find<PharmacyThermometerToolController>());
			NoExceptions();
		}
	}
}
