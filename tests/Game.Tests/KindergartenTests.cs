using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class KindergartenTests : AppTest
	{
		KindergartenScene scene;

		static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }
		static Vector3 At(string name, float dy = 0) { return GameObject.Find(name).transform.position + new Vector3(0, dy, 0); }

		// Presses, moves along the path in small steps (the held object follows), holds at its end, releases and lets it come back
		static void Drag(Vector3 from, float hold, params Vector3[] path)
		{
			EngineHost.PointerDown(OnScreen(from));
			EngineHost.Step();
			foreach (var to in path)
			{
				for (int i = 1; i <= 10; i++) { EngineHost.PointerMove(OnScreen(Vector3.Lerp(from, to, i / 10f))); EngineHost.Step(); }
				EngineHost.Step(8);
				from = to;
			}
			EngineHost.RunSeconds(hold);
			EngineHost.PointerUp(OnScreen(from));
			EngineHost.RunSeconds(1f);
		}

		// Waits for the room's tools in the scroll, then drags one (its item up first) along the path
		void Tool(ActionObjectType type, float hold, params Vector3[] path)
		{
			var tools = (AppActionObjectController)scene.ScrollManager;
			Assert.True(EngineHost.RunUntil(() => !tools.rebuilding && tools.actionObjects.Any(a => a.type == type), 5f));
			EngineHost.RunSeconds(0.5f);
			var item = tools.actionObjects.First(a => a.type == type).transform.position;
			Drag(item, hold, new[] { item + new Vector3(0, 2, 0) }.Concat(path).ToArray());
		}

		// A food tool (fork or spoon) of a baby's plate: four times to the plate and to the baby's mouth
		void Feed(KindergartenKitchenController kitchen, string who)
		{
			var tool = (who == "Boy" ? kitchen.boyActualObject : kitchen.girlActualObject).GetComponentInChildren<KindergartenActionObjectCollision>().transform.position;
			Vector3 plate = tool + new Vector3(0, 0.7f, 0), mouth = At(who + "Mouth", -0.5f);
			Drag(tool, 0.2f, plate, mouth, plate, mouth, plate, mouth, plate, mouth);
			EngineHost.RunSeconds(2.5f);
		}

		[Fact]
		public void Kindergarten_bath_room_and_kitchen_for_both_babies_lock_at_the_slot_until_bought_and_win_the_points()
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)ABType.A);   // the group whose scene lock waits for slot "2"
			StartAtTitle();
			var slots = new List<string>();
			EngineHost.SceneLoaded += s => { if (s == ScenesDefinitions.SCENE_KINDERGARTEN) Find<KindergartenScene>().OnSceneEvent.AddListener(e => slots.Add(((SceneEventDataSlot)e).currentState)); };
			Go(ScenesDefinitions.SCENE_KINDERGARTEN);
			scene = Scene<KindergartenScene>();
			var babies = Find<KindergartenBabyAnimatorsControllers>();
			Assert.True(EngineHost.RunUntil(() => scene.currentState is KindertgardenBathroomState, 5f));
			Assert.Equal(new[] { "1" }, slots);

			EngineHost.Tap(OnScreen(At("BoyTouch")));
			Assert.Equal("Common", babies.babyBoy.firedTriggers.Last());
			Assert.InRange(babies.babyBoy.GetInteger("RandomCommon"), 1, 5);

			// Bath: gel on each baby (then the shower), the thermometer held in the water until its bar is full, the salts
			var bath = Find<KindergartenBathrromController>();
			Tool(ActionObjectType.GEL, 0.5f, At("Boy", 0.5f));
			Assert.True(bath.boyBubblesController.bubblesDone);
			Assert.False(bath.girlBubblesController.bubblesDone);
			Tool(ActionObjectType.GEL, 0.5f, At("Girl", 0.5f));
			Assert.True(EngineHost.RunUntil(() => bath.bubblesDone, 3f));
			Tool(ActionObjectType.BATHROOMTHERMOMETHER, 6f, At("BathWater"));
			Assert.True(bath.thermometherDone);
			Assert.IsType<KindertgardenBathroomState>(scene.currentState);
			Tool(ActionObjectType.AROMATICSALT, 4f, At("BathWater"));
			Assert.IsType<KindergartenRoomState>(scene.currentState);

			// Room: comb both heads, towel both babies, the diaper on the changer opens both, a swipe closes each
			var room = Find<KindergartenRoomController>();
			Tool(ActionObjectType.COMB, 0.5f, At("BoyHairCentral"));
			Tool(ActionObjectType.COMB, 0.5f, At("GirlHairCentral") + new Vector3(0.5f, 0, 0));
			Assert.True(room.combDone);
			Tool(ActionObjectType.TOWEL, 0.5f, At("Boy", 0.5f));
			Tool(ActionObjectType.TOWEL, 0.5f, At("Girl", 0.5f));
			Assert.True(room.towerDone);
			Tool(ActionObjectType.DIAPPER, 0.2f, At("Changer"));
			foreach (var diaper in new[] { "BoyDiaper", "GirlDiaper" }) Drag(At(diaper) - new Vector3(0.8f, 0, 0), 0.2f, At(diaper) + new Vector3(0.8f, 0, 0));
			Assert.True(room.diapperDone);
			Assert.IsType<KidergartenKitchenState>(scene.currentState);

			// Kitchen: the bottle on the table, each baby drinks its own; the first food done is the slot that locks the scene
			var kitchen = Find<KindergartenKitchenController>();
			Tool(ActionObjectType.FEEDINGBOTTLE, 0.2f, At("Table"));
			foreach (var who in new[] { "Boy", "Girl" }) Drag((who == "Boy" ? kitchen.boyActualObject : kitchen.girlActualObject).transform.position, 1.5f, At(who + "Mouth", -0.8f));
			Assert.True(kitchen.feedingBottleDone);
			Assert.True(scene.lockManager.isMainLockLocked);
			Assert.NotNull(Find<LockScenePurchaseMode>());
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() != null && Find<PaymentsPopUpController>().buttons.Length > 0 && Find<PaymentsPopUpController>().buttons.All(b => b.button.interactable), 5f));
			Prime31.IAP.StandInPurchasesSucceed = true;
			Find<PaymentsPopUpController>().buttons[0].Purchase();
			Assert.True(EngineHost.RunUntil(() => !scene.lockManager.isMainLockLocked && Find<PopUpInfoLayer>() != null, 5f));
			EngineHost.Tap(new Vector2(640, 210));   // the info pop-up's OK
			Assert.True(EngineHost.RunUntil(() => Find<PopUpInfoLayer>() == null && Find<PaymentsPopUpController>() == null, 5f));

			// Then fruit and porridge, four bites each per baby: the scene finishes, wins and adds its points
			Tool(ActionObjectType.FRUITPLATE, 0.2f, At("Table"));
			Feed(kitchen, "Boy");
			Feed(kitchen, "Girl");
			Assert.True(kitchen.fruitPlateDone);
			Tool(ActionObjectType.PORRIDGEPLATE, 0.2f, At("Table"));
			Feed(kitchen, "Boy");
			Feed(kitchen, "Girl");
			Assert.IsType<KindergartenFinishState>(scene.currentState);
			Assert.Equal(new[] { "1", "1", "2", "3" }, slots);   // the kitchen's first food and first food done once each, however often fed
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			Assert.Equal(10, Scene<AppScene>().userDataController.GetUserPendingPoints(ScenesDefinitions.SCENE_KINDERGARTEN));
			NoExceptions();
		}
	}
}
