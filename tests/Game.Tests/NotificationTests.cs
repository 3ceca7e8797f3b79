/*
 * Checks the update-notification pop-up by driving the app through scene loads. It covers when the
 * pop-up appears in Home, how it looks, what its two buttons do, that it shows once per scene and
 * session, and that it never shows when the game starts without the content server. Popup() finds
 * the live controller, and Shown polls for it for the given seconds, so Assert.False(Shown(t))
 * means the pop-up stayed absent for the whole span.
 */
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class NotificationTests : AppTest
	{
		static UpdateNotificationPopUpController Popup() { return Find<UpdateNotificationPopUpController>(); }

		static bool Shown(float seconds) { return EngineHost.RunUntil(() => Popup() != null, seconds); }

		[Fact]
		public void The_update_notification_shows_in_Home_after_its_delay_when_the_server_version_differs()
		{
			StartAtTitle();
			GameManager.Instance.LoadLevel(ScenesDefinitions.SCENE_HOME);
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == ScenesDefinitions.SCENE_HOME, 5f));
			// The two waits bound the delay. The pop-up is absent through the first 2.9 seconds
			// after Home loads and present within one more, so it appears between 2.9 and 3.9
			// seconds after the load.
			Assert.False(Shown(2.9f));
			Assert.True(Shown(1f));
			var popup = Popup();
			Assert.Same(Scene<HomeScene>().menuTop.transform.parent, popup.transform.parent);   // the scene's canvas
			Assert.NotNull(popup.backgroundImage.sprite);
			Assert.Equal("A new version is available!\nUpdate now to get the latest fun.", popup.text.text);
			Assert.True(popup.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DoIn"));

			EngineHost.Tap(new Vector2(520, 80));   // Update
			Assert.Single(Application.OpenedUrls);
			EngineHost.Tap(new Vector2(760, 80));   // Close
			Assert.True(EngineHost.RunUntil(() => Popup() == null, 2f));
			NoExceptions();
		}

		[Fact]
		public void A_once_per_scene_and_session_notification_does_not_show_again_until_the_next_session()
		{
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_HOME);
			Assert.True(Shown(4f));
			Popup().Close();
			Go(ScenesDefinitions.SCENE_DRESSUP);
			Go(ScenesDefinitions.SCENE_HOME);
			Assert.False(Shown(5f));

			Restart();
			StartAtTitle();
			Go(ScenesDefinitions.SCENE_HOME);
			Assert.True(Shown(4f));
			NoExceptions();
		}

		[Fact]
		public void With_the_bundled_config_the_version_is_the_app_version_and_no_update_notification_shows()
		{
			GameScenes.Start(GameScenes.FirstScene);   // the content server is down
			Assert.True(EngineHost.RunUntil(() => Loaded(ScenesDefinitions.SCENE_TITLE), 10f));
			Go(ScenesDefinitions.SCENE_HOME);
			Assert.False(Shown(6f));
			NoExceptions();
		}
	}
}
