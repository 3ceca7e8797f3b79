/*
 * Marks itself finished at once, then asks the scene to advance its state.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class CateringInitState : SceneStateBase
{

    public override void InitState()
    {
        base.InitState();

        _finished = true;

        Scene scene = currentScene as Scene;
        scene.UpdateSceneState();
    }
}
