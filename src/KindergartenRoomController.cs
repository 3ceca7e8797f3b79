/*
 * Coordinates the room task, where both babies must be combed, dried with the towel and changed.
 * Dragging a scroll item records it as the current drag and resets unfinished progress on the
 * other two tasks. Per-baby hair and drop controllers and the diaper zone call checkHair,
 * checkGotas and checkDiapper, which mark a task done once both babies finish it. Each completion
 * raises zoneFinish, and Update sets the scene's flag when all three tasks are done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KindergartenRoomController : MonoBehaviour {

	public KindergartenMessyHairController boyHairController;
	public KindergartenMessyHairController girlHairController;

	public KindergartenGotasController boyGotasController;
	public KindergartenGotasController girlGotasController;

	public bool combDone;
	public bool towerDone;
	public bool diapperDone;

	public bool zoneFinish;

	public KindergartenActionObjectController scroll_controller;

	public ActionObjectType currentActionObjectDragType;

	public ActionObject currentActionObjectDrag;

	public Image sourceImage;

	public KindergartenScene scene;

	public KindergartenDiapperActionZone diapperZone;

	public KindergartenBabyAnimatorsControllers animController;

	public BoxCollider2D colliderAnimBoy;
	public BoxCollider2D colliderAnimGirl;

	public PlayAudioGroupSequence sequence;

	public PlayAudioGroupSequence sequenceBoy;

	public PlayAudioGroupSequence sequenceTowel;

	public PlayAudioGroupSequence sequenceBoyTowel;
	// Use this for initialization
	public void Start () {

		scroll_controller.OnDrag += OnDragScrollItem;
		scroll_controller.OnDrop += OnDropScrollItem;
	}
	
	// Update is called once per frame
	public void Update () {

		if(zoneFinish)
		{
			
			// Cleared before the check, so each completion produces one check.
			zoneFinish = false;
			
			if(checkZones())
			{
				scene.actionZoneFinish = true;
			}
		}
	}

	public bool checkZones()
	{
		if(!combDone)
		{
			return false;
		}

		if(!towerDone)
		{
			return false;
		}

		if(!diapperDone)
		{
			return false;
		}

		return true;
	}
	
	public void OnDragScrollItem(ActionObjectDrag ao)
	{
		// Switching tools undoes unfinished work on the other two tasks; for example, dragging the
		// comb hides the diapers and brings back the water drops.
		ResetOtherAo(ao);
		switch(ao.type)
		{
			case ActionObjectType.COMB:
				currentActionObjectDrag = ao;
				currentActionObjectDragType = ao.type;
				scene.PlayAudio("Generic_02");
				startTool ("Comb");
			break;
			case ActionObjectType.DIAPPER:
				currentActionObjectDrag = ao;
				currentActionObjectDragType = ao.type;
				startTool ("Diapper");
			break;
			case ActionObjectType.TOWEL:
			currentActionObjectDrag = ao;
			currentActionObjectDragType = ao.type;
			scene.PlayAudio("Generic_01");
				startTool ("Towel");
			break;
		}
	}
	
	public void OnDropScrollItem(ActionObject ao)
	{
		switch(ao.type)
		{
			case ActionObjectType.TOWEL:
				animController.babyBoy.SetTrigger("TowelStop");
				animController.babyGirl.SetTrigger("TowelStop");
			break;
		}
	}
	
	public void checkHair()
	{
		if(boyHairController.zoneFinish && girlHairController.zoneFinish)
		{			
			
			// Destroys the last item recorded by OnDragScrollItem.
			Destroy(currentActionObjectDrag.gameObject);
			combDone = true;
			zoneFinish = true;
			animController.StopHair(KidergartenActionZoneCombHair.babyType.BOY);
			animController.StopHair(KidergartenActionZoneCombHair.babyType.GIRL);
			sequence.StopAudio();
			sequenceBoy.StopAudio();
			finishTool ("Comb");
		}
	}
	
	public void checkDiapper()
	{
		// The boy's and the girl's diapers must both have their KindergartenDipperSwipeZone
		// finished; the animation colliders are then re-enabled.
		if(diapperZone.boyDiapper.GetComponent<KindergartenDipperSwipeZone>().isFinished && diapperZone.girlDiapper.GetComponent<KindergartenDipperSwipeZone>().isFinished)
		{
			diapperDone = true;
			colliderAnimBoy.enabled = true;
			colliderAnimGirl.enabled = true;
			zoneFinish = true;
			finishTool ("Diapper");
		}
	}
	
	public void checkGotas()
	{
		if(boyGotasController.zoneFinish && girlGotasController.zoneFinish)
		{
			Destroy(currentActionObjectDrag.gameObject);

			animController.StopTowel(KindergartenTowelActionZone.babyType.BOY);
			animController.StopTowel(KindergartenTowelActionZone.babyType.GIRL);
			towerDone = true;
			zoneFinish = true;
			finishTool ("Towel");
			sequenceTowel.StopAudio();
			sequenceBoyTowel.StopAudio();
		}
	}

	public IEnumerator TowelDissappears()
	{
		if(currentActionObjectDrag != null)
		{
			// Plays the drag item's Out state to its end before destroying it; does nothing if no
			// item has been dragged.
			Animator anim = currentActionObjectDrag.GetComponent<Animator>();
			anim.Play("Out");
			yield return StartCoroutine(anim.WhilePlaying("Out"));
			Destroy(currentActionObjectDrag.gameObject);
		}
	}

	public void ResetOtherAo(ActionObjectDrag ao)
	{
		switch(ao.type)
		{
			case ActionObjectType.DIAPPER:
				ResetHair();
				ResetWater();
				
			break;
			case ActionObjectType.COMB:
				ResetDiapper();
				ResetWater();
				
			break;
			case ActionObjectType.TOWEL:
				ResetDiapper();
				ResetHair();
				
			break;
		}
	}

	public void ResetHair()
	{
		// Finished tasks are never reset; otherwise both babies' hair zones are shown again and
		// must be combed again.
		if(!combDone)
		{
			boyHairController.ShowHair();
			girlHairController.ShowHair();
		}
	}

	public void ResetWater()
	{
		if(!towerDone)
		{
			boyGotasController.ShowGotas();
			girlGotasController.ShowGotas();
			if(boyGotasController.sourceTowel != null)
			{
				// Makes the source towel visible and draggable again for another try.
				boyGotasController.sourceTowel.GetComponent<Image>().enabled = true;
				boyGotasController.sourceTowel.GetComponent<BoxCollider2D>().enabled = true;

			}
		}
	}

	public void ResetDiapper()
	{
		// The baby animation colliders are enabled even when the diaper task is already done.
		colliderAnimBoy.enabled = true;
		colliderAnimGirl.enabled = true;
		if(!diapperDone)
		{
			diapperZone.hideDiappers();

			if(diapperZone.sourceDiapper != null)
			{
				diapperZone.sourceDiapper.GetComponent<Image>().enabled = true;
				diapperZone.sourceDiapper.GetComponent<BoxCollider2D>().enabled = true;

			}
		}
	}

	public void BabysHapy()
	{
		// Starts BabySmile by name, so the boy smiles first and the girl half a second later.
		StartCoroutine("BabySmile");
	}

	public IEnumerator BabySmile()
	{
		animController.babyBoy.Play("Common_sonreir");
		yield return new WaitForSeconds(0.5f);
		animController.babyGirl.Play("Common_sonreir");
	}

	public void OnDestroy()
	{
		scroll_controller.OnDrag -= OnDragScrollItem;
	}

	public void finishTool(string toolId)
	{
		AnalyticsManager.GetInstance().TrackToolUse(GAToolUse.END, toolId);
	}
	
	public void startTool(string toolId)
	{
		AnalyticsManager.GetInstance().TrackToolUse(GAToolUse.START, toolId);
	}
}
