using UnityEngine;

namespace com.CYNORIX.GameManagerFramework
{
	/// <summary>
	/// A component that lives with a scene: the GameManager tells it when its scene is initialised and unloaded.
	/// </summary>
	public class ScenePlug : MonoBehaviour
	{
		public BaseScene currentScene;

		internal void SceneInit(BaseScene scene)
		{
			OnSceneInit(scene);
		}

		internal void SceneUnload()
		{
			OnSceneUnload();
		}

		internal virtual void GameInit()
		{
		}

		protected virtual void OnSceneInit(BaseScene scene)
		{
			currentScene = scene;
		}

		protected virtual void OnSceneUnload()
		{
			currentScene = null;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnDestroy()
		{
		}
	}

	/// <summary>
	/// A plug that lives for the whole game: one instance, told once when the game starts.
	/// </summary>
	public class ScenePlugSingleton<T> : ScenePlug where T : ScenePlugSingleton<T>
	{
		private static T _instance;
		private bool _gameInitialized;

		public static T Instance
		{
			get
			{
				if (_instance == null) _instance = FindObjectOfType<T>();
				return _instance;
			}
		}

		internal override void GameInit()
		{
			if (_gameInitialized) return;
			_gameInitialized = true;
			OnGameInit();
		}

		protected virtual void OnGameInit()
		{
			_instance = (T)this;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_instance == this) _instance = null;
		}
	}
}
