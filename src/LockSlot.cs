/*
 * Lock trigger that ignores time and fires when a 'SceneEventSlot' event reports the slot state
 * named by the trigger data's 'Slot' entry.
 */
using UnityEngine;

public class LockSlot : LockSceneTriggerBase
{
    private string slotState;

    public LockSlot(LockTriggerData triggerData) : base(triggerData)
    {
        // The indexer throws when 'Slot' is missing.
        this.slotState = triggerData.customData["Slot"];
    }

    public override void Update()
    {
        //Do nothing
    }

    public override void HandleSceneEvent(SceneEventData sceneEventData)
    {
        if (sceneEventData == null)
            return;

        if (sceneEventData.id == "SceneEventSlot")
        {
            SceneEventDataSlot eventData = sceneEventData as SceneEventDataSlot;
            // States are compared with exact string equality.
            if (eventData != null && eventData.currentState == slotState)
            {
                this._hasToLock = true;
            }
        }
    }
}
