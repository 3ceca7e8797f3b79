/*
 * Final step: two coroutines run side by side. One swaps the card machine out for the bag and box
 * entry; the other waits for that to finish before ending the scene. bagFinished is their only
 * link. Once the bag is in, end-of-scene audio is set up and the optional photo session starts;
 * after both delays the scene's points are added and the game is won.
 */
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using System.Collections;
using CYNORIX;
using DG.Tweening;

public class BabyShopFinishState: BabyShopStateBase {
	public Animator creditCardMachine;
	public Animator bag;
	public Animator boxFather;

	public PhotoSessionManager photoSessionManager;

	private bool bagFinished;

	public float timeToShowPhotoAfterBags = 5.0f;
	public float timeToFinishSceneAfterPhoto = 5.0f;

	public override void InitState () {


		StartCoroutine("BagAppears");

		StartCoroutine(_FinishScene());
	}
	public IEnumerator BagAppears(){
		bagFinished = false;
		creditCardMachine.Play ("Out",0);
		yield return StartCoroutine (creditCardMachine.WhilePlaying("Out"));
		bag.Play ("In");
		boxFather.Play("Bag_Entry");
		AppScene appScene = GameManager.Instance.currentScene as AppScene;
		appScene.PlayAudio (IdVoice);
		yield return StartCoroutine (bag.WhilePlaying("In"));
		bagFinished = true;
	}

	public IEnumerator _FinishScene(){
		var scene = GameManager.Instance.currentScene as BabyShopScene;
		yield return new WaitForEndOfFrame();
		while(!bagFinished){
			yield return null;
		}

		scene.SetupAudioOnSceneEnd ();

		if (photoSessionManager != null){
			photoSessionManager.StartPhotoSession(timeToShowPhotoAfterBags);
		}
		// With the defaults, 5 + 5 = 10 seconds pass before points and the win, whether or not a
		// photo session ran.
		yield return new WaitForSeconds (timeToShowPhotoAfterBags + timeToFinishSceneAfterPhoto);
		scene.AddScenePoints ();
		scene.WinGame ();
	}
}
