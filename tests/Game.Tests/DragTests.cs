using System;
using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using GameAnalyticsSDK.Wrapper;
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
		// The activity's zone (each activity has its own), reporting what the framework asked of it.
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

		AppActionObjectController controller;
		RectTransform content;

		// An activity scene as its scene file holds it: camera, event system, a camera canvas with the tool scroll and the drag
		// placeholder and the scroll's controller; the scroll is then rebuilt from six item prefabs.
		List<RectTransform> StartActivity(Action<GameObject> item, Action more = null)
		{
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_KINDERGARTEN, () =>
			{
				var cam = GameScenes.MakeCamera();
				cam.gameObject.AddComponent<Physics2DRaycaster>();
				GameScenes.Make<EventSystem>("EventSystem");
				var canvas = GameScenes.Make<Canvas>("Canvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; c.planeDistance = 10; });
				canvas.gameObject.AddComponent<GraphicRaycaster>();
				var scroll = GameScenes.MakeToolScroll(canvas.transform);
				content = scroll.content;
				controller = GameScenes.Make<AppActionObjectController>("Tools", null, c => { c.scroll = scroll; c.dragPlaceholder = GameScenes.Make<RectTransform>("DragPlaceholder", canvas.transform); });
				more?.Invoke();
			});
			EngineHost.LoadScene(ScenesDefinitions.SCENE_KINDERGARTEN, () => { GameScenes.Make<GameManager>("GameManager"); GameScenes.MakeAnalyticsManager(); });
			EngineHost.Step();
			var prefab = EngineHost.MakePrefab("Item", go =>
			{
				go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
				item(go);
				go.AddComponent<SendEvent2ScrollRect>();
			});
			controller.RebuildScroll(Enumerable.Repeat(prefab, 6).ToList());
			Assert.True(EngineHost.RunUntil(() => !controller.rebuilding, 1f));
			EngineHost.Step();
			return controller.actionObjects.Select(a => (RectTransform)a.transform).ToList();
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

		[Fact]
		public void Scroll_rebuilt_from_prefabs_lays_out_its_items_and_recycles_them_at_its_ends()
		{
			var items = StartActivity(go => go.AddComponent<AppActionObjectTap>());
			for (int i = 0; i < 6; i++) Assert.Equal(-275f + 110f * i, items[i].anchoredPosition.x, 3);

			// A drag on an item scrolls (the item hands it to the ScrollRect): 190 px to the left, followed from the first move
			// (19 px on, past the 10 px threshold). The first item has left the view and goes after the last.
			Vector2 at = OnScreen(items[2].position);
			EngineHost.Drag(at, at - new Vector2(190, 0), 10);
			Assert.Equal(-171f, content.anchoredPosition.x, 3);
			Assert.Equal(items[5].anchoredPosition.x + 110f, items[0].anchoredPosition.x, 3);

			// 360 px back to the right: the first item comes back before the second, then the last one before it.
			at = OnScreen(items[2].position);
			EngineHost.Drag(at, at + new Vector2(400, 0), 10);
			Assert.Equal(189f, content.anchoredPosition.x, 3);
			Assert.Equal(-275f, items[0].anchoredPosition.x, 3);
			Assert.Equal(-385f, items[5].anchoredPosition.x, 3);
			NoExceptions();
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
			EngineHost.RunSeconds(1f);
		}

		[Fact]
		public void Item_dragged_up_from_the_scroll_sends_a_clone_that_zones_take_on_release_or_on_enter_or_send_back()
		{
			RecordingZone onRelease = null, onEnter = null, refusing = null;
			var items = StartActivity(go =>
			{
				var source = go.AddComponent<AppActionObjectInstantiate>();
				source.direction = Direction2D.UP;
				source.directionOffset = 45;
				go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
				source.prefab = EngineHost.MakePrefab("Gel", clone =>
				{
					clone.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
					clone.AddComponent<AppActionObjectCollision>().type = ActionObjectType.GEL;
					clone.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
					clone.AddComponent<Rigidbody2D>();
				});
			});
			var item = items[2];
			var home = item.position;
			// Zones straight above the items (a slanted drag would also slide the scroll, which takes the drag too).
			EngineHost.MakeObjects(() =>
			{
				onRelease = Zone("OnRelease", new Vector3(home.x, 0, 0), ActionObjectType.GEL, true);
				onEnter = Zone("OnEnter", new Vector3(home.x, 3.5f, 0), ActionObjectType.GEL, false);
				refusing = Zone("Refusing", new Vector3(items[0].position.x, 0, 0), ActionObjectType.COMB, true);
			});

			Hold(home, onRelease.transform.position);
			var clone = Find<AppActionObjectCollision>();
			Assert.False(item.GetComponent<Image>().enabled);
			// The clone follows the pointer at its offset from where the drag began (the first move, a tenth of the way up).
			Assert.Equal(home.y * 0.1f, clone.transform.position.y, 2);
			Assert.Empty(onRelease.log);
			Release(onRelease.transform.position);
			Assert.Equal(new[] { "take Gel(Clone)" }, onRelease.log);
			Assert.Null(Find<AppActionObjectCollision>());
			Assert.True(item.GetComponent<Image>().enabled);

			Hold(home, onEnter.transform.position);
			Assert.Equal(new[] { "take Gel(Clone)" }, onEnter.log);
			Release(onEnter.transform.position);

			Hold(items[0].position, refusing.transform.position);
			Release(refusing.transform.position);
			Assert.Equal(new[] { "refuse Gel(Clone)" }, refusing.log);
			Assert.Null(Find<AppActionObjectCollision>());
			Assert.Single(onRelease.log);
			Assert.Single(onEnter.log);
			// Each zone that took the item tracked its use.
			Assert.Equal(2, GA_Wrapper.Recorded.Count(e => e.ToString() == "Resource(Sink, ingame, 1, Item, Gel(Clone))"));
			NoExceptions();
		}

		[Fact]
		public void Tap_on_a_scroll_item_reaches_the_receiver_zone_on_a_short_press_only()
		{
			RecordingZone wardrobe = null;
			var items = StartActivity(go => go.AddComponent<AppActionObjectTap>().typeOfValidation = AppActionObjectTap.TypeOfBehavoir.TIME,
				() => controller.receiverActionZone = wardrobe = Zone("Wardrobe", new Vector3(0, 2, 0), ActionObjectType.GEL, true));
			var at = OnScreen(items[1].position);

			EngineHost.Tap(at);
			Assert.Equal(new[] { "take Item(Clone)" }, wardrobe.log);
			EngineHost.PointerDown(at);
			EngineHost.RunSeconds(1.5f);
			EngineHost.PointerUp(at);
			EngineHost.Step(2);
			Assert.Single(wardrobe.log);
			NoExceptions();
		}

		[Fact]
		public void Drag_zone_acts_once_per_distance_dragged_in_its_direction_only()
		{
			CountingDragZone zone = null;
			EngineHost.MakeObjects(() =>
			{
				GameScenes.MakeCamera().gameObject.AddComponent<Physics2DRaycaster>();
				GameScenes.Make<EventSystem>("EventSystem");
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
	}
}
