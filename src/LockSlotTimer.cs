/*
 * Slot trigger that also fires on elapsed time, restoring the timer that LockSlot disables.
 */
using UnityEngine;

public class LockSlotTimer : LockSlot
{
    public LockSlotTimer(LockTriggerData triggerData) : base(triggerData)
    {
    }

    public override void Update()
    {
        this._time += Time.deltaTime;
        if(this._time >= this._triggerData.triggerTime)
        {
            this._hasToLock = true;
        }
    }
}
