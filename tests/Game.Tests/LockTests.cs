using System;
using System.Collections.Generic;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
using Prime31;
using SponsorPay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LockTests : GameTest
	{
		// The scene's item controller, recording the item taps that reach it
		class ItemController : AppActionObjectController
		{
			public readonly List<string> taps = new List<string>();
			public override void DoTapWithActionObject(ActionObject actionObject) { taps.Add(actionObject.name); }
		}

		IDisposable server;
		MainGUI gui;
		AdsManager ads;
		PaymentsManager payments;
		AppScene scene;
		ItemController items;
		Transform overlays;
		Sprite purchaseSprite, videoSprite;

		public override void Dispose() { server?.Dispose(); base.Dispose(); }

		// The game started some hours after its first run (the saved first-execution date), the A/B group drawn before
		void StartGame(ABType group, double hoursSinceFirstRun = 0)
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)group);
			if (hoursSinceFirstRun > 0)
				PersistenceManager.SaveString(AppPersistence.USER_DATA, LitJson.JsonMapper.ToJson(new UserData { firstExecutionDate = new CustomDate(DateTime.Now.AddHours(-hoursSinceFirstRun)) }));
			server = GameScenes.StartContentServer();
			GameScenes.RegisterServiceResources();
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_SPLASH, () => { });
			foreach (var name in new[] { ScenesDefinitions.SCENE_BABYSHOP, ScenesDefinitions.SCENE_DRESSUP, ScenesDefinitions.SCENE_CATERING, ScenesDefinitions.SCENE_BODYPAINT })
				EngineHost.RegisterScene(name, () => MakeScene(name));
			EngineHost.LoadScene(ScenesDefinitions.SCENE_SPLASH, () =>
			{
				GameScenes.Make<GameManager>("GameManager");
				GameScenes.Make<AudioManager>("AudioManager", null, a =>
				{
					a.backgroundAudioSourceA = GameScenes.Make<AudioSource>("BackgroundA", a.transform);
					a.backgroundAudioSourceB = GameScenes.Make<AudioSource>("BackgroundB", a.transform);
					a.voicesAudioSource = GameScenes.Make<AudioSource>("Voices", a.transform);
				});
				gui = GameScenes.MakeMainGui();
				GameScenes.MakeDebugManager();
				GameScenes.MakeAnalyticsManager();
				payments = GameScenes.MakePaymentsManager();
				ads = GameScenes.MakeAdsManager();
			});
			Assert.True(EngineHost.RunUntil(() => payments.ready, 5f));
		}

		void Play(string sceneName)
		{
			scene = null;
			GameManager.Instance.LoadLevel(sceneName);
			Assert.True(EngineHost.RunUntil(() => !GameManager.Instance.isLoading && scene != null && scene.lockManager.Initialized, 5f));
			EngineHost.Step(2);
		}

		static Sprite Blank(string name) { var s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f)); s.name = name; return s; }

		// The scene as its scene file holds it: the scene with its lock manager, the scene lock and its purchase overlay, the top
		// menu, and two items of the scene's product, each with its padlock in front
		void MakeScene(string name)
		{
			var purchase = (PurchaseDefs)Enum.Parse(typeof(PurchaseDefs), "SCENE_" + name.ToUpper());
			var popup = (PurchasePopupDefs)Enum.Parse(typeof(PurchasePopupDefs), "SCENE_" + name.ToUpper());
			GameScenes.MakeCamera().gameObject.AddComponent<Physics2DRaycaster>();
			overlays = GameScenes.Make<Canvas>("SceneCanvas").transform;
			overlays.gameObject.AddComponent<GraphicRaycaster>();
			var overlay = EngineHost.MakePrefab("LockScenePurchase", go =>
			{
				go.AddComponent<Image>();
				((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
				var l = go.AddComponent<LockScenePurchaseMode>();
				l._button = go.AddComponent<Button>();
				l._button.onClick.AddPersistentListener(l.DoAction);
			});
			purchaseSprite = Blank("PurchaseLock");
			videoSprite = Blank("VideoLock");
			items = GameScenes.Make<ItemController>("Items");
			scene = GameScenes.Make<AppScene>("Scene", null, s =>
			{
				s.sceneName = name;
				s.purchaseId = purchase;
				s.purchasePopupId = popup;
				s.menuTop = GameScenes.Make<MenuTopController>("MenuTop", null, m => m.settingsGameObject = new GameObject("Settings"));
				s.lockManager = GameScenes.Make<AppLockManager>("LockManager", null, m =>
				{
					m.purchaseModeLockSprite = purchaseSprite;
					m.videoModeLockSprite = videoSprite;
					m.mainLock = GameScenes.Make<LockControllerScene>("SceneLock", m.transform, l =>
					{
						l.lockPurchasePrefab = overlay.GetComponent<LockScenePurchaseMode>();
						l.lockScenePlaceholder = overlays;
					});
				});
			});
			for (int i = 0; i < 2; i++)
			{
				var item = GameScenes.Make<AppActionObjectTap>("Item" + i, null, t =>
				{
					t.manager = items;
					t.transform.position = new Vector3(i * 4 - 2, 0, 0);
					t.gameObject.AddComponent<BoxCollider2D>();
				});
				var data = item.gameObject.AddComponent<AppDataBase>();
				data.id = item.name;
				data.purchaseId = purchase;
				data.purchasePopupId = popup;
				item.gameObject.AddComponent<LockControllerActionObject>().lockBase = GameScenes.Make<LockAnimation>("Padlock", item.transform, p =>
				{
					p.transform.localPosition = new Vector3(0, 0, -1);
					p.image = p.gameObject.AddComponent<Image>();
					p.gameObject.AddComponent<BoxCollider2D>();
					p.tapReceiver = p.gameObject.AddComponent<TapReceiver>();
					p.tapReceiver.OnTap.AddPersistentListener(p.DoAction);
				});
			}
		}

		LockControllerActionObject Item(int i) { return GameObject.Find("Item" + i).GetComponent<LockControllerActionObject>(); }

		void TapItem(int i) { EngineHost.Tap(Camera.main.WorldToScreenPoint(Item(i).transform.position)); }

		[Fact]
		public void Items_are_locked_in_purchase_mode_a_tap_on_one_opens_the_store_and_only_a_purchase_unlocks_them()
		{
			StartGame(ABType.A);
			Play(ScenesDefinitions.SCENE_BODYPAINT);
			Assert.All(new[] { Item(0), Item(1) }, l =>
			{
				Assert.True(l.isLocked);
				Assert.True(l.lockBase.gameObject.activeSelf);
				Assert.Same(purchaseSprite, l.lockBase.image.sprite);
				Assert.False(l.actionObject.enabled);
			});
			Assert.Equal(LockModeEnum.PURCHASE_LOCK, ads.lockMode);

			TapItem(0);
			Assert.True(EngineHost.RunUntil(() => gui.popupSource.GetPopupLayer(PopupDefs.POPUP_PURCHASE_X2) != null, 5f));
			Assert.Empty(items.taps);
			Assert.True(Item(0).isLocked);

			IAP.StandInPurchasesSucceed = true;
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>().buttons.Length > 0 && Find<PaymentsPopUpController>().buttons.All(b => b.button.interactable), 5f));
			Find<PaymentsPopUpController>().buttons[0].Purchase();
			Assert.True(EngineHost.RunUntil(() => !Item(0).isLocked, 5f));
			Assert.False(Item(1).isLocked);
			Assert.False(Item(0).lockBase.gameObject.activeSelf);
			NoExceptions();
		}

		void CloseStore()
		{
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() != null && Find<PaymentsPopUpController>().buttons.Length > 0 && Find<PaymentsPopUpController>().buttons.All(b => b.button.interactable), 5f));
			Find<PaymentsPopUpController>().CloseStore();
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() == null, 5f));
		}

		string InfoText() { var info = gui.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO) as PopUpInfoLayer; return info != null ? info.text.text : null; }

		[Fact]
		public void From_the_expiry_hours_items_are_video_locked_and_only_a_completed_video_unlocks_the_tapped_one_and_replays_its_tap()
		{
			StartGame(ABType.A, 48);
			Play(ScenesDefinitions.SCENE_BODYPAINT);
			Assert.True(Item(0).isLocked);
			Assert.Same(videoSprite, Item(0).lockBase.image.sprite);
			Assert.Equal(LockModeEnum.VIDEO_LOCK, ads.lockMode);

			TapItem(0);   // the ad service has no offer
			Assert.True(EngineHost.RunUntil(() => InfoText() != null, 5f));
			Assert.Equal(1, SponsorPayPlugin.RequestsMade);
			Assert.True(Item(0).isLocked);
			gui.CloseCurrentPopup();
			Assert.True(EngineHost.RunUntil(() => Find<PopUpInfoLayer>() == null, 5f));

			SponsorPayPlugin.StandInOffersAvailable = true;
			TapItem(0);   // the video is closed before its end
			Assert.True(EngineHost.RunUntil(() => SponsorPayPlugin.VideosStarted == 1, 5f));
			EngineHost.Step(10);
			Assert.True(Item(0).isLocked);

			SponsorPayPlugin.StandInVideoResult = "CLOSE_FINISHED";
			TapItem(0);
			Assert.True(EngineHost.RunUntil(() => !Item(0).isLocked, 5f));
			Assert.Equal(new[] { "Item0" }, items.taps);
			Assert.True(Item(1).isLocked);
			Assert.Null(Find<PaymentsPopUpController>());

			EngineHost.ApplicationPause(true);
			EngineHost.RunSeconds(31f);   // longer in the background than the config's 30 s: the video's unlock ends
			EngineHost.ApplicationPause(false);
			Assert.True(Item(0).isLocked);
			Assert.True(Item(0).lockBase.gameObject.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void Before_the_expiry_hours_the_lock_stays_in_purchase_mode()
		{
			StartGame(ABType.A, 47);
			Play(ScenesDefinitions.SCENE_BODYPAINT);
			Assert.Same(purchaseSprite, Item(0).lockBase.image.sprite);
			Assert.Equal(LockModeEnum.PURCHASE_LOCK, scene.lockManager.LockMode);
			NoExceptions();
		}

		[Fact]
		public void Where_the_loaded_ads_config_grants_it_no_video_still_unlocks_but_no_internet_shows_the_video_error()
		{
			StartGame(ABType.A, 48);
			Play(ScenesDefinitions.SCENE_BODYPAINT);
			ads.currentConfig.rewardAfterVideoNotAvailable = true;
			Application.internetReachability = NetworkReachability.NotReachable;
			TapItem(1);
			Assert.True(EngineHost.RunUntil(() => InfoText() != null, 5f));
			Assert.True(Item(1).isLocked);
			gui.CloseCurrentPopup();
			Assert.True(EngineHost.RunUntil(() => Find<PopUpInfoLayer>() == null, 5f));

			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			TapItem(1);
			Assert.True(EngineHost.RunUntil(() => !Item(1).isLocked, 5f));
			Assert.Equal(1, SponsorPayPlugin.RequestsMade);
			Assert.Equal(0, SponsorPayPlugin.VideosStarted);
			Assert.True(Item(0).isLocked);
			NoExceptions();
		}

		[Fact]
		public void After_its_free_sessions_the_scene_lock_engages_on_its_slot_event_shows_its_overlay_and_opens_the_store()
		{
			StartGame(ABType.A);
			Play(ScenesDefinitions.SCENE_BABYSHOP);   // the one free session
			Assert.False(Item(0).isLocked);
			scene.HandleSceneEvent(new SceneEventDataSlot("2"));
			EngineHost.Step(5);
			Assert.False(scene.lockManager.isMainLockLocked);
			Assert.Equal(1, VideoSessionDataController.GetUserVideoSessionCount(ScenesDefinitions.SCENE_BABYSHOP));

			server.Dispose();
			Restart();
			StartGame(ABType.A);
			Play(ScenesDefinitions.SCENE_BABYSHOP);
			Assert.False(Item(0).isLocked);   // the scene lock covers the items
			scene.HandleSceneEvent(new SceneEventDataSlot("1"));
			EngineHost.Step(5);
			Assert.False(scene.lockManager.isMainLockLocked);
			scene.HandleSceneEvent(new SceneEventDataSlot("2"));
			EngineHost.Step(5);
			Assert.True(scene.lockManager.isMainLockLocked);
			Assert.NotNull(overlays.GetComponentInChildren<LockScenePurchaseMode>());
			Assert.False(scene.menuTop.settingsGameObject.activeSelf);
			Assert.True(EngineHost.RunUntil(() => gui.popupSource.GetPopupLayer(PopupDefs.POPUP_PURCHASE_X2) != null, 5f));
			CloseStore();
			EngineHost.RunSeconds(2f);
			EngineHost.Tap((Vector2)overlays.GetComponentInChildren<LockScenePurchaseMode>().transform.position + new Vector2(10, 10));   // the overlay opens the store
			Assert.True(EngineHost.RunUntil(() => gui.popupSource.GetPopupLayer(PopupDefs.POPUP_PURCHASE_X2) != null, 5f));
			Assert.True(scene.lockManager.isMainLockLocked);
			Assert.Equal(1, VideoSessionDataController.GetUserVideoSessionCount(ScenesDefinitions.SCENE_BABYSHOP));
			NoExceptions();
		}

		[Fact]
		public void The_scene_lock_engages_on_its_timer_in_one_scene_and_on_its_action_count_in_another()
		{
			PersistenceManager.SaveString("USER_VIDEO_SESSIONS", "{\"DressUp\":1}");   // its free session used
			StartGame(ABType.A);
			Play(ScenesDefinitions.SCENE_CATERING);
			EngineHost.RunSeconds(59f);
			Assert.False(scene.lockManager.isMainLockLocked);
			EngineHost.RunSeconds(1.5f);
			Assert.True(scene.lockManager.isMainLockLocked);
			Assert.NotNull(overlays.GetComponentInChildren<LockScenePurchaseMode>());
			CloseStore();

			Play(ScenesDefinitions.SCENE_DRESSUP);
			scene.HandleSceneEvent(new SceneEventDataActionCount(4));
			EngineHost.RunSeconds(100f);
			Assert.False(scene.lockManager.isMainLockLocked);
			scene.HandleSceneEvent(new SceneEventDataActionCount(5));
			EngineHost.Step(2);
			Assert.True(scene.lockManager.isMainLockLocked);
			Assert.NotNull(overlays.GetComponentInChildren<LockScenePurchaseMode>());
			NoExceptions();
		}
	}
}
