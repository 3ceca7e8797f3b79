using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class LevelLoadingTests : GameTest
	{
		class PlainScene : BaseScene { }

		[Fact]
		public void LoadLevel_fades_the_cover_in_and_out_and_initialises_the_new_scene()
		{
			EngineHost.RegisterScene("A", () => GameScenes.Make<PlainScene>("SceneA"));
			EngineHost.RegisterScene("B", () => GameScenes.Make<PlainScene>("SceneB"));
			EngineHost.LoadScene("A", () =>
			{
				GameScenes.Make<GameManager>("GameManager");
				var loading = GameScenes.Make<Loading>("Loading");
				loading.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
				loading.canvasGroup = GameScenes.Make<CanvasGroup>("Cover", loading.transform, c => c.alpha = 0f);
			});
			EngineHost.Step();
			var manager = GameManager.Instance;
			Assert.Equal("SceneA", manager.currentScene.name);
			Assert.True(manager.currentScene.initialized);

			manager.LoadLevel("B");
			manager.LoadLevel("A");  // ignored while loading
			var cover = Find<Loading>().canvasGroup;
			EngineHost.RunSeconds(1f);
			Assert.InRange(cover.alpha, 0.4f, 0.6f);
			Assert.Equal("A", Application.loadedLevelName);
			EngineHost.RunSeconds(1.2f);
			Assert.Equal("B", Application.loadedLevelName);
			Assert.Equal("SceneB", manager.currentScene.name);
			Assert.True(manager.isLoading);
			EngineHost.RunSeconds(2.1f);
			Assert.False(manager.isLoading);
			Assert.False(cover.gameObject.activeSelf);
			Assert.Equal("B", Application.loadedLevelName);
			NoExceptions();
		}
	}
}
