/*
 * Purchase-mode overlay button whose action asks its LockControllerScene to open the store,
 * warning if the controller is another type.
 */
using UnityEngine;


public class LockScenePurchaseMode : LockUIButton
{
    public override void DoAction()
    {
        LockControllerScene lockController = this.lockController as LockControllerScene;
        if(lockController == null)
        {
            Debug.LogWarning("[LockScenePurchaseMode] lockController as LockControllerScene == NULL");
            return;
        }


        lockController.DoActionShowStore();
    }
}
