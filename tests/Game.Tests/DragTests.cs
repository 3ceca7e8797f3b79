using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class DragTests : GameTest
	{
		// Zones and objects of a scene, each reporting what the framework asked of it.
		class RecordingZone : ActionZoneCollision
		{
			public readonly List<string> log = new List<string>();
			public override void DoActionWithActionObject(ActionObject actionObject) { log.Add("take " + actionObject.name); }
			public override void DoActionWithNotAllowedActionObject(ActionObject actionObject) { log.Add("refuse " + actionObject.name); }
		}
		class CountingDragZone : ActionZoneDrag
		{
			public int actions;
			public override void DoAction() { actions++; }
		}
		class CountingTap : ActionObjectTap
		{
			public int taps;
			protected override void DoTap() { taps++; }
		}

		static void MakeWorld()
		{
			GameScenes.MakeCamera().gameObject.AddComponent<Physics2DRaycaster>();
			GameScenes.Make<EventSystem>("EventSystem");
		}

		static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

		static RecordingZone Zone(string name, Vector3 position, ActionObjectType allowed, bool releaseRequired)
		{
			return GameScenes.Make<RecordingZone>(name, null, z =>
			{
				z.transform.position = position;
				z.allowedActionObjects = new[] { allowed };
				z.releaseRequired = releaseRequired;
				var box = z.gameObject.AddComponent<BoxCollider2D>();
				box.size = new Vector2(2, 2);
				box.isTrigger = true;
			});
		}

		static void Hold(Vector3 from, Vector3 to)
		{
			EngineHost.PointerDown(OnScreen(from));
			for (int i = 1; i <= 10; i++) EngineHost.PointerMove(OnScreen(Vector3.Lerp(from, to, i / 10f)));
			EngineHost.RunSeconds(0.6f);
		}

		static void Release(Vector3 at)
		{
			EngineHost.PointerUp(OnScreen(at));
			EngineHost.Step(2);
		}

		[Fact]
		public void Dragged_object_follows_the_pointer_and_zones_take_it_on_release_or_on_enter_or_send_it_back()
		{
			ActionObjectCollision gel = null;
			RecordingZone onRelease = null, onEnter = null, refusing = null;
			EngineHost.MakeObjects(() =>
			{
				MakeWorld();
				gel = GameScenes.Make<ActionObjectCollision>("Gel", null, g =>
				{
					g.type = ActionObjectType.GEL;
					g.transform.position = new Vector3(-6, 0, 0);
					g.gameObject.AddComponent<BoxCollider2D>();
					g.gameObject.AddComponent<Rigidbody2D>();
				});
				onRelease = Zone("OnRelease", Vector3.zero, ActionObjectType.GEL, true);
				onEnter = Zone("OnEnter", new Vector3(0, 3.5f, 0), ActionObjectType.GEL, false);
				refusing = Zone("Refusing", new Vector3(-6, -3.5f, 0), ActionObjectType.COMB, true);
			});
			EngineHost.Step();
			var home = gel.transform.position;

			Hold(home, Vector3.zero);
			// It keeps its offset from the pointer where the drag began (the first move, 0.6 units on).
			Assert.Equal(-0.6f, gel.transform.position.x, 2);
			Assert.Empty(onRelease.log);
			Release(Vector3.zero);
			Assert.Equal(new[] { "take Gel" }, onRelease.log);
			EngineHost.RunSeconds(1f);
			Assert.Equal(home, gel.transform.position);

			Hold(home, onEnter.transform.position);
			Assert.Equal(new[] { "take Gel" }, onEnter.log);
			Release(onEnter.transform.position);
			EngineHost.RunSeconds(1f);

			Hold(home, refusing.transform.position);
			Release(refusing.transform.position);
			Assert.Equal(new[] { "refuse Gel" }, refusing.log);
			EngineHost.RunSeconds(1f);
			Assert.Equal(home, gel.transform.position);
			Assert.Single(onRelease.log);
			Assert.Single(onEnter.log);
			NoExceptions();
		}

		[Fact]
		public void Drag_zone_acts_once_per_distance_dragged_in_its_direction_only()
		{
			CountingDragZone zone = null;
			EngineHost.MakeObjects(() =>
			{
				MakeWorld();
				zone = GameScenes.Make<CountingDragZone>("Swipe", null, z =>
				{
					z.direction = Direction2D.RIGHT;
					z.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
				});
			});
			EngineHost.Step();

			// The trigger distance is half the collider's width: 2 units; 6.6 units to the right, measured from the first move.
			EngineHost.Drag(OnScreen(new Vector3(-1.5f, 0, 0)), OnScreen(new Vector3(5.7f, 0, 0)), 12);
			Assert.Equal(2, zone.actions);
			EngineHost.Drag(OnScreen(new Vector3(1.5f, 0, 0)), OnScreen(new Vector3(-6f, 0, 0)), 12);
			Assert.Equal(2, zone.actions);
			NoExceptions();
		}

		[Fact]
		public void Tap_object_taps_on_a_short_press_only()
		{
			CountingTap tap = null;
			EngineHost.MakeObjects(() =>
			{
				MakeWorld();
				tap = GameScenes.Make<CountingTap>("Wardrobe", null, t => t.gameObject.AddComponent<BoxCollider2D>());
			});
			EngineHost.Step();

			EngineHost.Tap(OnScreen(Vector3.zero));
			Assert.Equal(1, tap.taps);
			EngineHost.PointerDown(OnScreen(Vector3.zero));
			EngineHost.RunSeconds(1.5f);
			EngineHost.PointerUp(OnScreen(Vector3.zero));
			EngineHost.Step(2);
			Assert.Equal(1, tap.taps);
			Assert.Equal(ActionObjectTap.ActionObjectTapState.IDLE, tap.state);
			NoExceptions();
		}

		[Fact]
		public void Scroll_rebuilt_from_prefabs_lays_out_its_items_and_recycles_them_at_its_ends()
		{
			RectTransform content = null;
			KidergartenScroll scroll = null;
			EngineHost.MakeObjects(() =>
			{
				GameScenes.Make<EventSystem>("EventSystem");
				var canvas = GameScenes.Make<Canvas>("Canvas");
				canvas.gameObject.AddComponent<GraphicRaycaster>();
				var view = GameScenes.Make<Image>("Scroll", canvas.transform, i => i.rectTransform.sizeDelta = new Vector2(400, 100));
				content = GameScenes.Make<RectTransform>("Content", view.transform, r => r.sizeDelta = new Vector2(670, 100));
				var rect = view.gameObject.AddComponent<ScrollRect>();
				rect.content = content;
				rect.vertical = false;
				rect.inertia = false;
				rect.movementType = ScrollRect.MovementType.Unrestricted;
				scroll = view.gameObject.AddComponent<KidergartenScroll>();
				scroll.content = content;
				scroll.padding = 10;
			});
			EngineHost.Step();
			var prefab = EngineHost.MakePrefab("Item", go => go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100));
			var items = new List<RectTransform>();
			for (int i = 0; i < 6; i++)
			{
				var item = Object.Instantiate(prefab);
				item.transform.SetParent(content, false);
				items.Add((RectTransform)item.transform);
			}
			scroll.InternalSetChildRectTransforms();
			scroll.RepositionScrollElements();
			EngineHost.Step();
			for (int i = 0; i < 6; i++) Assert.Equal(-275f + 110f * i, items[i].anchoredPosition.x, 3);

			// 180 px to the left (the first 20 px start the drag): the first item has left the view and goes after the last.
			var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			EngineHost.Drag(centre + new Vector2(150, 0), centre + new Vector2(-50, 0), 10);
			Assert.Equal(-180f, content.anchoredPosition.x, 3);
			Assert.Equal(items[5].anchoredPosition.x + 110f, items[0].anchoredPosition.x, 3);
			Assert.Equal(-165f, items[1].anchoredPosition.x, 3);

			// 360 px back to the right: the first item comes back before the second, then the last one before it.
			EngineHost.Drag(centre + new Vector2(-150, 0), centre + new Vector2(250, 0), 10);
			Assert.Equal(180f, content.anchoredPosition.x, 3);
			Assert.Equal(-275f, items[0].anchoredPosition.x, 3);
			Assert.Equal(-385f, items[5].anchoredPosition.x, 3);
			NoExceptions();
		}
	}
}
