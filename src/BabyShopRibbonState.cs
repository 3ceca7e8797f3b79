/*
 * Ribbon step: after the base init it marks the listed zones unfinished so they must be completed
 * again, and adds an audio layer. Finishing plays the gift bow "In" and reports the objective.
 */
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopRibbonState: BabyShopStateBase {
	public Animator giftBow;
	public List<ActionZone> restartZones=new List<ActionZone>();
	// Use this for initialization
	public override void InitState () {
		base.InitState ();
		for (int i =0; i<restartZones.Count;i++) {
			restartZones [i].isFinished = false;
		}
		BabyShopScene scene = GameManager.Instance.currentScene as BabyShopScene;
		scene.audioConfig.AddAudioLayer();

	}
	
	
	public override void FinishState(){

		giftBow.Play ("In");
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}
}
