using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Script to go to HallOfFame by Clicking on Counter
/// </summary>
public class CounterToHallOfFameScene : MonoBehaviour 
{
	//Tap on Counter to Go To HallOfFame
	public void OnTap()
	{
		// Loads the scene by its name, "HallOfFame".
		SingletonGameObject<GameManager>.Instance.LoadLevel ("HallOfFame");
	}
}
