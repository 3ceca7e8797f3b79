using UnityEngine;

namespace com.CYNORIX.GameManagerFramework
{
	/// <summary>
	/// Base of the game's configuration asset that a scene references.
	/// </summary>
	public class GameManagerObject : ScriptableObject
	{
	}
}
