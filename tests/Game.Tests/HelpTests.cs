using System;
using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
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

		// A scene "Help" with its Scene, HelpManager and what the test adds, started through the GameManager.
		static HelpManager StartHelpScene(Action<HelpManager> setManager, Action<HelpManager> addObjects)
		{
			HelpManager manager = null;
			EngineHost.RegisterScene("Help", () =>
			{
				manager = GameScenes.Make<HelpManager>("HelpManager", null, m =>
				{
					m.elementPlaceholder = new GameObject("HelpPlaceholder").transform;
					setManager?.Invoke(m);
				});
				GameScenes.Make<Scene>("Scene", null, s => s.helpManager = manager);
				addObjects(manager);
			});
			// The game manager is there before the scene, as it is kept from the first scene.
			EngineHost.MakeObjects(() => GameScenes.Make<GameManager>("GameManager"));
			EngineHost.LoadScene("Help");
			EngineHost.Step();
			return manager;
		}

		static BasicHelpItem Item(string name, string groupId, bool fade = true)
		{
			return GameScenes.Make<BasicHelpItem>(name, null, i => { i.groupId = groupId; i.id = name; i.fade = fade; });
		}

		static HelpTimeConfiguration Timed(float init, float end, float repeat, int repetitions, bool touchStops)
		{
			return new HelpTimeConfiguration { initHelpTime = init, endHelpTime = end, repeatHelpTime = repeat, repetitions = repetitions, affectUserInteraction = touchStops };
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
		public void First_help_plays_once_per_session_or_once_per_installation()
		{
			var mode = FirstHelpMode.ONCE_PER_SESSION;
			BasicHelpItem first = null;
			Func<bool> start = () =>
			{
				StartHelpScene(m => { m.firstHelpMode = mode; m.firstHelpTime = 2f; }, m =>
				{
					first = Item("FirstHelp", null, false);
					m.firstHelpList = new List<AbstractHelpItem> { first };
				});
				EngineHost.RunSeconds(1f);
				return first.IsPlaying();
			};
			Assert.True(start());
			EngineHost.RunSeconds(1.5f);
			Assert.False(first.IsPlaying());

			GameManager.Instance.LoadLevel("Help");
			EngineHost.RunUntil(() => !GameManager.Instance.isLoading, 5f);
			EngineHost.RunSeconds(1f);
			Assert.False(first.IsPlaying());
			Restart();
			Assert.True(start());

			mode = FirstHelpMode.ONCE_PER_INSTALLATION;
			Restart();
			Assert.True(start());
			Restart();
			Assert.False(start());
			NoExceptions();
		}

		[Fact]
		public void Drag_help_plays_while_dragging_and_its_items_go_once_the_zone_is_finished()
		{
			BasicHelpItem help = null;
			ActionZone zone = null;
			StartHelpScene(null, m =>
			{
				GameScenes.MakeCamera().gameObject.AddComponent<Physics2DRaycaster>();
				GameScenes.Make<EventSystem>("EventSystem");
				help = Item("DragHelp", "drag");
				GameScenes.Make<ActionObjectDragFollow>("Tool", null, t =>
				{
					t.gameObject.AddComponent<BoxCollider2D>();
					t.gameObject.AddComponent<OnDragHelpTrigger>().groupId = "drag";
				});
				zone = GameScenes.Make<ActionZone>("Zone", null, z =>
				{
					z.transform.position = new Vector3(4, 0, 0);
					z.gameObject.AddComponent<OnFinishedActionZoneHelpDeactivator>().helpIdList = new List<string> { "DragHelp" };
				});
			});
			var cam = Camera.main;
			Vector2 from = cam.WorldToScreenPoint(Vector3.zero), to = cam.WorldToScreenPoint(new Vector3(3, 0, 0));
			Func<bool> dragAndHold = () =>
			{
				EngineHost.PointerDown(from);
				for (int i = 1; i <= 5; i++) EngineHost.PointerMove(Vector2.Lerp(from, to, i / 5f));
				EngineHost.Step(8);
				bool playing = help.IsPlaying();
				EngineHost.PointerUp(to);
				EngineHost.RunSeconds(1.5f);
				return playing;
			};

			Assert.True(dragAndHold());
			Assert.False(help.IsPlaying());
			Assert.False(help.gameObject.activeSelf);

			zone.isFinished = true;
			EngineHost.Step();
			Assert.False(dragAndHold());
			NoExceptions();
		}
	}
}
