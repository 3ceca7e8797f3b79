using UnityEngine;

namespace com.CYNORIX.GameManagerFramework
{
	/// <summary>
	/// One instance of T for the game: Instance finds the object in the loaded scenes or, when there is none,
	/// creates it on a new GameObject and initialises it.
	/// </summary>
	public abstract class SingletonGameObject<T> : MonoBehaviour where T : SingletonGameObject<T>
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
					{
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
						_instance.Initialize();
					}
				}
				return _instance;
			}
		}

		// True when an instance is loaded; never creates one, so it is safe during teardown.
		public static bool exists
		{
			get
			{
				if (_instance == null) _instance = FindObjectOfType<T>();
				return _instance != null;
			}
		}

		public virtual void Initialize()
		{
		}

		protected virtual void OnDestroy()
		{
			if (_instance == this) _instance = null;
		}
	}
}
