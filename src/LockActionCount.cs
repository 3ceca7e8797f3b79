/*
 * Lock trigger that ignores elapsed time and fires once the scene reports an action count at or
 * above a threshold read from the trigger data.
 */
using UnityEngine;

public class LockActionCount : LockSceneTriggerBase
{
    private int actionCount;

    public LockActionCount(LockTriggerData triggerData) : base(triggerData)
    {
        // If the 'ActionCount' key is missing, the dictionary indexer throws. If its value does
        // not parse, the threshold stays 0, so any action-count event locks.
        int.TryParse(triggerData.customData["ActionCount"], out this.actionCount);
    }

    public override void Update()
    {
        //Do nothing
    }

    public override void HandleSceneEvent(SceneEventData sceneEventData)
    {
        if (sceneEventData == null)
            return;

        if (sceneEventData.id == SceneEventDefs.EVENT_ACTION_COUNT)
        {
            SceneEventDataActionCount eventData = sceneEventData as SceneEventDataActionCount;
            if (eventData != null && eventData.actionCount >= this.actionCount)
            {
                this._hasToLock = true;
            }
        }
    }
}
