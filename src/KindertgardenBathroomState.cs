/*
 * Bathroom step. Its entry repeats the base list setup and scroll rebuild without calling the
 * base, raises a scene event, delays hiding the init sprites by one second, then plays the intro
 * audio and adds two audio layers. On exit it reports the objective before the base teardown.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class KindertgardenBathroomState : KidergartenBaseState {

    public override void InitState()
    {
        ActiveSprites();
        ActiveZones();

        KindergartenScene scene = currentScene as KindergartenScene;
        scene.RebuildScroll(scrollId);
        scene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_KINDERGARTEN_1));
        // Called by name after 1 s, so DeactiveSpritesOnInit must keep its name, and the sprites
        // stay visible during that second.
        Invoke("DeactiveSpritesOnInit",1f);
        scene.PlayAudio("Bathroom_Init_State");
        scene.audioConfig.AddAudioLayer();
        scene.audioConfig.AddAudioLayer();
    }

    public override void FinishState()
    {
        AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
        base.FinishState();
    }
  
}
