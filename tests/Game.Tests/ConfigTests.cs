/*
 * Tests the game config manager against a local content server. At first the bundled config
 * answers, giving 10 reward points. The server's config then replaces it, is saved as a
 * *_gameConfig.json file, and is read again after a restart with the server gone. With no server
 * and no cached copy, the bundled values stay. configsReceived counts OnGetConfigFromServer
 * events.
 */
using System.IO;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ConfigTests : GameTest
	{
		GameConfigManager manager;
		int configsReceived;

		void StartConfigManager()
		{
			EngineHost.MakeObjects(() => manager = GameScenes.MakeGameConfigManager());
			// The handler is added before the first Step so the event is not missed.
			manager.OnGetConfigFromServer += () => configsReceived++;
			EngineHost.Step();
		}

		[Fact]
		public void Server_game_config_is_downloaded_imported_and_cached_and_the_cache_serves_when_the_server_is_down()
		{
			using (GameScenes.StartContentServer())
			{
				StartConfigManager();
				Assert.Equal(10, manager.GetSceneRewardPoints(ScenesDefinitions.SCENE_BABYSHOP));
				Assert.True(EngineHost.RunUntil(() => configsReceived == 1, 5f));
				Assert.Same(manager, GameManager.Instance.GameConfigManager);
				Assert.Equal(15, manager.GetSceneRewardPoints(ScenesDefinitions.SCENE_BABYSHOP));
				Assert.Equal("1.1.0", manager.localConfig.config.lastAndroidBundleVersion);
				Assert.Equal(130, manager.GetObjectPrize("FameObject12"));
				Assert.Equal(5, manager.GetNumberOfObjectsPerScene(ScenesDefinitions.SCENE_DRESSUP));
				Assert.Equal("3", manager.GetSceneCustomParam(ScenesDefinitions.SCENE_CATERING, "ClientsToAttends"));
				// The cached file holds the downloaded value of 15.
				Assert.Contains("\"points\": 15", File.ReadAllText(Assert.Single(Directory.GetFiles(DataPath, "*_gameConfig.json"))));
			}
			Restart();
			configsReceived = 0;
			StartConfigManager();
			Assert.True(EngineHost.RunUntil(() => configsReceived == 1, 5f));
			Assert.Equal(15, manager.GetSceneRewardPoints(ScenesDefinitions.SCENE_BABYSHOP));
			NoExceptions();
		}

		[Fact]
		public void A_failed_download_without_a_cached_copy_keeps_the_bundled_config()
		{
			// The server is started and disposed at once, so the download fails; the event still
			// fires once.
			GameScenes.StartContentServer().Dispose();
			StartConfigManager();
			Assert.True(EngineHost.RunUntil(() => configsReceived == 1, 5f));
			Assert.Equal(10, manager.GetSceneRewardPoints(ScenesDefinitions.SCENE_BABYSHOP));
			NoExceptions();
		}
	}
}
