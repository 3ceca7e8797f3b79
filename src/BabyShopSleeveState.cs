/*
 * Sleeve step: after the base init it shows every sleeve placeholder and sends the first body-shop
 * scene event; finishing reports the objective.
 */
using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class BabyShopSleeveState: BabyShopStateBase {
	public List<SpriteRenderer> sleevePlaceHolder=new List<SpriteRenderer>();
    // Use this for initialization
    public override void InitState () {
		base.InitState ();
		for (int i = 0; i < sleevePlaceHolder.Count; i++) {
			sleevePlaceHolder[i].enabled = true;
		}
		AppScene scene = GameManager.Instance.currentScene as AppScene;
		scene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_BODYSHOP_1));
	}
	
	public override void FinishState(){
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}
}
