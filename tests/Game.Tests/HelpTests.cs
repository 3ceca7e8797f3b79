using System;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class HelpTests : GameTest
	{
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
		public void Timed_help_groups_play_stop_and_repeat_by_their_timers_and_a_touch_stops_them()
		{
			BasicHelpItem timed = null, touched = null;
			StartHelpScene(m => m.helpGroupTemporizedConfigurations = new List<HelpGroupTimeConfiguration>
			{
				new HelpGroupTimeConfiguration { groupId = "timed", configuration = Timed(1f, 2f, 3f, 2, false) },
				new HelpGroupTimeConfiguration { groupId = "touch", configuration = Timed(0f, -1f, -1f, -1, true) },
			}, m =>
			{
				timed = Item("TimedHelp", "timed");
				touched = Item("TouchHelp", "touch", false);
				foreach (var group in new[] { "timed", "touch" })
					GameScenes.Make<ActionZone>("Zone-" + group, null, z =>
					{
						z.gameObject.AddComponent<BoxCollider2D>();
						z.gameObject.AddComponent<OnNotFinishedActionZoneHelpTrigger>().groupId = group;
					});
			});

			var seen = new List<bool>();
			foreach (var seconds in new[] { 0.5f, 1.5f, 2f, 3f, 2f, 6f })
			{
				EngineHost.RunSeconds(seconds);
				seen.Add(timed.IsPlaying() && timed.gameObject.activeSelf);
			}
			// Plays at 1 s, stops at 3 s, plays again at 6 s, stops for good at 8 s (two repetitions).
			Assert.Equal(new[] { false, true, false, true, false, false }, seen);

			Assert.True(touched.IsPlaying());
			EngineHost.PointerDown(new Vector2(10, 10));
			EngineHost.Step();
			EngineHost.PointerUp(new Vector2(10, 10));
			EngineHost.RunSeconds(3f);
			Assert.False(touched.IsPlaying());
			Assert.False(touched.gameObject.activeSelf);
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
