/*
 * Main play state. It picks its scroll and its next state from the controller's mode, and it
 * advances once the controller reports that its zones are done.
 */
using UnityEngine;


public class PharmacyMainState : PharmacyBaseState
{
    public PharmacyScene scene;
    public PharmacyMainZoneController controller;
    public string scrollIdFree;
    public string scrollIdGuied;

    public string idVoice;

    public PharmacyBaseState finishState;
    public PharmacyBaseState guiedState;

    #region Unity callbacks

    public override void InitState()
    {
        base.InitState();
        scene.PlayAudio(idVoice);
    }

    protected override void Start()
    {
        base.Start();

        scene.PlayAudio(idVoice);

        // In guided mode the guided scroll and guided state follow this one; in any other mode the
        // free scroll and finish state follow.
        if (controller != null)
        {
            if (controller.sceneIsGuied)
            {
                scrollId = scrollIdGuied;
                nextState = guiedState;
            }else
            {
                scrollId = scrollIdFree;
                nextState = finishState;
            }
        }
    }

    #endregion

    /// <summary>
    /// Runs from PharmacyScene.Update while actionZoneFinish is set; clearing the flag first means
    /// there is one check for each request.
    /// </summary>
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
