/*
 * Button step: after the base init it shows the listed sprites and adds an audio layer to the
 * current scene; finishing reports the objective before the base cleanup.
 */
using System.Collections.Generic;
using CYNORIX;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopButtonState: BabyShopStateBase {
	public List<SpriteRenderer> spritesToActivate = new List<SpriteRenderer>();
	// Use this for initialization
	public override void InitState () {
		base.InitState ();

		for(int i = 0; i < spritesToActivate.Count; i++) {
			spritesToActivate[i].enabled = true;
		}

		BabyShopScene scene = GameManager.Instance.currentScene as BabyShopScene;
		scene.audioConfig.AddAudioLayer();
	}
	
	
	public override void FinishState(){

		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}
}
