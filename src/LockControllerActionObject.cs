/*
 * Locks a scene object that carries an ActionObject. Locking disables the object and shows the
 * inherited lock visual; unlocking re-enables the object and, for tap objects, fires the tap.
 * Start and OnScrollUpdate first copy the popup, purchase and unique ids from the object's
 * AppDataBase into the inherited fields, then re-evaluate the lock through UpdateLock.
 */
using UnityEngine;


[RequireComponent(typeof(ActionObject))]
public class LockControllerActionObject : LockController
{
    [RedNull]
    public ActionObject actionObject;


    protected override void Start()
    {
        base.Start();
        
        if (this.actionObject == null)
        {
            this.actionObject = base.GetComponent<ActionObject>() as ActionObject;
        }
        if(actionObject != null)
        {
            this.UpdateInternalInfo();
            this.UpdateLock();
        }
    }


    protected virtual void OnScrollUpdate()
    {
        this.UpdateInternalInfo();
        this.UpdateLock();
    }


    protected virtual void UpdateInternalInfo()
    {
        if (this.actionObject == null)
        {
            Debug.LogWarning(string.Format("[LockActionObject] {0} actionObject == NULL", this.gameObject.name));
            return;
        }

        // If either component is missing, the method only warns and the previously copied ids are
        // kept.
        AppDataBase actionObjectData = this.actionObject.GetComponent<AppDataBase>();
        if (actionObjectData == null)
        {
            Debug.LogWarning(string.Format("[LockActionObject] {0} data == NULL", this.gameObject.name));
            return;
        }

        this.unlockPopupId = actionObjectData.purchasePopupId;
        this.unlockId = actionObjectData.purchaseId;
        this.uniqueId = actionObjectData.id;
    }



    public override void Lock()
    {
        if(this.actionObject != null)
        {
            // The object is disabled even while it is busy.
            this.actionObject.enabled = false;
        }

        // The lock visual is shown only when the object is idle or absent. A lock requested
        // mid-action therefore leaves _locked false, and a later Unlock will do nothing.
        if(this.actionObject == null || this.actionObject.actionState == ActionObject.ActionObjectState.IDLE)
        {
            this.lockBase.gameObject.SetActive(true);
            this.lockBase.Lock();
            this._locked = true;
        }
    }
    public override void ForceLock()
    {
        this.Lock();
    }
    public override void Unlock()
    {
        // Only a real lock is undone. The forced tap runs after the lock visual is cleared and
        // before _locked is reset.
        if(this._locked)
        {
            if(this.actionObject != null)
            {
                this.actionObject.enabled = true;
            }

            this.lockBase.Unlock();
            this.DoActionWithActionObject();
            this._locked = false;
        }

        
    }
    /// <summary>
    /// Unlike Unlock, this runs whatever _locked holds and triggers no tap.
    /// </summary>
    public override void ForceUnlock()
    {
        if(this.actionObject != null)
        {
            this.actionObject.enabled = true;
        }

        this.lockBase.ForceUnlock();
        this._locked = false;
    }

    private void DoActionWithActionObject()
    {
        if(this.actionObject != null)
        {
            if(this.actionObject is AppActionObjectTap)
            {
                (this.actionObject as AppActionObjectTap).ForceTap();
            }
        }
    }
}
