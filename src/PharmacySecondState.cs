/*
 * Second guided state: each update the scene requests clears the scene's flag, and the state
 * advances to nextState once the controller's zone check passes.
 */
using UnityEngine;

public class PharmacySecondState : PharmacyBaseState
{
    public PharmacyMainZoneController controller;

    public override void UpdateState()
    {
        base.UpdateState();
        PharmacyScene pharmacyScene = currentScene as PharmacyScene;
        pharmacyScene.actionZoneFinish = false;
        if (controller.checkZones()) {
            pharmacyScene.ChangeSceneState(nextState);
        } 
    }
}
