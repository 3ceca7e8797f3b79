using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopBoxDecorationController : MonoBehaviour
{
	/// <summary>
	/// A counter that only ever grows until ResetState sets it back to zero.
	/// </summary>
	public int state;
	//Variable used to know if the user is using a paper for first time.
	public bool isFIrstTime = true;

	/// <summary>
	/// Adds the state.
	/// </summary>
	public void AddState()
	{
		state += 1;

		//Audio of the tutorial, in case it's the first time usign this paper
		if (isFIrstTime) {
			isFIrstTime = false;
			AppScene currentScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
			// This has no null check, so it throws when the current scene is not an AppScene.
			currentScene.PlayAudio ("First_Paper_Use");

		}
	}
	/// <summary>
	/// Checks the state.
	/// </summary>
	/// <returns>The state.</returns>
	public int checkState()
	{
		return state;
	}
	/// <summary>
	/// Resets the state.
	/// </summary>
	public void ResetState()
	{
		state = 0;
	}
		
}
