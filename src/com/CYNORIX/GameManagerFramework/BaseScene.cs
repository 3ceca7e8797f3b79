using System.Linq;
using UnityEngine;
using com.CYNORIX.Common;

namespace com.CYNORIX.GameManagerFramework
{
	/// <summary>
	/// Marker attribute with no members; applied to gameManagerObject.
	/// </summary>
	public class RedNullAttribute : PropertyAttribute
	{
	}

	//A Base class for all the scenes which will be loaded when gameManager.LoadScene() is called 
	public class BaseScene : CustomBase
	{
		//bool to check wether the current scene has been loaded
		protected bool _initialized = false;

		//bool to check wether the game is currently paused
		protected bool _paused = false;

		//the camera which will display the scene
		public Camera sceneCamera;

		//The game manager object which you can add from the inspector
		[RedNull]
		public GameManagerObject gameManagerObject;

		//Check if sceneObject is ready to accept commands
		public bool initialized { get { return _initialized; } }

		protected override void OnEnable()
		{
			base.OnEnable();

			// The handler keeps _paused in step with the manager's pause state.
			SingletonGameObject<GameManager>.Instance.OnPause += OnPause;
		}

		// called when the game is paused or unpaused
		protected void OnPause( bool paused )
		{
			_paused = paused;
		}

		/// <summary>
		/// Overrides should call base so initialized becomes true.
		/// </summary>
		public virtual void Init()
		{
			_initialized = true;
		}

		//to unsubscribe to OnPause function and avoid memory leak
		protected override void OnDestroy()
		{
			// Skipped when no manager exists, so teardown does not go through Instance.
			if( SingletonGameObject<GameManager>.exists )
			{
				SingletonGameObject<GameManager>.Instance.OnPause -= OnPause;
			}
		}
	}
}
