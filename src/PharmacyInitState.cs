/*
 * On entry, moves straight to nextState without rebuilding the scroll.
 */
using UnityEngine;

public class PharmacyInitState : PharmacyBaseState
{
	public override void InitState()
	{
		(currentScene as PharmacyScene).ChangeSceneState(nextState);
	}
}
