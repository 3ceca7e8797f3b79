using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.CYNORIX.GameManagerFramework
{
	// Event raised with each scene event the scene handles.
	[Serializable]
	public class SceneEvent : UnityEvent<SceneEventData>
	{
	}

	/// <summary>
	/// Scene with a chain of states, a help manager, a per-scene audio configuration and scene events.
	/// </summary>
	public class Scene : BaseScene
	{
		// First state of the chain; each state names the next one.
		public SceneStateBase initialState;

		public HelpManager helpManager;

		public AudioManagerPerScene audioConfig;

		public SceneEvent OnSceneEvent = new SceneEvent();

		private SceneStateBase _currentState;
		public SceneStateBase currentState { get { return _currentState; } }

		private readonly List<BaseRaycaster> _sceneRaycasts = new List<BaseRaycaster>();

		protected virtual void Start()
		{
		}

		public void InitStates()
		{
			_currentState = initialState;
			if (_currentState != null)
			{
				_currentState.InitState();
			}
		}

		// Finishes the current state and starts the given one.
		public void ChangeSceneState(SceneStateBase state)
		{
			if (_currentState != null)
			{
				_currentState.FinishState();
			}
			_currentState = state;
			if (_currentState != null)
			{
				_currentState.InitState();
			}
		}

		// Updates the current state and moves on to its next state once it has finished.
		public void UpdateSceneState()
		{
			if (_currentState == null)
			{
				return;
			}
			_currentState.UpdateState();
			if (_currentState.Finished)
			{
				ChangeSceneState(_currentState.nextState);
			}
		}

		public void HandleSceneEvent(SceneEventData eventData)
		{
			OnSceneEvent.Invoke(eventData);
		}

		public HelpManager GetHelpManager()
		{
			if (helpManager == null)
			{
				helpManager = FindObjectOfType<HelpManager>();
			}
			return helpManager;
		}

		public void DeactivateHelp()
		{
			if (GetHelpManager() != null)
			{
				helpManager.Deactivate();
			}
		}

		public void ActivateHelp()
		{
			if (GetHelpManager() != null)
			{
				helpManager.Activate();
			}
		}

		public void PlayAudio(string id)
		{
			if (audioConfig != null)
			{
				audioConfig.PlayAudio(id);
			}
		}

		public void StopAudio(string id)
		{
			if (audioConfig != null)
			{
				audioConfig.StopAudio(id);
			}
		}

		// Keeps the raycasters of this scene (not those of objects kept across scenes), so its buttons can be switched off and on together.
		public List<BaseRaycaster> GetSceneRaycasts()
		{
			_sceneRaycasts.Clear();
			foreach (BaseRaycaster raycaster in FindObjectsOfType<BaseRaycaster>())
			{
				if (raycaster.gameObject.scene.name == gameObject.scene.name)
				{
					_sceneRaycasts.Add(raycaster);
				}
			}
			return _sceneRaycasts;
		}

		public virtual void DeactivateButtons()
		{
			foreach (BaseRaycaster raycaster in _sceneRaycasts)
			{
				if (raycaster != null) raycaster.enabled = false;
			}
		}

		public virtual void ActivateButtons()
		{
			foreach (BaseRaycaster raycaster in _sceneRaycasts)
			{
				if (raycaster != null) raycaster.enabled = true;
			}
		}

		// Stops every scroll of the scene where it is.
		public void ResetScrolls()
		{
			foreach (ScrollRect scroll in FindObjectsOfType<ScrollRect>())
			{
				scroll.StopMovement();
			}
		}
	}
}
