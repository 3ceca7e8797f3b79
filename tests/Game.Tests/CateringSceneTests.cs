/*
 * Plays the catering scene through: it seats a mommy and a baby at each of two tables, lets one
 * client wait unserved until it gets angry, then serves three waiting clients in turn. Each meal
 * is followed by solving its pop-up, either a puzzle or a recipe, by dragging pieces. The test
 * ends once the scene reaches its finish state and Home loads. Random is seeded, so the meal
 * requests and pop-up kinds repeat on every run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class CateringSceneTests : AppTest
	{
		static Vector2 OnScreen(Component c) { return Camera.main.WorldToScreenPoint(c.transform.position); }

		/// <summary>
		/// Taps the table, then one mommy and one baby by screen position, then OK.
		/// </summary>
		static void Seat(int table, Vector2 mommy, Vector2 baby)
		{
			EngineHost.Tap(GameScenes.CateringTables[table]);
			EngineHost.Tap(mommy);
			EngineHost.Tap(baby);
			EngineHost.Tap(GameScenes.CateringOk);
		}

		// Each piece of the opened pop-up dragged onto its slot, or each ingredient of the drawn recipe into the blender.
		static string Solve()
		{
			var popup = Find<PopupActivity>();
			// A recipe sends every allowed ingredient to its single blender zone, while a puzzle
			// pairs each zone with its first allowed piece; the casts to ActionZone give both
			// branches the same tuple type.
			var drops = popup is PopupRecipe recipe ? recipe.blenderZone.allowedActionObjects.Select(t => (t, (ActionZone)recipe.blenderZone)).ToArray()
				: ((PopupPuzzle)popup).puzzleZones.Select(z => (z.allowedActionObjects[0], (ActionZone)z)).ToArray();
			foreach (var (type, zone) in drops)
			{
				Assert.False(popup.IsFinished);
				var piece = popup.GetComponentsInChildren<ActionObjectCollision>().First(p => p.type == type);
				EngineHost.Drag(OnScreen(piece), OnScreen(zone));
				EngineHost.RunSeconds(1);
				// After going in, an ingredient is no longer allowed in the blender.
				if (popup is PopupRecipe) Assert.False(zone.IsAllowedActionObject(piece));   // an ingredient goes in once
			}
			Assert.True(popup.IsFinished);
			// The pop-up type name is returned so the test can check that both kinds appeared.
			return popup.GetType().Name;
		}

		[Fact]
		public void Clients_seated_at_each_table_ask_for_random_meals_get_angry_unserved_and_eat_after_the_pop_up_until_the_scene_is_won()
		{
			PersistenceManager.SaveBool("com.elvetec.mnb3.catering", true);   // the scene bought: the second mommy and baby are locked items
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_CATERING);
			UnityEngine.Random.InitState(7);
			var scene = Scene<CateringScene>();
			var setup = scene.setup;
			var tables = setup.tableControllers;
			Assert.IsType<CateringSelectionState>(scene.currentState);

			Seat(0, new Vector2(790, 460), new Vector2(490, 260));
			Assert.Equal(new[] { "Mommy2(Clone)", "Baby1(Clone)" }, tables[0].clientViews.Select(v => v.name));
			Assert.Same(tables[0].babyPlaceholder, tables[0].clientViews[1].transform.parent);
			// With the first table filled, the second glows and the scene stays in selection until
			// both are seated.
			Assert.True(tables[1].animator.GetBool("Glow"));
			Assert.IsType<CateringSelectionState>(scene.currentState);
			Seat(1, new Vector2(490, 460), new Vector2(790, 260));
			Assert.Equal(new[] { "Mommy1(Clone)", "Baby2(Clone)" }, tables[1].clientViews.Select(v => v.name));
			Assert.IsType<CateringServingState>(scene.currentState);

			// Unserved for ten seconds, the client the meal is for gets angry; its table is free again once the anger has played.
			Assert.True(EngineHost.RunUntil(() => tables.Any(t => t.State == ClientState.WAITING), 2f));
			var angry = tables.First(t => t.State == ClientState.WAITING);
			Assert.True(angry.requestView.content.gameObject.activeSelf);
			// 10.1 s covers the ten-second wait plus a margin.
			Assert.True(EngineHost.RunUntil(() => angry.State == ClientState.ANGRY, 10.1f));
			// The trigger is looked up on the mommy view (index 0) or the baby view (index 1),
			// whichever the meal is for.
			Assert.Contains("Angry", angry.clientViews[angry.GetExpectedMeal().clientType == ClientType.MOMMY ? 0 : 1].animator.firedTriggers);
			Assert.True(EngineHost.RunUntil(() => angry.State == ClientState.IDLE, 1.1f));

			var solved = new List<string>();
			for (int served = 1; served <= 3; served++)
			{
				Assert.True(EngineHost.RunUntil(() => tables.Any(t => t.State == ClientState.WAITING), 4f));
				int i = Array.FindIndex(tables, t => t.State == ClientState.WAITING);
				// Porridge goes to a mommy and the bottle to a baby, dragged onto the waiting
				// table.
				EngineHost.Drag(tables[i].GetExpectedMeal().clientType == ClientType.MOMMY ? GameScenes.CateringPorridge : GameScenes.CateringBottle, GameScenes.CateringTables[i]);
				Assert.True(EngineHost.RunUntil(() => Find<PopupActivity>() != null, 1f));
				EngineHost.RunSeconds(1);
				EngineHost.Drag(GameScenes.CateringPorridge, new Vector2(640, 360));   // the pop-up's background takes it: no copy
				// An empty placeholder shows that the drag onto the pop-up left no copy behind.
				Assert.Equal(0, setup.foodScrollController.dragPlaceholder.childCount);
				solved.Add(Solve());
				Assert.True(EngineHost.RunUntil(() => Find<PopupActivity>() == null, 4f));
				Assert.Equal(served < 3 ? ClientState.EATING : ClientState.IDLE, tables[i].State);   // the last one: the restaurant is reset
				// Progress rises by a third per served client: 33.33, 66.67, then 100.
				Assert.Equal(100f * served / 3, setup.progressBar.targetValue, 3);
			}
			Assert.Equal(new[] { "PopupPuzzle", "PopupRecipe" }, solved.Distinct().OrderBy(s => s));
			Assert.IsType<CateringFinishState>(scene.currentState);
			Assert.True(setup.progressBarAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeartLigth"));
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			Assert.Equal(10, Scene<AppScene>().userDataController.GetUserPendingPoints(ScenesDefinitions.SCENE_CATERING));
			NoExceptions();
		}
	}
}
