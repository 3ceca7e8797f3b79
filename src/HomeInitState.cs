/*
 * Scene state for home initialization whose init, update and finish steps are all empty.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class HomeInitState : SceneStateBase, ISceneState	{
    public override void InitState() {
    }

    public override void UpdateState() {
    }

    public override void FinishState() {
    }
}
