/*
 * On entering its animator state, writes a random integer from 0 to maxValue inclusive into the
 * named animator parameter.
 */
using UnityEngine;

public class RandomStateBehaviour : StateMachineBehaviour
{
	public string parameter = string.Empty;

	[Header("Random from [0, maxValue]")]
	public int maxValue = 1;
	
	 override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		
		// The integer Random.Range excludes its upper bound, hence the +1; maxValue 1 yields 0 or
		// 1.
		int value = Random.Range(0, maxValue+1);
		animator.SetInteger(parameter, value);
	}
}
