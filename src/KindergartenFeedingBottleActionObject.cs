/*
 * Child bottle object. When its milk animation ends, it finishes the mouth zone and resets its
 * parent ActionObject. It then has the parent play its End state and destroy itself, and finally
 * calls onFinish.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class KindergartenFeedingBottleActionObject : ActionObjectCollisionStatic
{

    public delegate void OnAnimationFinish();

    public KindergartenBabyMouthActionZone zone;

    public Animator fatherAnim;
    public Animator milkAnim;

    public OnAnimationFinish onFinish;

    public void  AnimationFinish()
    {
        zone.isFinished = true;
        fatherAnim.GetComponent<ActionObject>().Reset();
        fatherAnim.gameObject.GetComponent<KindergartenActionObjectFeedeingBottleFather>().OnFinishZone();
        onFinish();
    }

}
