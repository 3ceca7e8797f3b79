using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SceneTests : GameTest
	{
		class LoggingState : SceneStateBase
		{
			public List<string> log;
			public bool finishOnUpdate;
			public override void InitState() { log.Add("init " + id); }
			public override void UpdateState() { log.Add("update " + id); _finished = finishOnUpdate; }
			public override void FinishState() { log.Add("finish " + id); }
		}

		[Fact]
		public void Scene_runs_its_state_chain_raises_its_events_and_switches_its_own_buttons()
		{
			var log = new List<string>();
			Scene scene = null;
			GraphicRaycaster own = null, kept = null;
			EngineHost.MakeObjects(() =>
			{
				kept = GameScenes.Make<Canvas>("Gui").gameObject.AddComponent<GraphicRaycaster>();
				Object.DontDestroyOnLoad(kept.gameObject);
				own = GameScenes.Make<Canvas>("SceneCanvas").gameObject.AddComponent<GraphicRaycaster>();
				scene = GameScenes.Make<Scene>("Scene");
				LoggingState first = null;
				foreach (var id in new[] { "b", "a" })
					first = GameScenes.Make<LoggingState>("State-" + id, null, s => { s.id = id; s.log = log; s.finishOnUpdate = id == "a"; s.nextState = first; });
				scene.initialState = first;
			});
			EngineHost.Step();
			var events = new List<SceneEventData>();
			scene.OnSceneEvent.AddListener(events.Add);

			scene.InitStates();
			scene.UpdateSceneState();
			scene.UpdateSceneState();
			Assert.Equal(new[] { "init a", "update a", "finish a", "init b", "update b" }, log);
			Assert.Equal("b", scene.currentState.id);

			scene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_CATERING_SLOT_2));
			Assert.Equal("2", Assert.IsType<SceneEventDataSlot>(Assert.Single(events)).currentState);

			Assert.Equal(new[] { own }, scene.GetSceneRaycasts());
			scene.DeactivateButtons();
			Assert.False(own.enabled);
			Assert.True(kept.enabled);
			scene.ActivateButtons();
			Assert.True(own.enabled);
			NoExceptions();
		}
	}
}
