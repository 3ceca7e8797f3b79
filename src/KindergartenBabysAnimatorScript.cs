using UnityEngine;

/// <summary>
/// Clears pending stop triggers on entry, so a stop set before the state began does not end it at
/// once.
/// </summary>
public class KindergartenBabysAnimatorScript : StateMachineBehaviour
{
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.ResetTrigger("StopBubbles");
		animator.ResetTrigger("TowelStop");
	}
}
