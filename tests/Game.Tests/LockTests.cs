using System;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using Player;
using Prime31;
using SponsorPay;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class LockTests : AppTest
	{
		AppScene scene;

		// The game started from its title some hours after its first run (the saved first-run date), the A/B group drawn before
		void StartGame(ABType group, double hoursSinceFirstRun = 0)
		{
			PersistenceManager.SaveInt("AB_TYPE", (int)group);
			if (hoursSinceFirstRun > 0)
				PersistenceManager.SaveString(AppPersistence.USER_DATA, LitJson.JsonMapper.ToJson(new UserData { version = "1.0.0", firstExecutionDate = new CustomDate(DateTime.Now.AddHours(-hoursSinceFirstRun)) }));
			StartAtTitle();
		}

		void Play(string sceneName)
		{
			Go(sceneName);
			scene = Scene<AppScene>();
			Assert.True(EngineHost.RunUntil(() => scene.lockManager.Initialized, 5f));
			EngineHost.Step(2);
		}

		// BodyPaint's lipstick scroll: the free red one and the locked pink one at GameScenes.BodyPaintItem1
		LockControllerActionObject Pink()
		{
			EngineHost.Tap(GameScenes.BodyPaintLipstick);
			EngineHost.RunSeconds(2f);
			return UnityEngine.Object.FindObjectsOfType<LockControllerActionObject>().Single(l => l.uniqueId == "pink_lipstick");
		}

		static Color32 Lips() { return GameObject.Find("LipsPainter").GetComponent<TexturePainter>().sourceTexture.GetPixel(0, 0); }

		internal static PaymentsPopUpController Store() { var s = Find<PaymentsPopUpController>(); return s != null && s.buttons.Length > 0 && s.buttons.All(b => b.button.interactable) ? s : null; }

		static void CloseStore()
		{
			Assert.True(EngineHost.RunUntil(() => Store() != null, 5f));
			Store().CloseStore();
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() == null, 5f));
		}

		static string InfoText() { var info = Find<PopUpInfoLayer>(); return info != null ? info.text.text : null; }

		static void CloseInfo()
		{
			MainGUI.Instance.CloseCurrentPopup();
			Assert.True(EngineHost.RunUntil(() => Find<PopUpInfoLayer>() == null, 5f));
		}

		[Fact]
		public void Content_locks_hold_a_scene_from_its_trigger_and_the_items_of_its_product_until_bought()
		{
			StartGame(ABType.A);
			Play(ScenesDefinitions.SCENE_CATERING);   // group A: the scene locks after 60 s
			EngineHost.RunSeconds(55f);
			Assert.False(scene.lockManager.isMainLockLocked);
			Assert.True(EngineHost.RunUntil(() => scene.lockManager.isMainLockLocked && Store() != null, 5f));
			Store().buttons[0].Purchase();   // unpaid
			Assert.True(EngineHost.RunUntil(() => InfoText() != null, 5f));
			CloseInfo();   // the store closed with it
			EngineHost.RunSeconds(2f);   // the store opens again no sooner than 2 s after its last opening
			Assert.Null(Find<PaymentsPopUpController>());
			Assert.True(scene.lockManager.isMainLockLocked);
			EngineHost.Tap(GameScenes.CateringTables[1]);   // the overlay covers the whole scene: the tap opens the store
			CloseStore();
			EngineHost.Tap(GameScenes.TopHome);   // the top menu's Home stays above the overlay
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));

			Play(ScenesDefinitions.SCENE_BODYPAINT);   // items locked in both groups
			var pink = Pink();
			Assert.True(pink.isLocked);
			Assert.Same(scene.lockManager.purchaseModeLockSprite, pink.lockBase.image.sprite);
			EngineHost.Tap(GameScenes.BodyPaintItem1);
			Assert.True(EngineHost.RunUntil(() => Store() != null, 5f));
			Assert.Equal((Color32)Color.red, Lips());
			IAP.StandInPurchasesSucceed = true;
			Store().buttons[0].Purchase();
			Assert.True(EngineHost.RunUntil(() => !pink.isLocked, 5f));
			Assert.False(pink.lockBase.gameObject.activeSelf);
			NoExceptions();
		}

		[Fact]
		public void From_the_expiry_hours_items_are_video_locked_and_only_a_finished_video_opens_the_tapped_one_until_a_long_pause()
		{
			StartGame(ABType.B, 48);
			Play(ScenesDefinitions.SCENE_BODYPAINT);
			var pink = Pink();
			Assert.True(pink.isLocked);
			Assert.Same(scene.lockManager.videoModeLockSprite, pink.lockBase.image.sprite);
			Assert.Equal(LockModeEnum.VIDEO_LOCK, AdsManager.Instance.lockMode);

			EngineHost.Tap(GameScenes.BodyPaintItem1);   // the ad service has no offer
			Assert.True(EngineHost.RunUntil(() => InfoText() != null, 5f));
			Assert.Equal(1, SponsorPayPlugin.RequestsMade);
			Assert.Null(Find<PaymentsPopUpController>());
			CloseInfo();
			SponsorPayPlugin.StandInOffersAvailable = true;
			EngineHost.Tap(GameScenes.BodyPaintItem1);   // the video is closed before its end
			Assert.True(EngineHost.RunUntil(() => SponsorPayPlugin.VideosStarted == 1, 5f));
			EngineHost.Step(10);
			Assert.True(pink.isLocked);

			SponsorPayPlugin.StandInVideoResult = "CLOSE_FINISHED";
			EngineHost.Tap(GameScenes.BodyPaintItem1);
			Assert.True(EngineHost.RunUntil(() => !pink.isLocked, 5f));
			Assert.Equal((Color32)GameScenes.BodyPaintPink, Lips());   // the tap is replayed

			EngineHost.ApplicationPause(true);
			EngineHost.RunSeconds(31f);   // longer in the background than the config's 30 s: the video's unlock ends
			EngineHost.ApplicationPause(false);
			Assert.True(pink.isLocked);
			NoExceptions();
		}

		[Fact]
		public void Where_the_ads_config_grants_it_no_video_still_opens_the_item_but_no_internet_shows_the_video_error()
		{
			StartGame(ABType.B, 48);
			Play(ScenesDefinitions.SCENE_BODYPAINT);
			var pink = Pink();
			AdsManager.Instance.currentConfig.rewardAfterVideoNotAvailable = true;
			Application.internetReachability = NetworkReachability.NotReachable;
			EngineHost.Tap(GameScenes.BodyPaintItem1);
			Assert.True(EngineHost.RunUntil(() => InfoText() != null, 5f));
			Assert.True(pink.isLocked);
			CloseInfo();

			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			var checker = AdsManager.Instance.internetChecker;
			string probe = checker.urlAddress;
			checker.urlAddress = "http://offline.example/";   // the network is up but no host answers
			EngineHost.Tap(GameScenes.BodyPaintItem1);
			Assert.True(EngineHost.RunUntil(() => InfoText() != null, 5f));
			Assert.True(pink.isLocked);
			CloseInfo();

			checker.urlAddress = probe;   // the content server answers, even with an error status
			EngineHost.Tap(GameScenes.BodyPaintItem1);
			Assert.True(EngineHost.RunUntil(() => !pink.isLocked, 5f));
			Assert.Equal(1, SponsorPayPlugin.RequestsMade);
			Assert.Equal(0, SponsorPayPlugin.VideosStarted);
			NoExceptions();
		}

		[Fact]
		public void The_free_session_leaves_the_scene_open_and_the_next_session_locks_on_its_slot_or_action_count_event()
		{
			StartGame(ABType.A);
			foreach (var (name, below, at) in new (string, SceneEventData, SceneEventData)[] {
				(ScenesDefinitions.SCENE_BABYSHOP, new SceneEventDataSlot("1"), new SceneEventDataSlot("2")),   // as the sleeves' needle sends it
				(ScenesDefinitions.SCENE_DRESSUP, new SceneEventDataActionCount(4), new SceneEventDataActionCount(5)) })   // its fifth action
			{
				Play(name);   // its one free session
				scene.HandleSceneEvent(at);
				EngineHost.Step(5);
				Assert.False(scene.lockManager.isMainLockLocked);

				Play(name);
				scene.HandleSceneEvent(below);
				EngineHost.Step(5);
				Assert.False(scene.lockManager.isMainLockLocked);
				scene.HandleSceneEvent(at);
				EngineHost.Step(5);
				Assert.True(scene.lockManager.isMainLockLocked);
				Assert.NotNull(Find<LockScenePurchaseMode>());
				Assert.Equal(1, VideoSessionDataController.GetUserVideoSessionCount(name));
				CloseStore();   // it opens
			}
			NoExceptions();
		}
	}
}
