/*
 * Sticker step: after the base init it shows the sticker; finishing reports the objective.
 */
using UnityEngine;

public class BabyShopStickerState: BabyShopStateBase {
	public SpriteRenderer sticker;
	// Use this for initialization
	public override void InitState () {
		base.InitState ();
		sticker.enabled = true;
	}

	public override void FinishState(){
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}
}
