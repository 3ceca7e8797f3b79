/*
 * AppTest starts the game the way a player does: the content server, then the first scene. Its
 * helpers wait until a scene is both the loaded level and no longer loading, load a level and
 * wait, and reach a scene by tapping its Home button. AppTests then covers the title boot, the
 * Play button, the Home camera pan, leaving an activity, the top menu and reward points. Every
 * check is driven by screen taps, drags and simulated engine time.
 */
using System;
using System.Linq;
using com.CYNORIX.GameManagerFramework;
using GameAnalyticsSDK.Wrapper;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// The game started as the player starts it: the content server replacement, then the first scene.
	public abstract class AppTest : GameTest
	{
		IDisposable server;

		public override void Dispose() { server?.Dispose(); base.Dispose(); }

		protected void Boot()
		{
			// Kept across Boot calls, so a second start after Restart reuses the running server.
			server = server ?? GameScenes.StartContentServer();
			GameScenes.Start(GameScenes.FirstScene);
		}

		/// <summary>
		/// Both conditions are needed: the level name switches while loading still runs (the cover
		/// is still active then), as the boot test shows.
		/// </summary>
		protected static bool Loaded(string scene) { return Application.loadedLevelName == scene && !GameManager.Instance.isLoading; }

		/// <summary>
		/// A cast, so asking for the wrong scene type throws InvalidCastException.
		/// </summary>
		protected static T Scene<T>() where T : AppScene { return (T)GameManager.Instance.currentScene; }

		protected void StartAtTitle()
		{
			Boot();
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_TITLE), 10f));
		}

		protected static void Go(string scene)
		{
			GameManager.Instance.LoadLevel(scene);
			Assert.True(EngineHost.RunUntil(() => Loaded(scene), 10f));
		}

		// Home, then a tap on the scene's Home button: back on Home the camera is at that scene's entry.
		protected static void GoThroughHome(string scene)
		{
			Go(ScenesDefinitions.SCENE_HOME);
			EngineHost.Tap(GameScenes.HomeButtonScreen(Array.IndexOf(GameScenes.HomeButtonScenes, scene)));
			Assert.True(EngineHost.RunUntil(() => Loaded(scene), 10f));
		}
	}

	public class AppTests : AppTest
	{
		/// <summary>
		/// SingleOrDefault throws if both background sources play at once, so each call also
		/// asserts that at most one is playing.
		/// </summary>
		static AudioSource MusicSource() { return new[] { AudioManager.Instance.backgroundAudioSourceA, AudioManager.Instance.backgroundAudioSourceB }.SingleOrDefault(s => s.isPlaying); }
		/// <summary>
		/// Null when neither source plays.
		/// </summary>
		static string Music() { return MusicSource()?.clip.name; }

		[Fact]
		public void Boot_initialises_the_managers_and_loads_the_title_under_the_loading_cover_with_its_states_and_music()
		{
			Boot();
			var cover = Loading.Instance.canvasGroup;
			var alphas = new System.Collections.Generic.List<float>();
			// The Home request is made after loading has begun; the title still loads, which
			// proves the request was dropped.
			Assert.True(EngineHost.RunUntil(() => GameManager.Instance.isLoading, 5f));
			GameManager.Instance.LoadLevel(ScenesDefinitions.SCENE_HOME);   // ignored while loading
			// Alpha is sampled once per frame until the title is the loaded level; a value between
			// 0.4 and 0.6 shows a fade rather than a jump to 1.
			Assert.True(EngineHost.RunUntil(() => { alphas.Add(cover.alpha); return Application.loadedLevelName == ScenesDefinitions.SCENE_TITLE; }, 5f));
			Assert.Contains(alphas, a => a > 0.4f && a < 0.6f);   // fades in
			Assert.Equal(1f, alphas.Max());
			Assert.True(cover.gameObject.activeSelf);
			Assert.True(EngineHost.RunUntil(() => !GameManager.Instance.isLoading, 5f));
			Assert.False(cover.gameObject.activeSelf);

			var title = Scene<AppTitleScene>();
			Assert.True(title.initialized);
			Assert.Same(title.initialState, title.currentState);
			Assert.Equal("Music_AppTitlePage", Music());
			Assert.True(PaymentsManager.Instance.ready);
			Assert.Equal(15, ((GameConfigManager)GameManager.Instance.GameConfigManager).GetSceneRewardPoints(ScenesDefinitions.SCENE_BABYSHOP));   // the server's config
			Assert.Equal("1.0.0", title.userDataController.GetUserVersion());
			NoExceptions();
		}

		[Fact]
		public void Play_button_animates_stops_the_music_and_loads_Home_and_the_special_promo_shows_after_four_seconds()
		{
			Boot();
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == ScenesDefinitions.SCENE_TITLE, 5f));
			var title = Scene<AppTitleScene>();
			// The tap lands while the loading cover is still up, so the Play animation must not
			// start.
			EngineHost.Tap(GameScenes.TitlePlay);   // the Loading cover is still up: it takes the tap
			Assert.False(title.playBtnAnimator.GetCurrentAnimatorStateInfo(0).IsName("Play"));
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_TITLE), 5f));
			var promo = title.specialPromoPopUp.gameObject;
			Assert.False(promo.activeSelf);
			Assert.True(EngineHost.RunUntil(() => promo.activeSelf, 5f));
			// The promo appears no earlier than 4 s after the level loaded.
			Assert.True(Time.timeSinceLevelLoad >= 4f);
			Assert.True(HomeCollectionManager.Instance.IsSpecialPopUpLoaded());
			// A tap away from the promo closes it, and a Design event containing IGNORE is
			// recorded.
			EngineHost.Tap(new Vector2(100, 100));
			Assert.True(EngineHost.RunUntil(() => !promo.activeSelf, 2f));
			Assert.Contains(GA_Wrapper.Recorded, e => e.kind == "Design" && ((string)e.fields[0]).Contains("IGNORE"));

			var music = MusicSource();
			float volume = music.volume;
			EngineHost.Tap(GameScenes.TitlePlay);
			Assert.True(title.playBtnAnimator.GetCurrentAnimatorStateInfo(0).IsName("Play"));
			// After 0.9 s the music is fading but no load has begun, so the load starts only after
			// the Play animation.
			EngineHost.RunSeconds(0.9f);
			Assert.True(music.volume < volume);   // fading out
			Assert.False(GameManager.Instance.isLoading);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			Assert.True(EngineHost.RunUntil(() => Music() == "Music_Home", 5f));
			NoExceptions();
		}

		[Fact]
		public void Home_button_tap_pans_the_camera_loads_its_scene_once_and_Home_comes_back_at_that_scene()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_HOME);
			int pharmacyLoads = 0;
			// Counts loads from here on, so the final check proves the second tap caused no second
			// load.
			EngineHost.SceneLoaded += s => { if (s == ScenesDefinitions.SCENE_PHARMACY) pharmacyLoads++; };
			var home = Scene<HomeScene>();
			var camera = home.sceneCamera.transform;
			int i = Array.IndexOf(GameScenes.HomeButtonScenes, ScenesDefinitions.SCENE_PHARMACY);
			float entryX = GameObject.Find("PharmacyEntry").transform.position.x;

			// a drag over the open store leaves the camera still
			EngineHost.Tap(GameScenes.TopShop);
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() != null, 5f));
			float x = camera.position.x;
			EngineHost.Drag(new Vector2(640, 450), new Vector2(400, 450));
			Assert.Equal(x, camera.position.x, 3);
			MainGUI.Instance.CloseCurrentPopup();
			EngineHost.Step(3);

			EngineHost.Tap(GameScenes.HomeButtonScreen(i));
			Assert.True(home.IsCameraMoving);
			// While the camera moves, its 2D raycaster is off, so the second tap below hits no
			// button.
			Assert.False(camera.GetComponent<UnityEngine.EventSystems.Physics2DRaycaster>().enabled);   // buttons off
			EngineHost.Tap(GameScenes.HomeButtonScreen(i));
			Assert.True(EngineHost.RunUntil(() => !home.IsCameraMoving, 2f));
			Assert.Equal(entryX, camera.position.x, 3);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_PHARMACY), 10f));
			Assert.Equal(1, pharmacyLoads);

			Go(ScenesDefinitions.SCENE_HOME);
			EngineHost.Step();
			// One frame after Home loads, its camera already stands at the Pharmacy entry.
			Assert.Equal(entryX, Scene<HomeScene>().sceneCamera.transform.position.x, 3);
			NoExceptions();
		}

		[Fact]
		public void Leaving_an_activity_shows_the_fail_or_win_prefab_tracks_the_objective_and_loads_Home_once()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_PHARMACY);
			var scene = Scene<AppScene>();
			scene.GoHome();
			// Called right after GoHome and must have no effect: only the GoHome prefab appears,
			// and a Fail progression is recorded.
			scene.WinGame();   // ignored while going home
			Assert.Equal("GoHome(Clone)", scene.goHomePlaceholder.GetChild(0).name);
			EngineHost.RunSeconds(scene.timeGoHome - 0.1f);
			Assert.False(GameManager.Instance.isLoading);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			Assert.Contains(GA_Wrapper.Recorded, e => e.ToString().StartsWith("Progression(Fail, Pharmacy"));

			Go(ScenesDefinitions.SCENE_PHARMACY);
			scene = Scene<AppScene>();
			scene.WinGame();
			// The win prefab appears between timeWin - 0.1 and timeWin + 0.1 s after WinGame.
			EngineHost.RunSeconds(scene.timeWin - 0.1f);
			Assert.Equal(0, scene.goHomePlaceholder.childCount);
			EngineHost.RunSeconds(0.2f);
			Assert.Equal("Win(Clone)", scene.goHomePlaceholder.GetChild(0).name);
			Assert.Contains(GA_Wrapper.Recorded, e => e.ToString().StartsWith("Progression(Complete, Pharmacy"));
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HOME), 10f));
			NoExceptions();
		}

		[Fact]
		public void Top_menu_opens_the_store_rates_mutes_persistently_toggles_settings_and_loads_Hall_of_Fame()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_PHARMACY);
			var menu = Scene<AppScene>().menuTop;

			EngineHost.Tap(GameScenes.TopShop);
			Assert.True(EngineHost.RunUntil(() => Find<PaymentsPopUpController>() != null, 5f));
			Assert.Equal("com.elvetec.mnb3.pharmacy", PaymentsManager.Instance.paymentPopUpManager.GetCurrentProductList()[0].id);
			MainGUI.Instance.CloseCurrentPopup();
			EngineHost.Step(3);

			EngineHost.Tap(GameScenes.TopSettings);
			// The first settings tap opens the panel (Touch_Out); the 1.1 s wait lets it open
			// before Rate and Mute are tapped.
			Assert.True(menu.animatorSettings.GetCurrentAnimatorStateInfo(0).IsName("Touch_Out"));
			EngineHost.RunSeconds(1.1f);
			EngineHost.Tap(GameScenes.TopRate);
			Assert.Equal("https://play.google.com/store/apps/details?id=com.elvetec.mnb3", Application.OpenedUrls.Last());
			EngineHost.Tap(GameScenes.TopMute);
			Assert.True(AudioManager.Instance.isMute);
			// Mute shows by swapping the icon's override sprite for the mute sprite.
			Assert.Same(menu.muteButton.muteSprite, menu.muteButton.icon.overrideSprite);
			EngineHost.Tap(GameScenes.TopSettings);
			Assert.True(menu.animatorSettings.GetCurrentAnimatorStateInfo(0).IsName("Touch_In"));

			EngineHost.Tap(GameScenes.TopPoints);
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_HALLOFFAME), 10f));
			Restart();
			StartAtTitle();
			// Mute survives a restart.
			Assert.True(AudioManager.Instance.isMute);
			NoExceptions();
		}

		[Fact]
		public void Scene_points_become_user_points_through_the_reward_marker_and_the_counting_view_and_survive_a_restart()
		{
			StartAtTitle();
			GoThroughHome(ScenesDefinitions.SCENE_PHARMACY);
			Scene<AppScene>().AddScenePoints();
			// Back on Home the camera stands at Pharmacy's entry, which puts its marker at (640,
			// 576).
			Go(ScenesDefinitions.SCENE_HOME);   // the camera at Pharmacy's entry: its marker at (640, 576), clear of the promo button
			var home = Scene<HomeScene>();
			int i = Array.IndexOf(GameScenes.HomeButtonScenes, ScenesDefinitions.SCENE_PHARMACY);
			var markers = Find<RewardPointsController>().actionObjects.Cast<RewardPointsActionObject>().ToArray();
			Assert.Equal(new[] { ScenesDefinitions.SCENE_PHARMACY }, markers.Where(m => m.sprites[0].enabled).Select(m => m.sceneId));
			int before = home.userDataController.GetUserPoints(), pending = home.userDataController.GetUserPendingPoints(ScenesDefinitions.SCENE_PHARMACY);
			Assert.Equal(10, pending);   // the server's config
			Assert.Equal(before.ToString(), home.userDataViewController.pointsText.text);
			// The neighbouring scene's marker is hidden, so a tap on it grants nothing and no
			// Resource event is recorded.
			EngineHost.Tap(GameScenes.RewardMarkerScreen(i - 1, Camera.main.transform.position.x));   // a hidden marker takes no tap
			EngineHost.RunSeconds(1f);
			Assert.DoesNotContain(GA_Wrapper.Recorded, e => e.kind == "Resource");

			EngineHost.Tap(GameScenes.RewardMarkerScreen(i, Camera.main.transform.position.x));
			Assert.True(EngineHost.RunUntil(() => home.userDataViewController.pointsText.text != before.ToString(), 2f));
			// Trace: pending is 10, so the text must end at before + 10 while showing some value
			// in between on the way.
			Assert.NotEqual((before + pending).ToString(), home.userDataViewController.pointsText.text);   // counts up
			Assert.True(EngineHost.RunUntil(() => home.userDataViewController.pointsText.text == (before + pending).ToString(), 2f));
			Assert.Equal(0, home.userDataController.GetUserPendingPoints(ScenesDefinitions.SCENE_PHARMACY));

			Restart();
			StartAtTitle();
			Assert.Equal(before + pending, Scene<AppScene>().userDataController.GetUserPoints());
			NoExceptions();
		}

		[Fact]
		public void Reward_marker_at_the_points_cap_stays_and_plays_the_max_points_animation()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_PHARMACY);
			var scene = Scene<AppScene>();
			// 1000 points push the total past the cap: the total stays at MAX_USER_POINTS, the 10
			// pending points stay unclaimed and No_points plays.
			scene.userDataController.AddUserPoints(1000);
			scene.AddScenePoints();
			Go(ScenesDefinitions.SCENE_HOME);
			var home = Scene<HomeScene>();
			EngineHost.Tap(GameScenes.RewardMarkerScreen(Array.IndexOf(GameScenes.HomeButtonScenes, ScenesDefinitions.SCENE_PHARMACY)));
			EngineHost.RunSeconds(2f);
			Assert.True(home.userDataViewController._animator.GetCurrentAnimatorStateInfo(0).IsName("No_points"));
			Assert.Equal(AppDefinitions.MAX_USER_POINTS, home.userDataController.GetUserPoints());
			Assert.Equal(10, home.userDataController.GetUserPendingPoints(ScenesDefinitions.SCENE_PHARMACY));
			NoExceptions();
		}
	}
}
