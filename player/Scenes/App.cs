using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// The game's own scenes: Splash (the first scene: the persistent objects and the back key), the title, Home and the activities.
		// Screen 1280x720; UI positions are from the screen centre (640, 360).
		static partial void RegisterAppScenes()
		{
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_SPLASH, () =>
			{
				MakeCamera();
				Make<SystemUIController_Android>("SystemUI").gameObject.AddComponent<DontDestroyOnLoadGameObject>();
			});
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_TITLE, () => MakeTitle());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_HOME, () => MakeHome());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_BABYSHOP, () => MakeBabyShop());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_DRESSUP, () => MakeDressup());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_BODYPAINT, () => MakeBodyPaint());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_KINDERGARTEN, () => MakeKindergarten());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_PHARMACY, () => MakePharmacy());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_CATERING, () => MakeCatering());
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_HALLOFFAME, () => MakeHallOfFame());
		}

		/// The Home buttons, left to right, as the activities they load.
		public static readonly string[] HomeButtonScenes = { ScenesDefinitions.SCENE_BABYSHOP, ScenesDefinitions.SCENE_DRESSUP, ScenesDefinitions.SCENE_BODYPAINT,
			ScenesDefinitions.SCENE_KINDERGARTEN, ScenesDefinitions.SCENE_PHARMACY, ScenesDefinitions.SCENE_CATERING };

		// Home buttons are 2x2 world units at x = -7.5, -4.5 ... 7.5, y = -1; their reward markers above them at y = 2 (72 pixels a unit)
		static float HomeButtonX(int i) { return -7.5f + 3 * i; }

		/// Screen point of a Home button (camera at x = 0): (100, 288), (316, 288) ... (1180, 288).
		public static Vector2 HomeButtonScreen(int i) { return new Vector2(640 + 72 * HomeButtonX(i), 288); }

		/// Screen point of a Home reward marker with the camera at x: (100 - 72 x, 576) ... (1180 - 72 x, 576); (640, 576) back from its scene.
		public static Vector2 RewardMarkerScreen(int i, float cameraX = 0) { return new Vector2(640 + 72 * (HomeButtonX(i) - cameraX), 576); }

		/// Top menu on screen: Home (80, 660), points (260, 660), shop (1020, 660), settings (1200, 660), rate (1200, 560), mute (1200, 460).
		public static readonly Vector2 TopHome = new Vector2(80, 660), TopPoints = new Vector2(260, 660), TopShop = new Vector2(1020, 660),
			TopSettings = new Vector2(1200, 660), TopRate = new Vector2(1200, 560), TopMute = new Vector2(1200, 460), TitlePlay = new Vector2(640, 160);

		static T MakeAppScene<T, S>(string name, PurchaseDefs purchase, PurchasePopupDefs popup) where T : AppScene where S : SceneStateBase
		{
			var scene = Make<T>(name + "Scene", null, s =>
			{
				s.sceneName = name;
				s.purchaseId = purchase;
				s.purchasePopupId = popup;
				s.musicClip = Clip("Music_" + name, 60f);
			});
			scene.sceneCamera = MakeCamera();
			scene.userDataController = scene.gameObject.AddComponent<UserDataController>();
			scene.initialState = Make<S>("InitState", scene.transform);
			return scene;
		}

		static Transform MakeCanvas(Transform parent = null)
		{
			var canvas = Make<Canvas>("Canvas", parent);
			canvas.gameObject.AddComponent<GraphicRaycaster>();
			return canvas.transform;
		}

		static Sprite BlankSprite(string name)
		{
			var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}

		// The top menu: Home (activities only), points counter, shop, settings with rate and mute under it.
		static MenuTopController MakeMenuTop(Transform canvas, AppScene scene, bool homeButton, UnityEngine.Events.UnityAction onPoints)
		{
			var menu = Make<MenuTopController>("MenuTop", canvas);
			if (homeButton) menu.homeBtnGameObject = UiButton("Home", menu.transform, TopHome - Centre, menu.OnHomeButtonClick).gameObject;
			var points = UiButton("Points", menu.transform, TopPoints - Centre, onPoints ?? menu.OnUserPointsButtonClick);
			menu.userDataView = points.gameObject.AddComponent<UserDataViewController>();
			menu.userDataView.pointsText = UiBox<Text>("Text", points.transform, Vector2.zero, new Vector2(100, 40));
			menu.userDataView._animator = points.gameObject.AddComponent<Animator>();
			UiButton("Shop", menu.transform, TopShop - Centre, menu.OnShopButtonClick);
			var settings = UiButton("Settings", menu.transform, TopSettings - Centre, menu.DoOpenCloseSettings);
			menu.settingsGameObject = settings.gameObject;
			menu.animatorSettings = settings.gameObject.AddComponent<Animator>();
			UiButton("Rate", settings.transform, TopRate - TopSettings, menu.OnRateClick);
			var mute = UiButton("Mute", settings.transform, TopMute - TopSettings, menu.AudioManagerMute);
			menu.muteButton = mute.gameObject.AddComponent<MuteButtonView>();
			menu.muteButton.icon = mute.GetComponent<Image>();
			menu.muteButton.muteSprite = BlankSprite("Mute");
			menu.muteButton.unMuteSprite = BlankSprite("UnMute");
			MakeMenuIngamePromo(menu, canvas);
			scene.menuTop = menu;
			scene.userDataViewController = menu.userDataView;
			return menu;
		}

		static readonly Vector2 Centre = new Vector2(640, 360);

		// Title: the Play button (animated "Play", then Home after timeGoHome) and the special promo pop-up, off until its image loads;
		// a tap beside its button (400x300 at the centre) hides it.
		static void MakeTitle()
		{
			var scene = MakeAppScene<AppTitleScene, SceneStateBase>(ScenesDefinitions.SCENE_TITLE, PurchaseDefs.NONE, PurchasePopupDefs.NONE);
			scene.timeGoHome = 1f;
			scene.gameObject.AddComponent<UserDataInitialization>().userDataController = scene.userDataController;
			var canvas = MakeCanvas();
			var play = UiButton("Play", canvas, TitlePlay - Centre, scene.LoadHome);
			scene.playBtnAnimator = play.gameObject.AddComponent<Animator>();
			scene.specialPromoPopUp = Make<ConfigSpecialPromoPopUp>("SpecialPromoPopUp", canvas, p =>
			{
				p.animator = PromoPopupAnimator(p.gameObject);
				p.fillBlack = PromoPopupShade(p.transform);
				p.fillBlack.AddComponent<Button>().onClick.AddPersistentListener(p.HidePopUp);
				var image = UiBox<Image>("Button", p.transform, Vector2.zero, new Vector2(400, 300));
				p.popupButton = image.gameObject.AddComponent<SpecialPromoButton>();
				p.popupButton.buttonImage = image;
				image.gameObject.AddComponent<Button>().onClick.AddPersistentListener(p.popupButton.ButtonPushed);
				p.gameObject.SetActive(false);
			});
		}

		// Home: a camera that pans (drag) and moves to a pressed button, the activity buttons with their entry points and reward markers.
		static void MakeHome()
		{
			var scene = MakeAppScene<HomeScene, HomeInitState>(ScenesDefinitions.SCENE_HOME, PurchaseDefs.NONE, PurchasePopupDefs.SCENE_HOME);
			scene.gameObject.AddComponent<UserDataInitialization>().userDataController = scene.userDataController;
			var cam = scene.sceneCamera;
			cam.gameObject.AddComponent<Physics2DRaycaster>();
			cam.gameObject.AddComponent<PhysicsRaycaster>();
			scene.cameraMovement = cam.gameObject.AddComponent<CameraMovement>();
			scene.cameraMovement.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			scene.cameraMovement.movementTime = 1f;
			scene.touchCamera = cam.gameObject.AddComponent<TouchCameraControl>();
			scene.touchCamera._camera = cam;
			scene.touchCamera.moveUnitsPerScreen = new Vector2(1280 / 72f, 10f);
			scene.touchCamera.movementMin = Make<Transform>("PanMin");
			scene.touchCamera.movementMin.position = new Vector3(HomeButtonX(0), 0, 0);
			scene.touchCamera.movementMax = Make<Transform>("PanMax");
			scene.touchCamera.movementMax.position = new Vector3(HomeButtonX(HomeButtonScenes.Length - 1), 0, 0);
			var pan = Make<HomePanCameraSetup>("PanCameraSetup", null, p => { p.panCamera = cam; p.scrollPositions = new HomePanCameraSetup.ScrollPositionConfig[HomeButtonScenes.Length]; });
			var rewards = Make<RewardPointsController>("RewardPoints", null, r => r.userDataController = scene.userDataController);
			for (int i = 0; i < HomeButtonScenes.Length; i++)
			{
				string name = HomeButtonScenes[i];
				float x = HomeButtonX(i);
				var entry = Make<Transform>(name + "Entry");
				entry.position = new Vector3(x, 0, -10);
				pan.scrollPositions[i] = new HomePanCameraSetup.ScrollPositionConfig { scene = name, transform = entry };
				var button = Make<ButtonHomeGoToScene>("Button" + name, null, b =>
				{
					b.sceneName = name;
					b.cameraTarget = entry;
					b.animator = b.gameObject.AddComponent<Animator>();
					b.animationName = "Press";
				});
				button.transform.position = new Vector3(x, -1, 0);
				button.gameObject.AddComponent<SpriteRenderer>();
				button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
				var marker = Make<RewardPointsActionObject>("RewardPoints" + name, rewards.transform, m =>
				{
					m.sceneId = name;
					m.sprites = new[] { m.gameObject.AddComponent<SpriteRenderer>() };
					m.animator = m.gameObject.AddComponent<Animator>();
					m.hideState = "Hide";
				});
				marker.transform.position = new Vector3(x, 3, 0);   // above the in-game promo button
				marker.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 0.2f);
			}
			var counter = Make<CounterToHallOfFameScene>("CounterToHallOfFame");
			MakeMenuTop(MakeCanvas(scene.transform), scene, false, counter.OnTap);   // the scene's canvas, where notifications go
			MakeMoreAppsButton(scene.menuTop.transform.parent);
			MakeHelpManager(scene);   // no Home hints; the in-game promo pop-up hands control back to it on closing
		}

		// The photo session's flash and the locator's animations, and the name its shots are saved under.
		static void MakePhotoAnimations(PhotoSessionManager p, string galleryName)
		{
			p.locatorAnimator = p.screenShotLocator.gameObject.AddComponent<Animator>();
			p.locatorAnimationDoInName = "In";
			p.locatorAnimationDoOutName = "Out";
			p.flashAnimator = Make<Animator>("Flash", p.transform);
			p.flashGameObject = p.flashAnimator.gameObject;
			p.flashAnimtationDoInName = "FlashIn";
			p.flashAnimtationDoOutName = "FlashOut";
			p.galleryScreenShotName = galleryName;
		}

		// An activity's common objects: its top menu, the win and go-home prefabs shown under a placeholder, and its waits; returns the
		// top menu's canvas.
		static Transform MakeActivityFrame(AppScene scene)
		{
			var canvas = MakeCanvas();
			var lockPlaceholder = Make<RectTransform>("LockScenePlaceholder", canvas);   // under the top menu: its Home button stays above a lock's overlay
			MakeMenuTop(canvas, scene, true, null);
			scene.lockManager = MakeSceneLock(lockPlaceholder);
			scene.goHomePlaceholder = Make<RectTransform>("GoHomePlaceholder", canvas);
			scene.prefabWin = EngineHost.MakePrefab("Win", go => go.AddComponent<RectTransform>());
			scene.prefabGoHome = EngineHost.MakePrefab("GoHome", go => go.AddComponent<RectTransform>());
			scene.timeWin = 1f;
			scene.timeToGoHomeAfterWinPrefab = 2f;
			scene.timeGoHome = 3f;
			return canvas;
		}

		// An activity's help: the scene's HelpManager, with its timed groups; hints are shown in front of its placeholder.
		static HelpManager MakeHelpManager(Scene scene, params HelpGroupTimeConfiguration[] timedGroups)
		{
			return scene.helpManager = Make<HelpManager>("HelpManager", null, m =>
			{
				m.elementPlaceholder = Make<Transform>("HelpPlaceholder", m.transform, t => t.position = new Vector3(0, 0, -6));
				m.helpGroupTemporizedConfigurations = new List<HelpGroupTimeConfiguration>(timedGroups);
			});
		}

		// A timed group: shown after init seconds for end seconds, again after repeat seconds, times in all (-1: always); a touch
		// stops it and starts its wait again. A group a trigger plays every frame keeps its progress (resetEveryPlay false).
		static HelpGroupTimeConfiguration HelpTimes(string groupId, float init, float end, float repeat, int times = -1, bool resetEveryPlay = true)
		{
			return new HelpGroupTimeConfiguration { groupId = groupId, configuration = new HelpTimeConfiguration
				{ initHelpTime = init, endHelpTime = end, repeatHelpTime = repeat, repetitions = times, resetEveryPlay = resetEveryPlay } };
		}

		// The scroll's hint group at each step of an activity: every state after the first, up to the last given, is named and plays
		// the group while it runs.
		static void HelpGroupPerState<TLast>(Scene scene, string groupId) where TLast : SceneStateBase
		{
			var status = scene.gameObject.AddComponent<OnStatusChangeHelpTrigger>();
			status.statusConfiguration = new List<GroupByStatusHelpConfiguration>();
			for (var state = scene.initialState.nextState; !(state is TLast); state = state.nextState)
			{
				state.id = state.name;
				status.statusConfiguration.Add(new GroupByStatusHelpConfiguration { stateId = state.id, helpGroupId = groupId });
			}
		}

		// A hint group that plays while one state runs: the state is named and the scene's status trigger plays the group for it.
		static void HelpGroupInState(Scene scene, SceneStateBase state, string groupId)
		{
			state.id = state.name;
			scene.gameObject.AddComponent<OnStatusChangeHelpTrigger>().statusConfiguration = new List<GroupByStatusHelpConfiguration> { new GroupByStatusHelpConfiguration { stateId = state.id, helpGroupId = groupId } };
		}

		static T HelpItem<T>(HelpManager m, string name, string groupId, Vector3 at) where T : AbstractHelpItem
		{
			return Make<T>(name, m.transform, h => { h.id = name; h.groupId = groupId; h.transform.position = at; h.gameObject.AddComponent<SpriteRenderer>().sprite = BlankSprite("Hand"); });
		}

		// Hints: a hand shown at a world point; a hand moving from one point to another (the drag to make); a hand played by its
		// animator's state.
		static BasicHelpItem HelpHand(HelpManager m, string name, string groupId, Vector3 at) { return HelpItem<BasicHelpItem>(m, name, groupId, at); }

		static MoveToHelpItem HelpMove(HelpManager m, string name, string groupId, Vector3 from, Vector3 to)
		{
			var item = HelpItem<MoveToHelpItem>(m, name, groupId, from);
			item.initTransform = Make<Transform>(name + "From", m.transform, t => t.position = from);
			item.destinationTransform = Make<Transform>(name + "To", m.transform, t => t.position = to);
			item.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			item.movementTime = 1.5f;
			return item;
		}

		static AnimatorHelpItem HelpAnimated(HelpManager m, string name, string groupId, Vector3 at, string state)
		{
			var item = HelpItem<AnimatorHelpItem>(m, name, groupId, at);
			item.GetComponent<Animator>().SetStateLength(state, 1f);
			item.animatorStateToPlay = state;
			return item;
		}

		// An activity's lock manager: the scene lock with its overlays, full-screen under the placeholder: the purchase one (a tap opens
		// the store) and the video one (the offer with its price, a button to buy it and one to watch a video); the padlock sprites.
		static AppLockManager MakeSceneLock(Transform placeholder)
		{
			var purchase = EngineHost.MakePrefab("LockScenePurchase", go =>
			{
				go.AddComponent<Image>();
				((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
				var l = go.AddComponent<LockScenePurchaseMode>();
				l._button = go.AddComponent<Button>();
				l._button.onClick.AddPersistentListener(l.DoAction);
			});
			var video = EngineHost.MakePrefab("LockSceneVideo", go =>
			{
				go.AddComponent<Image>();
				((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
				var l = go.AddComponent<LockSceneVideoMode>();
				l.purchaseImage = UiBox<Image>("Offer", go.transform, new Vector2(0, 60), new Vector2(400, 300));
				l.purchaseButton = UiButton("Buy", go.transform, LockVideoBuy - Centre, l.DoActionDoPurchase);
				l.purchaseButtonAnimator = l.purchaseButton.gameObject.AddComponent<Animator>();
				l.priceTxt = UiBox<Text>("Price", l.purchaseButton.transform, Vector2.zero, new Vector2(160, 40));
				l.rewardedVideoButton = UiButton("Video", go.transform, LockVideoWatch - Centre, l.DoActionRewardedVideo);
				l.loadingObject = UiBox<Image>("Loading", go.transform, new Vector2(0, 60), new Vector2(100, 100)).gameObject;
			});
			return Make<AppLockManager>("LockManager", null, m =>
			{
				m.purchaseModeLockSprite = BlankSprite("PurchaseLock");
				m.videoModeLockSprite = BlankSprite("VideoLock");
				m.mainLock = Make<LockControllerScene>("SceneLock", m.transform, l =>
				{
					l.lockPurchasePrefab = purchase.GetComponent<LockScenePurchaseMode>();
					l.lockVideoPrefab = video.GetComponent<LockSceneVideoMode>();
					l.lockScenePlaceholder = placeholder;
				});
			});
		}

		/// The scene lock's video overlay on screen: buy (440, 160), watch a video (840, 160).
		public static readonly Vector2 LockVideoBuy = new Vector2(440, 160), LockVideoWatch = new Vector2(840, 160);

		// An item that a purchase unlocks: its data names the scene's product (when given here), its lock sits beside its action object,
		// and the padlock over it (its sprite set by the lock mode) takes the tap that asks the lock manager for the store or a video.
		static void MakeItemLock(GameObject item, Vector2 size, string id = null, PurchaseDefs purchase = PurchaseDefs.NONE, PurchasePopupDefs popup = PurchasePopupDefs.NONE)
		{
			if (purchase != PurchaseDefs.NONE)
			{
				var data = item.GetComponent<AppDataBase>() ?? item.AddComponent<AppDataBase>();
				data.id = id;
				data.purchaseId = purchase;
				data.purchasePopupId = popup;
			}
			var padlock = UiBox<Image>("Padlock", item.transform, Vector2.zero, size);
			if (item.GetComponent<BoxCollider2D>() != null)   // an item taken by its collider: the padlock too, in front of it
			{
				padlock.transform.localPosition = new Vector3(0, 0, -1);
				padlock.gameObject.AddComponent<BoxCollider2D>().size = size;
			}
			var lockBase = padlock.gameObject.AddComponent<LockAnimation>();
			lockBase.image = padlock;
			padlock.gameObject.AddComponent<Button>().onClick.AddPersistentListener(lockBase.DoAction);
			item.AddComponent<LockControllerActionObject>().lockBase = lockBase;
		}
	}
}
