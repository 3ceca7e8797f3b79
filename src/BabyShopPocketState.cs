/*
 * Pocket step: after the base init it shows the pocket placeholder and adds an audio layer;
 * finishing reports the objective.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopPocketState: BabyShopStateBase {

	public SpriteRenderer pocketPlaceHolder;
	// Use this for initialization
	public override void InitState () {
		base.InitState ();
		pocketPlaceHolder.enabled = true;
		BabyShopScene scene = GameManager.Instance.currentScene as BabyShopScene;
		scene.audioConfig.AddAudioLayer();
	}
	
	public override void FinishState(){
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}

}
