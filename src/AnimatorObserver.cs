/*
 * Watches one animator layer and raises OnStateChange with a state's name when the layer enters
 * one of the listed states. Initialize turns the names into hashes, and Update compares them with
 * the current full path hash each frame. Entries in states must therefore be full paths, layer
 * name plus state name, to match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AnimatorObserver : MonoBehaviour
{
	public Animator animator;
	public int layerIndex = 0;
	public string[] states;

	[Serializable]
	public class StateChangeEvent : UnityEvent<string>
	{
	}
	public StateChangeEvent OnStateChange;
	
	private Dictionary<int, string> _stateHashes = null;
	private int _currentStateHash = int.MinValue;
	private string _currentState = string.Empty;
	
	private bool _initialized = false;

	public bool Initialized
	{
		get
		{
			return _initialized;
		}
	}

	public string CurrentState
	{
		get
		{
			return _currentState;
		}
	}
	
	/// <summary>
	/// With no animator the component disables itself, and Initialize leaves _initialized false.
	/// </summary>
	private void Awake()
	{
		if (animator == null)
		{
			Debug.LogWarning("[AnimatorObserver] animator == null", gameObject);
			enabled = false;
		}
		
		Initialize();
	}
	
	private void OnValidate()
	{
		if (layerIndex < 0)
		{
			layerIndex = 0;
		}
	}
	
	private void Initialize()
	{
		if (animator == null)
		{
			_initialized = false;
			return;
		}
		
		if (_stateHashes == null)
		{
			_stateHashes = new Dictionary<int, string>();
		}
		else
		{
			_stateHashes.Clear();
		}
		
		for (int i = 0; i < states.Length; i++)
		{
			// Dictionary.Add throws on a duplicate name, so each entry in states must be unique,
			// and states must be non-null.
			_stateHashes.Add(Animator.StringToHash(states[i]), states[i]);
		}
		
		_currentStateHash = Int32.MinValue;
		_currentState = string.Empty;
		
		_initialized = true;
	}

	private void Update()
	{
		if (animator == null)
		{
			Debug.LogWarning("[AnimatorObserver] Animator == NULL");
			enabled = false;
			return;
		}
		
		if (layerIndex < 0 || layerIndex >= animator.layerCount)
		{
			Debug.LogWarning("[AnimatorObserver] Invalid Layer Index");
			enabled = false;
			return;
		}
		
		if (!_initialized)
		{
			Initialize();
		}
		

		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(layerIndex);
		
		// Entering an unlisted state only updates the hash, so CurrentState keeps the last listed
		// state and no event fires. Returning to that listed state later fires the event again.
		if (_currentStateHash != state.fullPathHash)
		{
			if (!_stateHashes.ContainsKey(state.fullPathHash))
			{
				_currentStateHash = state.fullPathHash;
			}
			else
			{
				_currentStateHash = state.fullPathHash;
				_currentState = _stateHashes[state.fullPathHash];
				InvokeOnStateChange();
			}
		}	
	}

	private void InvokeOnStateChange()
	{
		OnStateChange.Invoke(_currentState);
	}
}
