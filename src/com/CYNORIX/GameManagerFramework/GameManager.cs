using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.CYNORIX.GameManagerFramework
{
	/// <summary>
	/// Coroutines that other parts hook around a level change, run one after another by ascending order.
	/// </summary>
	public class LevelCoroutineList
	{
		private readonly List<KeyValuePair<int, Func<IEnumerator>>> _funcs = new List<KeyValuePair<int, Func<IEnumerator>>>();

		public void Add(Func<IEnumerator> func, int order)
		{
			// Kept sorted by order; funcs of the same order stay in the order they were added
			int i = _funcs.Count;
			while (i > 0 && _funcs[i - 1].Key > order)
			{
				i--;
			}
			_funcs.Insert(i, new KeyValuePair<int, Func<IEnumerator>>(order, func));
		}

		public void RemoveFunc(Func<IEnumerator> func)
		{
			for (int i = _funcs.Count - 1; i >= 0; i--)
			{
				if (_funcs[i].Value.Equals(func))
				{
					_funcs.RemoveAt(i);
				}
			}
		}

		public IEnumerator Run()
		{
			foreach (KeyValuePair<int, Func<IEnumerator>> f in _funcs.ToArray())
			{
				yield return f.Value();
			}
		}
	}

	/// <summary>
	/// Loads levels: runs the before-unload coroutines, loads the scene through the engine, finds its BaseScene,
	/// initialises it and its plugs, then runs the after-init coroutines. Relays the application's pause.
	/// </summary>
	public class GameManager : SingletonGameObject<GameManager>
	{
		// Level loaded through LoadLevel when the game starts; empty keeps the scene that is already loaded.
		public string firstLevel;

		public bool showLoading = true;

		public BaseScene currentScene;

		public readonly LevelCoroutineList BeforeUnloadLevelCoroutine = new LevelCoroutineList();
		public readonly LevelCoroutineList AfterInitLevelCoroutine = new LevelCoroutineList();

		public event Action<bool> OnPause;

		private bool _isLoading;
		public bool isLoading { get { return _isLoading; } }

		private GameConfigManagerBase _gameConfigManager;
		public GameConfigManagerBase GameConfigManager
		{
			get
			{
				if (_gameConfigManager == null) _gameConfigManager = FindObjectOfType<GameConfigManagerBase>();
				return _gameConfigManager;
			}
		}

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			foreach (ScenePlug plug in Resources.FindObjectsOfTypeAll<ScenePlug>())
			{
				plug.GameInit();
			}

			if (!string.IsNullOrEmpty(firstLevel))
			{
				LoadLevel(firstLevel);
			}
			else
			{
				InitLoadedScene();
			}
		}

		private void OnApplicationPause(bool paused)
		{
			if (OnPause != null) OnPause(paused);
		}

		public void LoadLevel(string levelName)
		{
			if (_isLoading) return;
			_isLoading = true;
			StartCoroutine(LoadLevelCoroutine(levelName));
		}

		private IEnumerator LoadLevelCoroutine(string levelName)
		{
			yield return BeforeUnloadLevelCoroutine.Run();

			foreach (ScenePlug plug in Resources.FindObjectsOfTypeAll<ScenePlug>())
			{
				plug.SceneUnload();
			}
			currentScene = null;

			AsyncOperation load = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
			yield return load;

			InitLoadedScene();

			yield return AfterInitLevelCoroutine.Run();
			_isLoading = false;
		}

		private void InitLoadedScene()
		{
			currentScene = FindObjectOfType<BaseScene>();
			if (currentScene == null) return;
			currentScene.Init();
			foreach (ScenePlug plug in Resources.FindObjectsOfTypeAll<ScenePlug>())
			{
				plug.SceneInit(currentScene);
			}
		}
	}
}
