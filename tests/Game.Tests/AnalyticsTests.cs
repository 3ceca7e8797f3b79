using System.Linq;
using com.adjust.sdk;
using GameAnalyticsSDK.Wrapper;
using Player;
using Prime31;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class AnalyticsTests : GameTest
	{
		[Fact]
		public void AB_group_is_drawn_once_and_kept_across_restarts()
		{
			// A fresh test starts with no stored group, so the first GetABType call draws and
			// saves it.
			Assert.False(ABTestManager.IsABTypeSet());
			ABType drawn = ABTestManager.GetABType();
			Assert.True(ABTestManager.IsABTypeSet());
			Assert.Equal((int)drawn, PlayerPrefs.GetInt("AB_TYPE"));
			Assert.Equal(drawn == ABType.A ? "_A" : "_B", ABTestManager.GetABTypeSuffix());

			Restart();
			// Repeated reads after a restart never redraw: ten calls all equal the first draw.
			for (int i = 0; i < 10; i++) Assert.Equal(drawn, ABTestManager.GetABType());
		}

		[Fact]
		public void Design_progression_and_business_events_reach_GameAnalytics_with_the_names_GAManager_builds()
		{
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_PHARMACY, () => { });
			EngineHost.LoadScene(ScenesDefinitions.SCENE_PHARMACY);
			PaymentsManager payments = null;
			EngineHost.MakeObjects(() => { GameScenes.MakeAnalyticsManager(); payments = GameScenes.MakePaymentsManager(); });
			Assert.True(EngineHost.RunUntil(() => payments.ready, 5f));
			var analytics = AnalyticsManager.GetInstance();
			analytics.TrackPlayInScene();
			// The expected duration is computed from the clock at the assertion, so no frame may
			// run between the Home TrackPlayInScene call and Assert.Equal.
			float started = Time.time;
			analytics.TrackObjectiveCompleted();
			IAP.StandInPurchasesSucceed = true;
			payments.PurchaseProduct("com.elvetec.mnb3.pharmacy");
			Assert.True(EngineHost.RunUntil(() => payments.IsPaymentPurchased("com.elvetec.mnb3.pharmacy"), 1f));
			EngineHost.RunSeconds(3f);
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_HOME, () => { });
			EngineHost.LoadScene(ScenesDefinitions.SCENE_HOME);
			analytics.TrackPlayInScene();   // Home ends the game
			// Assert.Equal on sequences checks order and count, so any extra or reordered event
			// fails the test.
			Assert.Equal(new[]
			{
				"Design(start_app, 1)",
				"Design(start_game:Pharmacy)",
				"Progression(Start, Pharmacy, 000, 001, 0)",       // objective 0 of game progress 1
				"Progression(Complete, Pharmacy, 000, 001, 0)",
				"Progression(Start, Pharmacy, 001, 001, 0)",       // the next objective starts
				"Business(EUR, 99, SCENE, com.elvetec.mnb3.pharmacy, Pharmacy, {\"productId\":\"com.elvetec.mnb3.pharmacy\"}, google_play, stand-in)",
				"Design(iap:INGAME:com.elvetec.mnb3.pharmacy:OK:Pharmacy)",
				"Design(end_game:duration:Home, " + (Time.time - started) + ")",   // the timer and counter started with the game
				"Design(end_game:objectives:Home, 1)",
				"Design(end_game:hearts:Home, 0)",
				"Progression(Start, Home, 000, 001, 0)",
			}, GA_Wrapper.Recorded.Select(e => e.ToString()));
			Assert.Equal(new[] { "start android_app Production Error", "event android_scene_tool", "event android_buy_pharmacy" }, Adjust.Recorded);   // the Adjust prefab
			NoExceptions();
		}
	}
}
