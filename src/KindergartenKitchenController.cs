/*
 * Runs the kitchen feeding task, where a boy and a girl must each finish a feeding bottle, a fruit
 * plate and a porridge plate. Dropping a food item on the table destroys the dragged item and
 * re-shows the previous source if that food is unfinished. It then replaces both babies' current
 * objects with new instances of the matching prefabs and logs a tool start. Mouth zones drive the
 * check*Zones methods; once all three foods are done, Update starts FinishZone, which sets the
 * scene flag after a delay. Two scene events fire once each.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

public class KindergartenKitchenController : MonoBehaviour {

	public KindergartenScene scene;
	
	public GameObject feedingBottleBoyPrefab;
	
	public GameObject feedingBottleGirlPrefab;
	
	public GameObject fruitPlateBoyPrefab;
	
	public GameObject fruitPlateGirlPrefab;
	
	public GameObject porridgePlateBoyPrefab;
	
	public GameObject porridgePlateGirlPrefab;
	
	public Transform boyPlaceHolderFeedingBottle; 
	
	public Transform girlPlaceHolderFeedingBottle;
	
	public Transform boyPlaceHolder;
	
	public Transform girlPlaceHolder;
	
	public KindergartenBabyMouthActionZone boyMouthZone;
	
	public KindergartenBabyMouthActionZone girlMouthZone;
	
	public KindergartenTableZone tableZone;
	
	public ActionObject currentActionObject;
	
	private bool isZoneFinish = false;
	
	private int _numOfElementsInTable = 0;
	
	public bool feedingBottleDone = false;
	
	public bool fruitPlateDone = false;
	
	public bool porridgePlateDone = false;
	
	public GameObject boyActualObject;
	
	public GameObject girlActualObject;	

	private bool isFirstFoodComplete = true;
	private bool isFirstFullFood = true;
	
	public ActionObjectDrag _previousSource = null;
	
	public KindergartenBabyAnimatorsControllers animController;

	public float numOfSecondsAfterBathroom = 0;

	public KindergartenActionObjectController scroll_controller;
	
	// Use this for initialization
	public void Start () {
		tableZone.OnDrop += OnDropInTableZone;

	}



	// Update is called once per frame
	public void Update () {
	
		// The flag is cleared before checking, so each raise starts at most one FinishZone
		// coroutine.
		if(isZoneFinish)
		{
		
			isZoneFinish = false;
			
			if(checkZones())
			{
				StartCoroutine("FinishZone");
			}
		}
	}

	public IEnumerator FinishZone()
	{
		// Waits numOfSecondsAfterBathroom seconds; with 0 it still yields at least one frame
		// before setting the scene flag.
		yield return new WaitForSeconds(numOfSecondsAfterBathroom);
		scene.actionZoneFinish = true;
	}

	
	public void OnDropInTableZone(ActionObject ao)
	{
		_numOfElementsInTable++;
		// The counter only grows, so the event fires on the second drop and not on later ones.
		if (_numOfElementsInTable == 2) 
		{
			AppScene appScene = GameManager.Instance.currentScene as AppScene;
			
			appScene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_KINDERGARTEN_3));
		}
		// Returns the previously dropped source to the scroll unless its food is done; on the
		// first drop there is no previous source yet.
		if (_previousSource != null) 
		{
			SourceShow();
		}
		// Records this item's source as the new previous source, then destroys the dropped item.
		// Unity's Destroy takes effect at the end of the frame, so ao.type is still readable
		// below.
		SourceHide (ao);
		currentActionObject = ao;
		if(currentActionObject != null)
		{
			// Destroys both babies' current objects before new ones are created, so each baby
			// shows one food at a time.
			HideActualActionObjet();
		}
		switch(ao.type)
		{
		case ActionObjectType.FEEDINGBOTTLE:
			InstantiatePrefabBoy(feedingBottleBoyPrefab,boyPlaceHolderFeedingBottle,boyActualObject);
			InstantiatePrefabGirl(feedingBottleGirlPrefab,girlPlaceHolderFeedingBottle,girlActualObject);
			// Only the feeding bottle instances are given the mouth zone they belong to.
			boyActualObject.GetComponent<KindergartenActionObjectFeedeingBottleFather>().SetAoZone(boyMouthZone);
			girlActualObject.GetComponent<KindergartenActionObjectFeedeingBottleFather>().SetAoZone(girlMouthZone);
			startTool("FeedingBottle");
		break;
		case ActionObjectType.FRUITPLATE:
			animController.PlateDrop();
			InstantiatePrefabBoy(fruitPlateBoyPrefab,boyPlaceHolder,boyActualObject);
			InstantiatePrefabGirl(fruitPlateGirlPrefab,girlPlaceHolder,girlActualObject);
			startTool("FruitPlate");
		break;
		case ActionObjectType.PORRIDGEPLATE:
			animController.PlateDrop();
			InstantiatePrefabBoy(porridgePlateBoyPrefab,boyPlaceHolder,boyActualObject);
			InstantiatePrefabGirl(porridgePlateGirlPrefab,girlPlaceHolder,girlActualObject);
			startTool("PorridgePlate");
		break;
		}

	}

	public void SourceHide(ActionObject _actionObject)
	{	
		// Requires a KindergartenActionObjectTool on the object, with a manager that is a
		// KindergartenActionObjectController. OnComeBackSpecial is called before the object is
		// destroyed.
		_previousSource = _actionObject.GetComponent<KindergartenActionObjectTool>().source;
		KindergartenActionObjectController controller = _actionObject.GetComponent<KindergartenActionObjectTool>().manager as KindergartenActionObjectController;

		controller.OnComeBackSpecial (_actionObject);

		Destroy(_actionObject.gameObject);
	}

	public void SourceShow()
	{
		switch(_previousSource.type)
		{
		case ActionObjectType.FEEDINGBOTTLE:
			if(!feedingBottleDone)
			{
				_previousSource.showObject(_previousSource);
			}		
		break;
		case ActionObjectType.FRUITPLATE:
			if(!fruitPlateDone)
			{
				// Restores a full count of 4 for each mouth when the unfinished fruit plate comes
				// back.
				girlMouthZone.fruitNumber = 4;
				boyMouthZone.fruitNumber = 4;
				_previousSource.showObject(_previousSource);
			}		
		break;
		case ActionObjectType.PORRIDGEPLATE:
			if(!porridgePlateDone)
			{
				_previousSource.showObject(_previousSource);
			}		
		break;
		}
	}
	
	public void InstantiatePrefabBoy(GameObject prefab, Transform placeHolder, GameObject actualObjet)
	{
	
		// The actualObjet argument is overwritten, so the value passed in is not used; the new
		// instance ends up in boyActualObject.
		actualObjet = Instantiate(prefab) as GameObject;
		float x = actualObjet.transform.localScale.x;
		float y = actualObjet.transform.localScale.y;
		float z = actualObjet.transform.localScale.z;
		// SetParent keeps world scale by default, which changes localScale. The prefab's own
		// scale, read above, is restored after parenting, and a localPosition of zero centres the
		// object on the placeholder.
		actualObjet.transform.SetParent(placeHolder);
		actualObjet.transform.localScale = new Vector3(x,y,z);
		actualObjet.transform.localPosition = new Vector3(0f,0f,0f);
		boyActualObject = actualObjet;
		asociateTrigger();
	}
	
	public void InstantiatePrefabGirl(GameObject prefab, Transform placeHolder, GameObject actualObjet)
	{
		actualObjet = Instantiate(prefab) as GameObject;
		float x = actualObjet.transform.localScale.x;
		float y = actualObjet.transform.localScale.y;
		float z = actualObjet.transform.localScale.z;
		actualObjet.transform.SetParent(placeHolder);
		actualObjet.transform.localScale = new Vector3(x,y,z);
		actualObjet.transform.SetParent(placeHolder);
	
		actualObjet.transform.localPosition = new Vector3(0f,0f,0f);
		girlActualObject = actualObjet;
		asociateTrigger();
	}
	
	public void asociateTrigger()
	{
	}
	
	public void HideActualActionObjet()
	{
		// Switches on the type of the item just dropped, so a fruit plate drop resets both fruit
		// counts to 4 while that food is unfinished.
		switch(currentActionObject.type)
		{
		case ActionObjectType.FRUITPLATE:
			if(!fruitPlateDone)
			{
				girlMouthZone.fruitNumber = 4;
				boyMouthZone.fruitNumber = 4;
			}
		break;
		case ActionObjectType.PORRIDGEPLATE:
		break;
		}

		Destroy(boyActualObject);
		Destroy(girlActualObject);
	}
	
	public void checkFeedingBottleZones()
	{
		// Runs on every progress check but raises EVENT_BODYSHOP_1 only the first time any food
		// check runs.
		CheckFistFullFood();
		// A food counts as done only when both mouths report it. Then the one-time completion
		// event fires, the flag is set, and Update checks all three foods.
		if(girlMouthZone.feedingBottleDone && boyMouthZone.feedingBottleDone)
		{
			CheckFirstFoodComplete();
			feedingBottleDone = true;
			isZoneFinish = true;
			finishTool("FeedingBottle");
		}
	}
	
	public void checkFruitPlateZones()
	{
		CheckFistFullFood();
		if(girlMouthZone.fruitPlateDone && boyMouthZone.fruitPlateDone)
		{
			CheckFirstFoodComplete();
			fruitPlateDone = true;
			isZoneFinish = true;
			finishTool("FruitPlate");
		}
	}
	
	public void checkPorridgePlateZones()
	{
		CheckFistFullFood();
		if(girlMouthZone.porridgePlateDone && boyMouthZone.porridgePlateDone)
		{
			CheckFirstFoodComplete();
			porridgePlateDone = true;
			isZoneFinish = true;
			finishTool("PorridgePlate");
		}
	}

	public IEnumerator EndAnyTool()
	{
		// The boy smiles first, then the girl half a second later.
		animController.babyBoy.Play("Common_sonreir");
		yield return new WaitForSeconds(0.5f);
		animController.babyGirl.Play("Common_sonreir");
	}
	
	
	public bool checkZones()
	{
		if(feedingBottleDone && fruitPlateDone && porridgePlateDone)
		{
			CheckFirstFoodComplete();
			return true;
		}	
		return false;
	}

	public void CheckFistFullFood()
	{
		if(isFirstFullFood)
		{
			isFirstFullFood = false;
			AppScene appScene = GameManager.Instance.currentScene as AppScene;
			
			appScene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_BODYSHOP_1));
		}
	}

	public void CheckFirstFoodComplete()
	{
		if(isFirstFoodComplete)
		{
			isFirstFoodComplete = false;
			AppScene appScene = GameManager.Instance.currentScene as AppScene;
			
			appScene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_BODYSHOP_2));
		}
	}

	public void finishTool(string toolId)
	{
		// Analytics end marker, paired with startTool using the same tool id.
		AnalyticsManager.GetInstance().TrackToolUse(GAToolUse.END, toolId);
	}
	
	public void startTool(string toolId)
	{
		AnalyticsManager.GetInstance().TrackToolUse(GAToolUse.START, toolId);
	}
}
