/*
 * Ultrasound probe zone. Entering enables the screen animator, and leaving disables it and stops
 * the action sound. A timed action plays the sound and, the first time only, starts the baby scan
 * animation. The dropped object is kept in _ao so PharmacyUltraSoundSetBabys can reset it when the
 * scan ends.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class PharmacyActionZoneUltraSound : ActionZoneCollisionTimedAction {

    public Animator screenAnim;
    public PharmacyUltraSoundSetBabys screenController;
    public ActionObject _ao;
    private PharmacyScene _scene;
    public string idAction;
    private bool isFirstTime = true;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        _ao = actionObject;
        // StartAnim runs only once, so later contacts replay the sound but do not restart the
        // scan.
        if(isFirstTime) { 
            screenController.StartAnim();
            isFirstTime = false;
        }
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(idAction);
    }

    protected override void OnCollisionEnterHandler(ActionObject actionObject)
    {
        base.OnCollisionEnterHandler(actionObject);
        screenAnim.enabled = true;
    }

    protected override void OnCollisionExitHandler(ActionObject actionObject)
    {
        base.OnCollisionExitHandler(actionObject);
        screenAnim.enabled = false;
        _scene.StopAudio(idAction);
    }

}
