using com.CYNORIX.PopUpsManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// Fame objects FameObject01..12 are 2x2 world units in a row at x = -7.5, -4.5 ... 25.5, y = 0; the camera pans x from 0 to 18
		static float FameObjectX(int i) { return -7.5f + 3 * i; }

		/// Screen point of fame object i (0-based) with the camera at x: (100 - 72 x, 360), (316 - 72 x, 360) ...
		public static Vector2 FameObjectScreen(int i, float cameraX = 0) { return new Vector2(640 + 72 * (FameObjectX(i) - cameraX), 360); }

		/// Purchase pop-up buttons on screen: OK (520, 160), Cancel (760, 160).
		public static readonly Vector2 FameOk = new Vector2(520, 160), FameCancel = new Vector2(760, 160);

		// Hall of Fame: the gallery of fame objects (locked, unlocked, price) under a panning camera, the girls, the scene's own purchase
		// pop-up source, its audio and the top menu.
		static void MakeHallOfFame()
		{
			var scene = MakeAppScene<HallOfFameScene, HallOfFameInitState>(ScenesDefinitions.SCENE_HALLOFFAME, PurchaseDefs.SCENE_HALLOFFAME, PurchasePopupDefs.SCENE_HALLOFFAME);
			scene.initialState.nextState = Make<HallOfFameGameState>("GameState", scene.transform);
			scene.initAudioId = "Fame_Intro";
			scene.timeBeforeInitAudio = 1f;
			scene.timeGoHome = 1f;
			var cam = scene.sceneCamera;
			cam.gameObject.AddComponent<Physics2DRaycaster>();
			scene.camera = cam.gameObject.AddComponent<TouchCameraControl>();
			scene.camera._camera = cam;
			scene.camera.moveUnitsPerScreen = new Vector2(1280 / 72f, 10f);
			scene.camera.movementMin = Make<Transform>("PanMin");
			scene.camera.movementMax = Make<Transform>("PanMax");
			scene.camera.movementMax.position = new Vector3(18, 0, 0);

			var audio = Make<AudioManagerPerScene>("SceneAudio");
			foreach (var id in new[] { "Fame_Intro", "Fame_Select", "No_Points", "Fame_Purchase" })
				Make<PlayAudioId>(id, audio.transform, p => { p.audioId = id; p.clip = Clip(id, 1f); });
			scene.audioConfig = audio;

			var popups = Make<Canvas>("PopUpsCanvas", null, c => c.sortingOrder = 50);
			popups.gameObject.AddComponent<GraphicRaycaster>();
			var manager = Make<HallOfFameActionObjectManager>("FameObjects", null, m =>
			{
				m.popupSource = Make<PopUpsSource>("PopUps", popups.transform, s => s.popUps = new[] { PopupAsset(AppPopupDefs.POPUP_HALLOFFAME_PURCHASE, FamePurchasePopup()) });
				m.cameraControl = scene.camera;
				m.audioIdOnSelectPurchase = "Fame_Select";
				m.audioIdOnSelectNoPoints = "No_Points";
				m.audioIdOnPurchase = "Fame_Purchase";
			});
			scene.fameObjectsManager = manager;
			for (int i = 0; i < AppDefinitions.NUMBER_OF_HALLOFFAMES_OBJECTS; i++)
			{
				string id = "FameObject" + (i + 1).ToString("00");
				var setup = Make<HallOfFameFameObjectSetup>(id, manager.transform);
				var go = setup.gameObject;
				go.transform.position = new Vector3(FameObjectX(i), 0, 0);
				go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
				setup.sprites = new[] { go.AddComponent<SpriteRenderer>() };
				setup.animator = go.AddComponent<Animator>();
				setup.actionObject = go.AddComponent<HallOfFameActionObjectTap>();
				setup.actionObject.manager = manager;
				setup.data = go.AddComponent<HallOfFameFameObjectData>();
				setup.data.id = id;
				setup.data.description = "Fame object " + (i + 1);
				setup.data.prefab = EngineHost.MakePrefab(id + "Preview", p => { p.AddComponent<SpriteRenderer>(); p.AddComponent<HallOfFameFameObjectSetup>().animator = p.AddComponent<Animator>(); });
				var prize = Make<TextMesh>("Prize", go.transform);
				prize.transform.localPosition = new Vector3(0, -1.3f, 0);
				setup.prizeText = prize;
				setup.animatorPrize = prize.gameObject.AddComponent<Animator>();
			}

			var girls = Make<HallOfFameGirlsTap>("Girls", null, g => g.animState = "Dance");
			girls.transform.position = new Vector3(0, 3, 0);
			girls.gameObject.AddComponent<Animator>();
			girls.gameObject.AddComponent<SpriteRenderer>();
			girls.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);

			MakeMenuTop(MakeCanvas(), scene, true, null);
			MakeHallOfFameHelp(scene, manager.transform.GetChild(0).gameObject);
		}

		// The purchase pop-up: header, preview placeholder, price, OK and Cancel; its animator hides the buttons during the buy animation.
		static PopupFamePurchase FamePurchasePopup()
		{
			PopupFamePurchase popup = null;
			EngineHost.MakePrefab("PopupFamePurchase", go =>
			{
				popup = PopupRoot<PopupFamePurchase>("PopupFamePurchase", go, AppPopupDefs.POPUP_HALLOFFAME_PURCHASE);
				popup.headerTxt = UiBox<Text>("Header", go.transform, new Vector2(0, 250), new Vector2(600, 80));
				popup.objectPlaceholder = UiBox<RectTransform>("ObjectPlaceholder", go.transform, new Vector2(0, 60), new Vector2(300, 300));
				popup.prizeTxt = UiBox<Text>("Prize", go.transform, new Vector2(0, -100), new Vector2(200, 60));
				popup.uiAnimator = go.AddComponent<Animator>();
				popup.hideButtonsState = "HideButtons";
				UiButton("OK", go.transform, FameOk - Centre, popup.OnOkBtnClick);
				UiButton("Cancel", go.transform, FameCancel - Centre, popup.OnCancelBtnClick);
			});
			return popup;
		}

		// Hall of Fame's hint: a hand tapping the first fame object, three times, while the scene's initial state (which it keeps) runs.
		static void MakeHallOfFameHelp(HallOfFameScene scene, GameObject first)
		{
			var help = MakeHelpManager(scene, HelpTimes("Fame", 3, 2, 5, 3));
			HelpAnimated(help, "HelpFame", "Fame", first.transform.position, "Tap");
			HelpGroupInState(scene, scene.initialState, "Fame");
		}
	}
}
