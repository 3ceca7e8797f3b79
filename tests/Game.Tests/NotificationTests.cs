using System;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class NotificationTests : AppTest
	{
		IDisposable server;
		Canvas homeCanvas;

		public override void Dispose() { server?.Dispose(); base.Dispose(); }

		// A first scene with the config manager and its notification manager; "Home" is a scene class with its canvas
		void StartGame(bool serverUp = true)
		{
			server = GameScenes.StartContentServer();
			if (!serverUp) server.Dispose();
			GameScenes.RegisterServiceResources();
			EngineHost.RegisterScene("Start", () => { });
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_HOME, () => homeCanvas = GameScenes.Make<Canvas>("Canvas", GameScenes.Make<Scene>("Home").transform));
			EngineHost.RegisterScene(ScenesDefinitions.SCENE_DRESSUP, () => { });
			bool received = false;
			GameConfigManager config = null;
			EngineHost.LoadScene("Start", () => GameScenes.MakeNotificationManager(config = GameScenes.MakeGameConfigManager()));
			config.OnGetConfigFromServer += () => received = true;
			Assert.True(EngineHost.RunUntil(() => received, 5f));
		}

		static UpdateNotificationPopUpController Popup() { return Find<UpdateNotificationPopUpController>(); }

		static bool Shown(float seconds) { return EngineHost.RunUntil(() => Popup() != null, seconds); }

		[Fact]
		public void The_update_notification_shows_in_Home_after_its_delay_when_the_server_version_differs()
		{
			StartAtTitle();
			GameManager.Instance.LoadLevel(ScenesDefinitions.SCENE_HOME);
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == ScenesDefinitions.SCENE_HOME, 5f));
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
			StartGame();
			EngineHost.LoadScene(ScenesDefinitions.SCENE_HOME);
			Assert.True(Shown(4f));
			Popup().Close();
			EngineHost.LoadScene(ScenesDefinitions.SCENE_DRESSUP);
			EngineHost.LoadScene(ScenesDefinitions.SCENE_HOME);
			Assert.False(Shown(5f));

			server.Dispose();
			Restart();
			StartGame();
			EngineHost.LoadScene(ScenesDefinitions.SCENE_HOME);
			Assert.True(Shown(4f));
			NoExceptions();
		}

		[Fact]
		public void With_the_bundled_config_the_version_is_the_app_version_and_no_update_notification_shows()
		{
			StartGame(serverUp: false);
			EngineHost.LoadScene(ScenesDefinitions.SCENE_HOME);
			Assert.False(Shown(6f));
			NoExceptions();
		}
	}
}
