using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class CateringTests : GameTest
	{
		[Fact]
		public void Recipe_popup_closes_once_each_drawn_ingredient_is_in_the_blender_and_a_repeated_one_is_refused()
		{
			var kinds = new[] { ActionObjectType.FRUITPLATE, ActionObjectType.PORRIDGEPLATE, ActionObjectType.FEEDINGBOTTLE };
			PopupRecipe popup = null;
			EngineHost.MakeObjects(() =>
			{
				var blender = GameScenes.Make<BoxCollider2D>("Blender", null, b => b.isTrigger = true).gameObject.AddComponent<ActionZoneBlender>();
				popup = GameScenes.Make<PopupRecipe>("PopupRecipe", null, p =>
				{
					p.blenderZone = blender;
					p.recipeIngredientCount = 2;
					p.closeDelay = 0.5f;
					p.recipeImages = new[] { GameScenes.Make<Image>("Image1", p.transform), GameScenes.Make<Image>("Image2", p.transform) };
					p.ingredients = kinds.Select(k => EngineHost.MakeAsset<IngredientAsset>(a => a.actionObjectType = k)).ToArray();
				});
				blender.OnIngredientReceived.AddListener(popup.DoCheckCompletion);
			});
			int closed = 0;
			popup.OnClosed.AddListener(() => closed++);
			EngineHost.Step();

			ActionZoneBlender zone = popup.blenderZone;
			ActionObject[] recipe = zone.allowedActionObjects.Select(t => GameScenes.Make<ActionObject>(t.ToString(), null, o => o.type = t)).ToArray();
			Assert.Equal(2, recipe.Select(o => o.type).Distinct().Count());

			zone.DoActionWithActionObject(recipe[0]);
			Assert.False(zone.IsAllowedActionObject(recipe[0]));
			Assert.False(popup.IsFinished);
			EngineHost.RunSeconds(1);
			Assert.Equal(0, closed);

			Assert.True(zone.IsAllowedActionObject(recipe[1]));
			zone.DoActionWithActionObject(recipe[1]);
			Assert.True(popup.IsFinished);
			EngineHost.RunSeconds(1);
			Assert.Equal(1, closed);
			NoExceptions();
		}
	}
}
