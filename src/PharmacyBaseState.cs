/*
 * On entry, asks the pharmacy scene to rebuild its scroll with the prefab group named by scrollId.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class PharmacyBaseState : SceneStateBase
{
    public string scrollId;
   
    public override void InitState()
    {
        base.InitState();
        PharmacyScene scene = currentScene as PharmacyScene;
        scene.RebuildScroll(scrollId);

    }
    public override void FinishState()
    {
        base.FinishState();
    }
}
