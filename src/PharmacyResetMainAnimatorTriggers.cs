/*
 * Clears six animator triggers whenever its state is entered, so a trigger set earlier cannot
 * carry over into a later transition.
 */
using UnityEngine;

public class PharmacyResetMainAnimatorTriggers : StateMachineBehaviour {
   
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        base.OnStateEnter(animator,stateInfo,layerIndex);
        animator.ResetTrigger("WaitingToIdle");
        animator.ResetTrigger("BasculeEnd");
        animator.ResetTrigger("UltraSoundEnd");
        animator.ResetTrigger("ThermometherEnd");
        animator.ResetTrigger("SirupEnd");
        animator.ResetTrigger("OnTap");
    }

 }
