using System.Linq;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DragTests : AppTest
	{
		[Fact]
		public void Scroll_rebuilt_from_prefabs_lays_out_its_items_and_recycles_them_at_its_ends()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_KINDERGARTEN);
			var scene = Scene<KindergartenScene>();
			var tools = (AppActionObjectController)scene.ScrollManager;
			Assert.True(EngineHost.RunUntil(() => scene.currentState is KindertgardenBathroomState && !tools.rebuilding && tools.actionObjects.Count == 3, 5f));
			var items = tools.actionObjects.Select(a => (RectTransform)a.transform).ToList();
			// The bath's three tools laid 110 px apart from -275 in the 400 px view: the first, out of the view, goes after the last.
			Assert.Equal(-165f, items[1].anchoredPosition.x, 3);
			Assert.Equal(-55f, items[2].anchoredPosition.x, 3);
			Assert.Equal(55f, items[0].anchoredPosition.x, 3);

			// A drag on an item scrolls (the item hands it to the ScrollRect): 190 px to the left, followed from the first move
			// (19 px on, past the 10 px threshold). The second item has left the view and goes after the first.
			Vector2 at = Camera.main.WorldToScreenPoint(items[2].position);
			EngineHost.Drag(at, at - new Vector2(190, 0), 10);
			Assert.Equal(-171f, tools.scroll.content.anchoredPosition.x, 3);
			Assert.Equal(165f, items[1].anchoredPosition.x, 3);

			// 540 px back to the right (600 less the first move): the second item comes back before the third, then the first before
			// it, then the third before the first.
			at = Camera.main.WorldToScreenPoint(items[0].position);
			EngineHost.Drag(at, at + new Vector2(600, 0), 10);
			Assert.Equal(369f, tools.scroll.content.anchoredPosition.x, 3);
			Assert.Equal(new[] { -275f, -165f, -385f }, items.Select(i => i.anchoredPosition.x));
			NoExceptions();
		}
	}
}
