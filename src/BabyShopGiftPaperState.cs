/*
 * Gift paper step: the body moves into the box while the box enters, then the cover plays
 * "CoverIn" once the body's "InBox" clip ends. It also rebuilds the scroll, plays the voice and
 * adds an audio layer without calling the base InitState.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;



public class BabyShopGiftPaperState: BabyShopStateBase {
	public Animator body; 
	public Animator box; 
	// Use this for initialization
	public override void InitState () {
		// Started by name, so the method must keep the name entryBox.
		StartCoroutine ("entryBox"); 
		BabyShopScene scene = currentScene as BabyShopScene;
		scene.RebuildScroll (scrollId);
		scene.PlayAudio(IdVoice);		
		scene.audioConfig.AddAudioLayer();
		
	}
	
	
	public override void FinishState(){
		AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		base.FinishState ();
	}



	public IEnumerator entryBox(){
		body.Play ("InBox", 0);
		box.Play ("BoxIn");
		yield return StartCoroutine (body.WhilePlaying ("InBox"));
		box.Play ("CoverIn");
	}
}
