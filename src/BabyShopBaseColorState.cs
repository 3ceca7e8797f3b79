/*
 * Base color step: plays the baby body "In" animation, rebuilds the scroll and plays the voice
 * without calling the base InitState; finishing disables the colored body animator and reports the
 * objective.
 */
using UnityEngine;

public class BabyShopBaseColorState: BabyShopStateBase {
	public Animator babyBody; 
	public Animator babyBodyColored; 
	// Use this for initialization
	public override void InitState () {
		BabyShopScene scene = currentScene as BabyShopScene;
		 
		babyBody.Play("In");		
		scene.RebuildScroll (scrollId);
		scene.PlayAudio(IdVoice);
	}
	
	
	public override void FinishState(){
		babyBodyColored.enabled = false;
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}
}
