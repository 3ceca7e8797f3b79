using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BabyShopTests : AppTest
	{
		BabyShopScene scene;

		static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }
		static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

		// Waits for the step's state and for its scroll to be in (buttons back on).
		void Step<T>() where T : SceneStateBase
		{
			Assert.True(EngineHost.RunUntil(() => scene.currentState is T && !scene.scrollContent.enabled && Camera.main.GetComponent<Physics2DRaycaster>().enabled, 10f),
				typeof(T).Name + " " + scene.currentState + " " + string.Join(";", EngineHost.Exceptions));
		}

		// Presses at from, moves to (first a little up) and holds there, then lets go.
		static void Hold(Vector3 from, Vector3 to, float seconds)
		{
			Vector2 a = OnScreen(from), b = OnScreen(to);
			EngineHost.PointerDown(a);
			EngineHost.PointerMove(a + new Vector2(0, 30));
			for (int i = 1; i <= 10; i++) EngineHost.PointerMove(Vector2.Lerp(a + new Vector2(0, 30), b, i / 10f));
			EngineHost.RunSeconds(seconds);
			EngineHost.PointerUp(b);
			EngineHost.RunSeconds(0.5f);
		}

		void Drop(int item, string zone) { Hold(scene.ScrollManager.actionObjects[item].transform.position, At(zone), 0.5f); }

		[Fact]
		public void BabyShop_steps_from_paint_to_payment_then_photo_scene_points_and_Home()
		{
			Boot();
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_TITLE), 10f));
			Go(ScenesDefinitions.SCENE_BABYSHOP);
			scene = Scene<BabyShopScene>();
			var slots = new List<string>();
			scene.OnSceneEvent.AddListener(e => slots.Add(((SceneEventDataSlot)e).currentState));

			// Base colour: the colour on the body, then the roller over it paints it whole.
			Step<BabyShopBaseColorState>();
			Drop(0, "Body");
			var paint = Find<TexturePainter>();
			Assert.Equal("BaseColor1", paint.colorizeMaterial.name);
			Hold(At("PaintRoller"), At("Body"), 1f);

			// Sleeves on both sides, each sewn with the needle.
			Step<BabyShopSleeveState>();
			Assert.Equal(255, ((Color32)paint.destinationTexture.GetPixel(8, 8)).a);
			Drop(0, "SleeveR");
			Drop(1, "SleeveL");
			Hold(At("Needle"), At("SewR"), 1.5f);
			Assert.IsType<BabyShopSleeveState>(scene.currentState);
			Hold(At("Needle"), At("SewL"), 1.5f);

			// Buttons, each riveted.
			Step<BabyShopButtonState>();
			Drop(0, "ButtonR");
			Drop(1, "ButtonL");
			Hold(At("Riveter"), At("RivetR"), 1.5f);
			Hold(At("Riveter"), At("RivetL"), 1.5f);

			// Pocket, ironed flat (its crease mask erased).
			Step<BabyShopPocketState>();
			Drop(0, "Pocket");
			Hold(At("Iron"), At("PocketMask"), 1f);

			// Sticker, its dirt wiped three times with the sponge.
			Step<BabyShopStickerState>();
			Drop(0, "Sticker");
			Hold(At("Sponge"), At("StickerDirt"), 2f);

			Step<BabyShopAdhesiveTapState>();
			Drop(0, "Tape");

			// Gift paper then ribbon on the box, each side swiped across.
			Step<BabyShopGiftPaperState>();
			Drop(0, "BoxZone");
			Swipes();
			Step<BabyShopRibbonState>();
			Drop(0, "BoxZone");
			Swipes();

			// Payment: the card in its slot, then the machine's code typed in order.
			Step<BabyShopCreditCardState>();
			EngineHost.RunSeconds(1.1f);
			Hold(At("CreditCard"), At("CardSlot"), 0.5f);
			var machine = Find<BabyShopCreditCardController>();
			int[] code = machine.sequence.ToArray();
			EngineHost.Tap(OnScreen(At("Number" + code[0])));
			EngineHost.Tap(OnScreen(At("Number" + (code[1] % 8 + 1))));   // a wrong number is ignored
			Assert.Same(machine.star, machine.screenDigits[1].sprite);
			foreach (int digit in code.Skip(1)) EngineHost.Tap(OnScreen(At("Number" + digit)));
			Assert.All(machine.numbers, n => Assert.False(n.GetComponent<BoxCollider2D>().enabled));   // the swipe: no more digits

			// Finish: the bag, the photo, the scene points and Home.
			Assert.True(EngineHost.RunUntil(() => scene.currentState is BabyShopFinishState, 3f));
			Assert.True(EngineHost.RunUntil(() => ScreenshotManager.SavedPaths.Count == 1, 10f));
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 20f));
			Assert.Equal(new[] { "1", "2", "3" }, slots);   // sleeves, needle, iron: the lock manager's slots
			Assert.Equal(15, Scene<AppScene>().userDataController.GetUserPendingPoints(ScenesDefinitions.SCENE_BABYSHOP));
			NoExceptions();
		}

		static void Swipes()
		{
			foreach (float x in new[] { -1.5f, 1.5f }) EngineHost.Drag(OnScreen(new Vector3(x - 1, -2.5f, 0)), OnScreen(new Vector3(x + 1, -2.5f, 0)), 12);
		}
	}
}
