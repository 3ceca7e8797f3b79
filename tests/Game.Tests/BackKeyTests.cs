using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class BackKeyTests : GameTest
	{
		class PlainScene : BaseScene { }

		[Fact]
		public void Android_back_key_quits_on_home_and_title_and_loads_home_from_an_activity()
		{
			foreach (var scene in new[] { ScenesDefinitions.SCENE_TITLE, ScenesDefinitions.MENU_HOME, ScenesDefinitions.SCENE_PHARMACY })
				EngineHost.RegisterScene(scene, () => GameScenes.Make<PlainScene>("Scene"));
			EngineHost.LoadScene(ScenesDefinitions.SCENE_TITLE);
			EngineHost.MakeObjects(() =>
			{
				GameScenes.Make<GameManager>("GameManager");
				GameScenes.Make<SystemUIController_Android>("SystemUI").gameObject.AddComponent<DontDestroyOnLoadGameObject>();
			});
			EngineHost.Step();
			Assert.True(DisableSystemUI.Calls > 0);

			EngineHost.PressKey(KeyCode.Escape);
			Assert.Equal(1, Application.QuitCount);

			GameManager.Instance.LoadLevel(ScenesDefinitions.SCENE_PHARMACY);
			EngineHost.RunUntil(() => !GameManager.Instance.isLoading, 10f);
			EngineHost.PressKey(KeyCode.Escape);
			Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == ScenesDefinitions.MENU_HOME, 10f));
			Assert.Equal(1, Application.QuitCount);

			EngineHost.RunUntil(() => !GameManager.Instance.isLoading, 10f);
			EngineHost.PressKey(KeyCode.Escape);
			Assert.Equal(2, Application.QuitCount);
			NoExceptions();
		}
	}
}
