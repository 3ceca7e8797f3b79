/*
 * Accepts the object dropped on the arm. The object is reparented here, pinned at a fixed anchored
 * position and made non-draggable. The zone and its pop-up are marked finished, the listed swipe
 * zones and help triggers are switched on, and the drop sound plays.
 */
using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class PharmacyActionZoneArmBloodPressure : ActionZoneCollision {

    public PharmacyPopUpActivityBase managerPopUp;
    public List<PharmacyActionZonePopUpSwipe> zonesToActivate = new List<PharmacyActionZonePopUpSwipe>();
    public List<BasicHelpTrigger> helpsToActivate = new List<BasicHelpTrigger>();
    public string dropId;
    private PharmacyScene _scene;
    

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        actionObject.transform.SetParent(this.transform);
        actionObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(6.0f, 48.0f);
        // Turning off the collider and the collision script keeps the object fixed on the arm and
        // stops further drops with it.
        actionObject.GetComponent<BoxCollider2D>().enabled = false;
        actionObject.GetComponent<ActionObjectCollision>().enabled = false;
        isFinished = true;
        managerPopUp.zoneFinish = true;
        // The loop runs by zonesToActivate's count and uses the same index on helpsToActivate, so
        // the help list needs at least as many entries.
        for (int i=0 ; i < zonesToActivate.Count ; ++i) {
            zonesToActivate[i].enabled = true;
            helpsToActivate[i].enabled = true;
        }
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(dropId);
    }
}
