/*
 * Credit card step: it disables the finish-list colliders, hides the full scroll, brings in the
 * card machine and card, activates the first state zone, plays the voice and adds an audio layer.
 * The base InitState is not called, so the scroll is not rebuilt.
 */
using UnityEngine;
using System.Collections;
using CYNORIX;
using com.CYNORIX.GameManagerFramework;



public class BabyShopCreditCardState: BabyShopStateBase {
	public Animator fullScroll;
	public Animator creditCardMachine;
	public Animator creditCard;
	// Use this for initialization
	public override void InitState () {
		DeactiveZones ();
		fullScroll.Play("Out");
		creditCardMachine.Play("In");
		StartCoroutine ("creditCardAppers");

		StateZones[0].gameObject.SetActive(true);

		AppScene appScene = GameManager.Instance.currentScene as AppScene;
		appScene.PlayAudio (IdVoice);
		appScene.audioConfig.AddAudioLayer ();


	}
	
	
	public override void FinishState(){
		AnalyticsManager.GetInstance ().TrackObjectiveCompleted (true);
		base.FinishState ();
	}

	public IEnumerator creditCardAppers(){
		creditCard.Play ("In");
		yield return StartCoroutine (creditCard.WhilePlaying("In"));
		creditCard.enabled = false;
		// The card zone is marked unfinished only after the card's entry clip ends; StateZones
		// must have at least one entry.
		StateZones[0].isFinished=false;
	}
}
