/*
 * Forwards an animation-finished call to the bottle object it belongs to.
 */
using UnityEngine;


public class KindergartenMilkTrigger : MonoBehaviour
{

    public KindergartenFeedingBottleActionObject father;
    public void OnAnimationFinish()
    {
        father.AnimationFinish();
    }


}
