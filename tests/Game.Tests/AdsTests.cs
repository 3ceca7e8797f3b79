/*
 * Tests that drive the ads manager through the engine host on simulated time. StartGame saves an
 * A/B group, starts the content server, builds the splash scene's managers and hooks the four
 * video outcomes into `results`. It then waits until the server's ads config (45 s between ads)
 * replaces the bundled one (60 s). Each fact then loads levels, advances time in measured steps
 * and checks interstitial counts, banners and video outcomes while the ad-service flags are
 * changed. The content server handle lives in a field so Dispose can stop it.
 */
using System;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using Player;
using SponsorPay;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class AdsTests : GameTest
	{
		/// <summary>
		/// Set by StartGame; Dispose stops it before the base cleanup, and the null check covers a
		/// test that fails before starting it.
		/// </summary>
		IDisposable server;
		AdsManager ads;
		readonly List<string> results = new List<string>();

		public override void Dispose() { server?.Dispose(); base.Dispose(); }

		// The first scene's persistent objects, the A/B group drawn before; then the ads manager has its config from the server
		void StartGame(ABType group)
		{
			// The group is saved before any manager exists, so the config id checked at the end of
			// StartGame ends in that group's suffix.
			PersistenceManager.SaveInt("AB_TYPE", (int)group);
			server = GameScenes.StartContentServer();
			GameScenes.RegisterServiceResources();
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_SPLASH, () => { });
			EngineHost.LoadScene(ScenesDefinitions.SCENE_SPLASH, () =>
			{
				GameScenes.Make<GameManager>("GameManager");
				GameScenes.MakeMainGui();
				GameScenes.MakeDebugManager();
				GameScenes.MakeAnalyticsManager();
				GameScenes.MakePaymentsManager();
				ads = GameScenes.MakeAdsManager();
			});
			// `ads` is assigned only inside the load callback, so that callback must have run by
			// this step, or the handler lines below would dereference null.
			EngineHost.Step();
			ads.OnVideoAdCompleted += () => results.Add("Completed");
			ads.OnVideoAdSkipped += () => results.Add("Skipped");
			ads.OnVideoAdsNotAvailable += () => results.Add("NotAvailable");
			ads.OnVideoNoInternetConexion += () => results.Add("NoInternet");
			Assert.Equal(60, ads.localConfig.GetAdsConfig("Android_A").timeBetweenAds);   // bundled
			// The 5 s limit bounds the wait for the server's copy; the first assertion proves the
			// bundled value was in place before it arrived.
			Assert.True(EngineHost.RunUntil(() => ads.localConfig.GetAdsConfig("Android_A").timeBetweenAds == 45, 5f));   // the server's copy
			Assert.Equal("Android" + ABTestManager.GetABTypeSuffix(), ads.currentConfig.id);
		}

		static void LoadLevel(string scene)
		{
			EngineHost.RegisterScene(scene, () => { });
			GameManager.Instance.LoadLevel(scene);
			Assert.True(EngineHost.RunUntil(() => !GameManager.Instance.isLoading, 5f));
		}

		/// <summary>
		/// Clears earlier outcomes, waits up to 20 s for the first one, then runs five more frames
		/// so a second outcome would also be joined into the result, for example
		/// "Skipped,Completed".
		/// </summary>
		string PlayVideo()
		{
			results.Clear();
			ads.PlayVideo();
			Assert.True(EngineHost.RunUntil(() => results.Count > 0, 20f));
			EngineHost.Step(5);
			return string.Join(",", results);
		}

		[Fact]
		public void Ads_config_from_the_server_shows_interstitials_on_time_switches_banners_and_ends_videos_as_the_ad_service_answers()
		{
			StartGame(ABType.A);
			Assert.Equal(AdsMode.ON_TIME, ads.currentConfig.adsMode);

			LoadLevel(ScenesDefinitions.SCENE_BABYSHOP);
			ads.OnSceneStart(ScenesDefinitions.SCENE_BABYSHOP);
			Assert.True(AdsLibManager.BannersServing);
			// Timing trace at 45 s: the first ad lands within 45 s, the next is still missing 44.5
			// s later and is shown by 45.5 s.
			Assert.True(EngineHost.RunUntil(() => AdsLibManager.InterstitialsShown == 1, 45f));
			EngineHost.RunSeconds(44.5f);   // every 45 s (the server's value)
			Assert.Equal(1, AdsLibManager.InterstitialsShown);
			EngineHost.RunSeconds(1f);
			Assert.Equal(2, AdsLibManager.InterstitialsShown);
			// Trace: 40 s after the second ad, the next is due in 5 s, but the scene start delays
			// it, so none shows by 9.5 s and the third shows by 10.5 s.
			EngineHost.RunSeconds(40f);    // a scene starting 5 s before the next ad gets its 10 s before the first one
			ads.OnSceneStart(ScenesDefinitions.SCENE_BABYSHOP);
			EngineHost.RunSeconds(9.5f);
			Assert.Equal(2, AdsLibManager.InterstitialsShown);
			EngineHost.RunSeconds(1f);
			Assert.Equal(3, AdsLibManager.InterstitialsShown);

			LoadLevel(ScenesDefinitions.SCENE_SPLASH);
			ads.OnSceneStart(ScenesDefinitions.SCENE_SPLASH);
			Assert.False(AdsLibManager.BannersServing);

			// With no offers the service reports NotAvailable, with offers but the default result
			// the video counts as Skipped, and CLOSE_FINISHED makes it Completed.
			Assert.Equal("NotAvailable", PlayVideo());
			SponsorPayPlugin.StandInOffersAvailable = true;
			Assert.Equal("Skipped", PlayVideo());
			SponsorPayPlugin.StandInVideoResult = "CLOSE_FINISHED";
			Assert.Equal("Completed", PlayVideo());
			NoExceptions();
		}

		[Fact]
		public void On_events_an_interstitial_follows_the_scene_start_and_spaced_scene_events_but_none_in_video_lock_mode()
		{
			StartGame(ABType.B);
			LoadLevel(ScenesDefinitions.SCENE_BABYSHOP);
			ads.OnSceneStart(ScenesDefinitions.SCENE_BABYSHOP);
			// Group B: the first interstitial comes between 9.5 and 10.5 s after the scene start.
			EngineHost.RunSeconds(9.5f);
			Assert.Equal(0, AdsLibManager.InterstitialsShown);
			EngineHost.RunSeconds(1f);
			Assert.Equal(1, AdsLibManager.InterstitialsShown);

			// This event gives no ad; after 60 s more, the event with 2 gives one between 1.5 and
			// 2.5 s later.
			ads.OnSceneEvent(ScenesDefinitions.SCENE_BABYSHOP);   // within 60 s of the last one
			EngineHost.RunSeconds(60f);
			ads.OnSceneEvent(ScenesDefinitions.SCENE_BABYSHOP, 2);
			EngineHost.RunSeconds(1.5f);
			Assert.Equal(1, AdsLibManager.InterstitialsShown);
			EngineHost.RunSeconds(1f);
			Assert.Equal(2, AdsLibManager.InterstitialsShown);

			// In video lock mode an event 61 s after the last ad still gives none within 1 s.
			ads.SetLockInfo(LockModeEnum.VIDEO_LOCK, LockTargetModeEnum.ITEMS);
			EngineHost.RunSeconds(61f);
			ads.OnSceneEvent(ScenesDefinitions.SCENE_BABYSHOP);
			EngineHost.RunSeconds(1f);
			Assert.Equal(2, AdsLibManager.InterstitialsShown);
			NoExceptions();
		}
	}
}
