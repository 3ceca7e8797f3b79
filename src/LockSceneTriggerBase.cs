/*
 * Base lock trigger that raises its lock flag once frame time summed in Update reaches the data's
 * triggerTime. Subclasses replace Update and HandleSceneEvent.
 */
using UnityEngine;

public class LockSceneTriggerBase
{
    protected bool _hasToLock;
    protected LockTriggerData _triggerData;
    protected float _time;

    public LockSceneTriggerBase(LockTriggerData triggerData)
    {
        this._triggerData = triggerData;
        this._time = 0.0f;
    }

    public virtual bool HasToLock()
    {
        return this._hasToLock;
    }

    public virtual void Update()
    {
        this._time += Time.deltaTime;
        // Nothing in this class clears the flag once it is set.
        if(this._time >= this._triggerData.triggerTime)
        {
            this._hasToLock = true;
        }
    }

    public virtual void HandleSceneEvent(SceneEventData sceneEventData)
    {

    }

}
