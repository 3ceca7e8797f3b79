using System.Collections.Generic;
using System.Linq;
using com.Ralrotro.StateMachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// Catering on screen: tables at (352, 432) and (928, 432); the food scroll's porridge (490, 110) and bottle (790, 110);
		// pop-ups at the centre. Client selection: mommies (490, 460), (790, 460), babies (490, 260), (790, 260), OK (640, 130).
		// Puzzle (porridge): pieces (490, 260), (790, 260) into the slots above them (490, 460), (790, 460).
		// Recipe (bottle): ingredients (440, 230), (640, 230), (840, 230) into the blender (640, 460).
		public static readonly Vector2[] CateringTables = { new Vector2(352, 432), new Vector2(928, 432) };
		public static readonly Vector2 CateringPorridge = new Vector2(490, 110), CateringBottle = new Vector2(790, 110), CateringOk = new Vector2(640, 130);

		static void MakeCatering()
		{
			var scene = MakeAppScene<CateringScene, CateringInitState>(ScenesDefinitions.SCENE_CATERING, PurchaseDefs.SCENE_CATERING, PurchasePopupDefs.SCENE_CATERING);
			var selection = Make<CateringSelectionState>("SelectionState", scene.transform);
			var serving = Make<CateringServingState>("ServingState", scene.transform);
			scene.initialState.nextState = selection;
			selection.nextState = serving;
			serving.nextState = Make<CateringFinishState>("FinishState", scene.transform);
			scene.sceneCamera.gameObject.AddComponent<Physics2DRaycaster>();
			MakeActivityFrame(scene);

			// The game canvas, in front of the tables (5 units from the camera, the tables at 10).
			var canvas = Make<Canvas>("GameCanvas", null, c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = scene.sceneCamera; c.planeDistance = 5; }).transform;
			canvas.gameObject.AddComponent<GraphicRaycaster>();
			scene.popupPlaceholder = Make<RectTransform>("PopupPlaceholder", canvas);

			var setup = Make<CateringSetup>("Setup", scene.transform);
			scene.setup = setup;
			setup.clientAssets = new[] { "Mommy1", "Mommy2", "Baby1", "Baby2" }.Select(ClientOf).ToArray();
			setup.clientsAttendedToFinish = 3;   // as the game config's ClientsToAttends: the finish checks this count, requests stop at the config's
			var meals = new[] { Meal("Porridge", ActionObjectType.PORRIDGEPLATE, ClientType.MOMMY), Meal("Bottle", ActionObjectType.FEEDINGBOTTLE, ClientType.BABY) };

			// The food scroll: each meal an item that sends a copy when dragged.
			var food = Make<AppActionObjectController>("FoodScroll", canvas, c => c.clearActionObjectsOnStart = false);
			food.dragPlaceholder = Make<RectTransform>("DragPlaceholder", canvas);
			setup.foodScrollController = food;
			setup.foodScrollAnimator = food.gameObject.AddComponent<Animator>();
			for (int i = 0; i < meals.Length; i++)
			{
				var meal = meals[i];
				var item = UiBox<Image>(meal.id, food.transform, new Vector2(-150 + 300 * i, -250), new Vector2(100, 100));
				item.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
				var source = item.gameObject.AddComponent<AppActionObjectInstantiate>();
				source.manager = food;
				source.prefab = EngineHost.MakePrefab(meal.id, go =>
				{
					go.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
					go.AddComponent<AppActionObjectCollision>().type = meal.actionObjectType;
					go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
					go.AddComponent<Rigidbody2D>();
				});
				food.actionObjects.Add(source);
			}

			var bar = UiBox<RectTransform>("ProgressBar", canvas, new Vector2(0, 300), new Vector2(410, 30));
			setup.progressBar = bar.gameObject.AddComponent<ProgressBarController>();
			setup.progressBar.contentRect = bar;
			setup.progressBar.fillRect = UiBox<Image>("Fill", setup.progressBar.transform, Vector2.zero, new Vector2(400, 20)).rectTransform;
			setup.progressBarAnimator = setup.progressBar.gameObject.AddComponent<Animator>();

			var restaurant = Make<RestaurantController>("Restaurant", scene.transform, r =>
			{
				r.timeForFirstRandomClient = 1;
				r.timeBetweenRandomClient = 3;
				r.maxClientsWaiting = 2;
				r.popupPlaceholder = scene.popupPlaceholder;
				r.mealAssets = meals;
				r.popupSelection = ClientSelectionPopup();
				r.activityConfiguration = new[]
				{
					new PairAOTypePopupActivity { type = ActionObjectType.PORRIDGEPLATE, popupActivity = PuzzlePopup() },
					new PairAOTypePopupActivity { type = ActionObjectType.FEEDINGBOTTLE, popupActivity = RecipePopup() },
				};
			});
			setup.restaurantController = restaurant;
			setup.tableControllers = restaurant.tableControllers = new[] { Table("Table1", -4f), Table("Table2", 4f) };
			MakeCateringHelp(scene, food, restaurant);
			scene.popupPlaceholder.SetSiblingIndex(canvas.childCount);   // pop-ups in front of the game canvas's scroll and bar
		}

		// An activity pop-up's full-screen background, behind its pieces: as a modal pop-up, it takes the pointer from what is below.
		static void ModalBackground(GameObject popup)
		{
			popup.AddComponent<Image>();
			((RectTransform)popup.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		}

		static ClientAsset ClientOf(string id)
		{
			return EngineHost.MakeAsset<ClientAsset>(a =>
			{
				a.id = id;
				a.clientView = EngineHost.MakePrefab(id, go =>
				{
					go.AddComponent<SpriteRenderer>().sprite = BlankSprite(id);
					var view = go.AddComponent<ClientView>();
					view.animator = go.AddComponent<Animator>();
					foreach (var state in new[] { "Angry", "Eat", "Happy" }) view.animator.AddExitTransition(state, "Idle");
				}).GetComponent<ClientView>();
			});
		}

		static MealAsset Meal(string id, ActionObjectType type, ClientType client)
		{
			return EngineHost.MakeAsset<MealAsset>(m =>
			{
				m.id = id;
				m.actionObjectType = type;
				m.clientType = client;
				m.sprite = BlankSprite(id);
				m.mealPrefab = EngineHost.MakePrefab(id + "Meal", go => { go.AddComponent<SpriteRenderer>(); go.AddComponent<Animator>(); });
			});
		}

		// A table: tapped to seat its clients, a drop zone for the meals, placeholders and the request bubble with its clock.
		static TableController Table(string name, float x)
		{
			var table = Make<TableController>(name, null, t =>
			{
				t.transform.position = new Vector3(x, 1, 0);
				t.gameObject.AddComponent<SpriteRenderer>().sprite = BlankSprite(name);
				t.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 2.4f);
				t.sm = t.gameObject.AddComponent<StateMachine>();
				t.animator = t.gameObject.AddComponent<Animator>();
				t.selectionTapReceiver = t.gameObject.AddComponent<TapReceiver>();
				t.maxWaitingTime = 10;
			});
			table.mommyPlaceholder = Make<Transform>("Mommy", table.transform, p => p.localPosition = new Vector3(-0.8f, 0.6f, 0));
			table.babyPlaceholder = Make<Transform>("Baby", table.transform, p => p.localPosition = new Vector3(0.8f, 0.6f, 0));
			table.mealPlaceholder = Make<Transform>("Meal", table.transform);
			var zone = Make<BoxCollider2D>("DropZone", table.transform, b => { b.size = new Vector2(3, 2.4f); b.isTrigger = true; });
			table.actionZone = zone.gameObject.AddComponent<ClientActionZone>();
			table.actionZone.client = table;
			var request = Make<ClientRequestViewController>("Request", table.transform, r => r.transform.localPosition = new Vector3(0, 1.8f, 0));
			request.content = Make<Transform>("Content", request.transform);
			request.spriteRenderer = Make<SpriteRenderer>("Meal", request.content);
			request.clock = Make<ClockController>("Clock", request.content, c => c.sprite = c.gameObject.AddComponent<SpriteRenderer>());
			request.clock.sprite.sharedMaterial = new Material(Shader.Find("Sprites/Clock"));
			table.requestView = request;
			return table;
		}

		// Client selection: a mommy and a baby picked by tap; OK (shown once both are picked) closes it.
		static PopupClientSelection ClientSelectionPopup()
		{
			return EngineHost.MakePrefab("PopupClientSelection", go =>
			{
				go.AddComponent<RectTransform>();
				var popup = go.AddComponent<PopupClientSelection>();
				var confirm = go.AddComponent<ConfirmationControl>();
				var ok = UiButton("OK", go.transform, CateringOk - Centre, popup.Close);
				ok.gameObject.SetActive(false);
				confirm.itHasToAppear = ok.gameObject;
				confirm.mom = popup.mommySelector = Selector("Mommies", go.transform, confirm, 100, "Mommy1", "Mommy2");
				confirm.baby = popup.babySelector = Selector("Babies", go.transform, confirm, -100, "Baby1", "Baby2");
			}).GetComponent<PopupClientSelection>();
		}

		static SelectionActionObjectController Selector(string name, Transform parent, ConfirmationControl confirm, float y, params string[] ids)
		{
			var selector = Make<SelectionActionObjectController>(name, parent, s => s.confirmationControl = confirm);
			for (int i = 0; i < ids.Length; i++)
			{
				var image = UiBox<Image>(ids[i], selector.transform, new Vector2(-150 + 300 * i, y), new Vector2(120, 120));
				var item = image.gameObject.AddComponent<SelectionActionObjectTap>();
				item.manager = selector;
				item.selectionImage = UiBox<Image>("Selected", image.transform, Vector2.zero, new Vector2(130, 130));
				string id = ids[i];
				image.gameObject.AddComponent<DataToolConfigStatic>().toolConfigStatic = EngineHost.MakeAsset<ToolConfigStatic>(c => c.id = id);
				MakeCateringItemLock(image.gameObject, id);
				selector.actionObjects.Add(item);
			}
			return selector;
		}

		static Animator PopupAnimator(GameObject go)
		{
			var animator = go.AddComponent<Animator>();
			animator.SetStateLength("Open", 0.5f);
			animator.SetStateLength("Close", 0.5f);
			return animator;
		}

		// A draggable piece of a pop-up.
		static void Piece(string name, Transform parent, Vector2 position, ActionObjectType type)
		{
			var image = UiBox<Image>(name, parent, position, new Vector2(100, 100));
			image.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
			image.gameObject.AddComponent<Rigidbody2D>();
			image.gameObject.AddComponent<ActionObjectCollision>().type = type;
		}

		static T DropZone<T>(string name, Transform parent, Vector2 position, float size) where T : ActionZoneCollision
		{
			var image = UiBox<Image>(name, parent, position, new Vector2(size, size));
			var box = image.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(size, size);
			box.isTrigger = true;
			return image.gameObject.AddComponent<T>();
		}

		// Puzzle: each piece into the slot above it.
		static PopupPuzzle PuzzlePopup()
		{
			return EngineHost.MakePrefab("PopupPuzzle", go =>
			{
				go.AddComponent<RectTransform>();
				ModalBackground(go);
				var popup = go.AddComponent<PopupPuzzle>();
				popup.animator = PopupAnimator(go);
				var types = new[] { ActionObjectType.FORKBOY, ActionObjectType.FORKGIRL };
				popup.puzzleZones = new ActionZonePuzzle[types.Length];
				for (int i = 0; i < types.Length; i++)
				{
					var slot = popup.puzzleZones[i] = DropZone<ActionZonePuzzle>("Slot" + i, go.transform, new Vector2(-150 + 300 * i, 100), 120);
					slot.allowedActionObjects = new[] { types[i] };
					slot.OnFinished.AddPersistentListener(popup.DoCheckCompletion);
					Piece("Piece" + i, go.transform, new Vector2(-150 + 300 * i, -100), types[i]);
				}
			}).GetComponent<PopupPuzzle>();
		}

		// Recipe: two of the three ingredients (shown at the top) into the blender.
		static PopupRecipe RecipePopup()
		{
			return EngineHost.MakePrefab("PopupRecipe", go =>
			{
				go.AddComponent<RectTransform>();
				ModalBackground(go);
				var popup = go.AddComponent<PopupRecipe>();
				popup.animator = PopupAnimator(go);
				popup.recipeIngredientCount = 2;
				popup.blenderZone = DropZone<ActionZoneBlender>("Blender", go.transform, new Vector2(0, 100), 160);
				popup.blenderZone.OnIngredientReceived.AddPersistentListener(popup.DoCheckCompletion);
				popup.recipeImages = new[] { UiBox<Image>("Recipe0", go.transform, new Vector2(-350, 250), new Vector2(80, 80)), UiBox<Image>("Recipe1", go.transform, new Vector2(-250, 250), new Vector2(80, 80)) };
				var types = new[] { ActionObjectType.FRUITPLATE, ActionObjectType.FEEDINGBOTTLEBOY, ActionObjectType.FEEDINGBOTTLEGIRL };
				popup.ingredients = types.Select(t => EngineHost.MakeAsset<IngredientAsset>(a => { a.actionObjectType = t; a.sprite = BlankSprite(t.ToString()); })).ToArray();
				for (int i = 0; i < types.Length; i++) Piece(types[i].ToString(), go.transform, new Vector2(-200 + 200 * i, -130), types[i]);
			}).GetComponent<PopupRecipe>();
		}

		// Catering's hints: while clients are seated (the selection state names its group) a hand tapping the first table; a hand
		// from the food scroll to the first table until a meal is first touched (either item's first touch turns off both); while
		// the puzzle pop-up is open (at the pop-up place, its pieces in pixels) a hand from the first piece to its slot until that
		// slot is done, and in the recipe pop-up the blender.
		static void MakeCateringHelp(CateringScene scene, AppActionObjectController food, RestaurantController restaurant)
		{
			var help = MakeHelpManager(scene, HelpTimes("Table", 3, 2, 4), HelpTimes("Food", 8, 3, 6, -1, false), HelpTimes("Puzzle", 1, 3, 3), HelpTimes("Recipe", 1, 3, 3));
			var table = restaurant.tableControllers[0].transform;
			HelpAnimated(help, "HelpTable", "Table", table.position, "Tap");
			HelpGroupInState(scene, scene.initialState.nextState, "Table");
			HelpMove(help, "HelpFood", "Food", food.actionObjects[0].transform.position, table.position);
			var deactivator = food.gameObject.AddComponent<DeactivateGroupHelpTrigger>();
			deactivator.deactivatorHelpTriggers = new List<BasicHelpTrigger>();
			foreach (var item in food.actionObjects)
			{
				var trigger = item.gameObject.AddComponent<OnVisibleAndNotFirstPotentialDragHelpTrigger>();
				trigger.groupId = "Food";
				trigger.deactivator = deactivator;
				deactivator.deactivatorHelpTriggers.Add(trigger);
			}
			Vector3 PopUp(float x, float y) { return scene.popupPlaceholder.position + new Vector3(x, y, 0) / 72f; }
			HelpMove(help, "HelpPuzzle", "Puzzle", PopUp(-150, -100), PopUp(-150, 100));
			restaurant.activityConfiguration[0].popupActivity.GetComponent<PopupPuzzle>().puzzleZones[0].gameObject.AddComponent<OnEnableHelpTrigger>().groupId = "Puzzle";
			HelpAnimated(help, "HelpRecipe", "Recipe", PopUp(0, 100), "Pulse");
			restaurant.activityConfiguration[1].popupActivity.GetComponent<PopupRecipe>().blenderZone.gameObject.AddComponent<OnEnableHelpTrigger>().groupId = "Recipe";
		}

		// In the client selection, the second mommy and the second baby are the scene's product; the first ones stay free.
		static void MakeCateringItemLock(GameObject item, string id)
		{
			if (id.EndsWith("2")) MakeItemLock(item, new Vector2(120, 120), id, PurchaseDefs.SCENE_CATERING, PurchasePopupDefs.SCENE_CATERING);
		}
	}
}
