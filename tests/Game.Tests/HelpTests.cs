using System;
using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class HelpTests : AppTest
	{
		static Vector2 At(Component c) { return Camera.main.WorldToScreenPoint(c.transform.position); }

		[Fact]
		public void Pharmacy_hints_play_after_their_time_stop_on_touch_play_while_a_tool_is_dragged_and_end_with_the_first_drag_of_their_tool()
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)ABType.A);   // in group B the stethoscope is a locked item
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_PHARMACY);
			var scene = Scene<PharmacyScene>();
			var hints = scene.helpManager.GetComponentsInChildren<AbstractHelpItem>(true);
			Func<string, bool> playing = id => hints.Single(h => h.id == id).IsPlaying();
			var tools = scene.ScrollManager;
			Assert.True(EngineHost.RunUntil(() => tools.actionObjects.Count == 6 && !tools.rebuilding, 3f));
			Vector2 Tool(ActionObjectType t) { return At(tools.actionObjects.First(a => a.type == t)); }

			// The hand from the scale to the girl: 3 s after the scroll is in (2 s after the loading ends); a touch stops it.
			Assert.False(playing("HelpTool"));
			Assert.True(EngineHost.RunUntil(() => playing("HelpTool"), 2f));
			EngineHost.Tap(new Vector2(640, 700));
			EngineHost.RunSeconds(1f);
			Assert.False(playing("HelpTool"));

			// The hearts while the stethoscope is dragged, until it is let go.
			Vector2 from = Tool(ActionObjectType.STETHOSCOPE), to = from + new Vector2(-200, 150);
			EngineHost.PointerDown(from);
			for (int i = 1; i <= 10; i++) EngineHost.PointerMove(Vector2.Lerp(from, to, i / 10f));
			EngineHost.RunSeconds(0.5f);
			Assert.True(playing("HelpMotherHeart") && playing("HelpBabyHeart"));
			EngineHost.PointerUp(to);
			EngineHost.RunSeconds(1.5f);
			Assert.False(playing("HelpMotherHeart") || playing("HelpBabyHeart"));

			// The scale's first drag ends its hand: it does not come back (it would 8 s after a touch).
			EngineHost.Drag(Tool(ActionObjectType.BASCULE), Tool(ActionObjectType.BASCULE) + new Vector2(0, 60));
			Assert.False(EngineHost.RunUntil(() => playing("HelpTool"), 12f));
			NoExceptions();
		}

		[Fact]
		public void Catering_table_hint_waiting_between_plays_when_the_scene_locks_plays_again_once_the_scene_is_bought()
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)ABType.A);   // group A: the scene locks after 60 s, the lock stops the help
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_CATERING);
			var scene = Scene<AppScene>();
			var hint = scene.helpManager.GetComponentsInChildren<AbstractHelpItem>(true).Single(h => h.id == "HelpTable");
			Assert.True(EngineHost.RunUntil(() => scene.lockManager.isMainLockLocked && LockTests.Store() != null, 70f));
			Prime31.IAP.StandInPurchasesSucceed = true;
			LockTests.Store().buttons[0].Purchase();
			Assert.True(EngineHost.RunUntil(() => !scene.lockManager.isMainLockLocked, 5f));
			Assert.True(EngineHost.RunUntil(hint.IsPlaying, 8f));   // every 6 s
			NoExceptions();
		}

		[Fact]
		public void Hall_of_Fame_hint_plays_while_its_gallery_runs_by_its_timers_and_stops_for_good_after_three_plays()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_HALLOFFAME);
			var hint = Scene<HallOfFameScene>().helpManager.GetComponentsInChildren<AbstractHelpItem>(true).Single();
			Assert.True(EngineHost.RunUntil(hint.IsPlaying, 5f));
			var seen = new List<bool>();
			foreach (var seconds in new[] { 1f, 3f, 4f, 7f, 7f })
			{
				EngineHost.RunSeconds(seconds);
				seen.Add(hint.IsPlaying());
			}
			// From its first play: on for 2 s, off for 5 s, three plays (0, 7, 14 s); a fourth would play at 21 s.
			Assert.Equal(new[] { true, false, true, true, false }, seen);
			NoExceptions();
		}

		[Fact]
		public void BodyPaint_first_hint_plays_once_a_session_and_DressUp_first_hint_once_an_installation()
		{
			// Loads the scene and tells whether its first hint plays (it starts under the loading cover).
			bool FirstHintPlays(string scene)
			{
				GameManager.Instance.LoadLevel(scene);
				bool plays = EngineHost.RunUntil(() => GameObject.Find("HelpFirst")?.GetComponent<AbstractHelpItem>().IsPlaying() == true, 3f);
				Assert.True(EngineHost.RunUntil(() => Loaded(scene), 10f));
				return plays;
			}
			StartAtTitle();
			Assert.True(FirstHintPlays(ScenesDefinitions.SCENE_BODYPAINT));
			Go(ScenesDefinitions.SCENE_HOME);
			Assert.False(FirstHintPlays(ScenesDefinitions.SCENE_BODYPAINT));
			Assert.True(FirstHintPlays(ScenesDefinitions.SCENE_DRESSUP));

			Restart();   // a new session, the saved data kept
			StartAtTitle();
			Assert.True(FirstHintPlays(ScenesDefinitions.SCENE_BODYPAINT));
			Assert.False(FirstHintPlays(ScenesDefinitions.SCENE_DRESSUP));
			NoExceptions();
		}

		[Fact]
		public void BabyShop_sleeve_hints_play_while_the_needle_is_dragged_and_a_sewn_sleeve_hint_no_longer_plays()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_BABYSHOP);
			var scene = Scene<BabyShopScene>();
			var hints = scene.helpManager.GetComponentsInChildren<AbstractHelpItem>(true).Where(h => h.groupId == "Sew").ToArray();
			Vector2 Of(string name) { return At(GameObject.Find(name).transform); }
			Vector2 Item(int i) { return At(scene.ScrollManager.actionObjects[i]); }
			void Step<T>() { Assert.True(EngineHost.RunUntil(() => scene.currentState is T && !scene.scrollContent.enabled && Camera.main.GetComponent<Physics2DRaycaster>().enabled, 10f)); }
			// Drags (first a little up) and holds there, then lets go; the sleeve hints playing while held.
			string[] Hold(Vector2 from, Vector2 to, float seconds)
			{
				Vector2 up = from + new Vector2(0, 30);
				EngineHost.PointerDown(from);
				for (int i = 0; i <= 10; i++) EngineHost.PointerMove(Vector2.Lerp(up, to, i / 10f));
				EngineHost.RunSeconds(seconds);
				var playing = hints.Where(h => h.IsPlaying()).Select(h => h.id).ToArray();
				EngineHost.PointerUp(to);
				EngineHost.RunSeconds(0.5f);
				return playing;
			}

			// The body painted, both sleeves on: the needle comes.
			Step<BabyShopBaseColorState>();
			Hold(Item(0), Of("Body"), 0.5f);
			Hold(Of("PaintRoller"), Of("Body"), 1f);
			Step<BabyShopSleeveState>();
			Hold(Item(0), Of("SleeveR"), 0.5f);
			Hold(Item(1), Of("SleeveL"), 0.5f);

			// Both sleeves' hints while the needle is held aside, none once it is let go.
			Vector2 aside = Of("Needle") + new Vector2(-72, 72);
			Assert.Equal(new[] { "HelpSewL", "HelpSewR" }, Hold(Of("Needle"), aside, 0.5f));
			Assert.DoesNotContain(hints, h => h.IsPlaying());

			// The right sleeve sewn, the needle dragged plays only the left one's.
			Hold(Of("Needle"), Of("SewR"), 1.5f);
			Assert.Equal(new[] { "HelpSewL" }, Hold(Of("Needle"), aside, 0.5f));
			NoExceptions();
		}
	}
}
