/*
 * Main drop target for tools. The dropped object's PharmacyDataTool supplies the activity prefab,
 * which is handed to the main zone controller before it handles the drop. A drop sound then plays
 * for the scale, blood pressure and ultrasound types.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PharmacyActionZoneMain : ActionZoneCollision
{
    public PharmacyMainZoneController manager;
    public string basculeDropSound;
    public string bloodPressureDropSound;
    public string ultraSoundDropSound;
    public PharmacyScene scene;
    public Animator girl;

    public override void DoActionWithActionObject(ActionObject actionObject) {
		base.DoActionWithActionObject (actionObject);

        // The prefab is set before mainZoneDoAction so that call can use it; every dropped object
        // must carry a PharmacyDataTool.
        manager.prefabActivity = actionObject.GetComponent<PharmacyDataTool>().activityPrefab;
        manager.mainZoneDoAction(actionObject);

        // Other types play no sound here.
        switch (actionObject.type)
        {
            case ActionObjectType.BASCULE:
                scene.PlayAudio(basculeDropSound);
                break;
            case ActionObjectType.BLOODPRESSURE:
                scene.PlayAudio(bloodPressureDropSound);
                break;
            case ActionObjectType.ULTRASOUND:
                scene.PlayAudio(ultraSoundDropSound);
                break;
        }
    }

    public void OnTap() { 
        girl.SetTrigger("OnTap");
    }
}
