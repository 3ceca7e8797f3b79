/*
 * Kitchen step: on entry it runs the base setup, plays the kitchen intro voice and adds one audio
 * layer. On exit it reports the objective as completed before the base teardown.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class KidergartenKitchenState : KidergartenBaseState {

	// Use this for initialization
	void Start () {
	
	}

    public override void InitState()
    {
        base.InitState();
        KindergartenScene scene = GameManager.Instance.currentScene as KindergartenScene;
        scene.PlayAudio("kitchen_Init_Voice");
        scene.audioConfig.AddAudioLayer();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void FinishState()
    {
        AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
        base.FinishState();
    }
}
