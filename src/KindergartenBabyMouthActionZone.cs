/*
 * Mouth zone for one baby, tracking three feeding tasks. A feeding bottle subscribes this zone to
 * the bottle's onFinish event. Full forks and spoons count down from four bites each, and the last
 * bite sets the done flag, starts an exit coroutine and asks the kitchen controller to check all
 * mouth zones. checkZones reports the baby fed only when all three flags are set.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;
using System.Collections;
using System.Collections.Generic;

public class KindergartenBabyMouthActionZone : ActionZoneCollision
{
	public enum typeOfBaby
    {
        BOY,
        GIRL
    }

	public typeOfBaby type;

	public KindergartenFeedingBottleActionObject feedingBottle;

	public bool feedingBottleDone = false;
    public bool fruitPlateDone = false;
    public bool porridgePlateDone = false;

    /// <summary>
    /// These are bites remaining. The table zone resets them to 4 when a new plate is dropped.
    /// </summary>
    public int fruitNumber = 4;
    public int porridgeNumber = 4;

    /// <summary>
    /// Set by any completed task. The controller's check methods read it.
    /// </summary>
    public bool isZoneFinish;

    public KindergartenScene scene;

    /// <summary>
    /// Remembers the last object type acted on; OnDropInMainZone reads it.
    /// </summary>
    public ActionObjectType currentActionObjectType;

    public KindergartenKitchenController controller;

    public PlayAudioGroupSequence sequenceFeedingBottle;

    public override void Start()
    {
        base.Start();
    }

    public override void DoActionWithActionObject(ActionObject actionObject)
	{
        base.DoActionWithActionObject(actionObject);
        currentActionObjectType = actionObject.type;

        if (actionObject.type == ActionObjectType.FEEDINGBOTTLEBOY || actionObject.type == ActionObjectType.FEEDINGBOTTLEGIRL)
        {
            // Subscribes on each entry. OnCollisionExitHandler removes the subscription, so the
            // finish callback fires only while the bottle is at the mouth.
            actionObject.GetComponent<KindergartenFeedingBottleActionObject>().onFinish += OnFeedingBottleFinish;
            actionObject.GetComponent<KindergartenFeedingBottleActionObject>().milkAnim.enabled = true;
            actionObject.GetComponent<KindergartenFeedingBottleActionObject>().fatherAnim.Play("Drink");
            actionObject.GetComponent<KindergartenFeedingBottleActionObject>().milkAnim.Play("Drink");
            sequenceFeedingBottle.PlayAudio();
            controller.animController.feedingBottle(type);
        }
        else if (actionObject.type == ActionObjectType.FORKBOY || actionObject.type == ActionObjectType.FORKGIRL)
        {
            // Only a full tool counts as a bite. Clearing isFull below means the tool must be
            // refilled at the plate before the next bite.
            if (actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull)
            {
                fruitNumber--;
                controller.animController.EatFruit(type);
                actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull = false;
                // Example: fruitNumber 4 with four full fork visits goes 3, 2, 1 (each replaying
                // the plate's Drop animation), then 0, which starts FruitExit.
                if (fruitNumber == 0)
                {
                    fruitPlateDone = true;
                    // The coroutine is started by name with one argument, so renaming FruitExit or
                    // FoodExit breaks these calls silently.
                    StartCoroutine("FruitExit", actionObject);
                    isZoneFinish = true;
                    controller.checkFruitPlateZones();
                } else {
                    actionObject.GetComponent<KindergartenActionObjectEatTool>().plate.gameObject.GetComponent<Animator>().Play("Drop");
                }
            }
        }
        else if (actionObject.type == ActionObjectType.SPOONBOY || actionObject.type == ActionObjectType.SPOONGIRL)
        {
            if (actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull)
            {
                porridgeNumber--;
                controller.animController.EatProrridge(type);
                actionObject.GetComponent<KindergartenActionObjectEatTool>().isFull = false;
                if (porridgeNumber == 0)
                {
                    porridgePlateDone = true;
                    StartCoroutine("FoodExit",actionObject);
                    isZoneFinish = true;
                    controller.checkPorridgePlateZones();
                } else {
                    actionObject.GetComponent<Animator>().Play("Empty");
                }
            }
        }
	}

    /// <summary>
    /// Called through the bottle's onFinish event. It marks the bottle task done, lets the
    /// controller check all zones, stops the drinking audio and returns the baby to idle with a
    /// smile.
    /// </summary>
    public void OnFeedingBottleFinish()
    {
        feedingBottleDone = true;
        isZoneFinish = true;
        controller.checkFeedingBottleZones();
        sequenceFeedingBottle.StopAudio();
        controller.animController.feedingBottleToIdle(type);
        PlayBabySmile();
    }

    /// <summary>
    /// Picks the boy or girl animator from the controller by this zone's type.
    /// </summary>
    private void PlayBabySmile()
    {
        if (type == typeOfBaby.BOY)
        {
            controller.animController.babyBoy.Play("Common_sonreir");
        }
        else if (type == typeOfBaby.GIRL)
        {
            controller.animController.babyGirl.Play("Common_sonreir");
        }
    }

    public bool checkZones()
    {
        if (!feedingBottleDone)
            return false;

        if (!fruitPlateDone)
            return false;

        if (!porridgePlateDone)
            return false;

        return true;
    }

    /// <summary>
    /// Refills the fruit count to 4 when the last object acted on was a fruit plate.
    /// </summary>
    public void OnDropInMainZone(ActionObjectType type)
    {
        if(currentActionObjectType == ActionObjectType.FRUITPLATE)
        {   
            fruitNumber = 4;
        }
    }

    protected override void OnCollisionExitHandler(ActionObject actionObject)
    {
        base.OnCollisionExitHandler(actionObject);
        if (actionObject.type == ActionObjectType.FEEDINGBOTTLEBOY || actionObject.type == ActionObjectType.FEEDINGBOTTLEGIRL)
        {
            // Drinking effects are stopped only while the zone is unfinished. The unsubscription
            // and the baby's idle reset below always run.
            if (!isFinished)
            {
                actionObject.GetComponent<KindergartenFeedingBottleActionObject>().milkAnim.enabled = false;
                actionObject.GetComponent<KindergartenFeedingBottleActionObject>().fatherAnim.Play("Idle");
                sequenceFeedingBottle.StopAudio();
            }
            actionObject.GetComponent<KindergartenFeedingBottleActionObject>().onFinish -= OnFeedingBottleFinish;
            controller.animController.feedingBottleToIdle(type);
        }
    }
    public void OnDestroy()
    {
    }

    /// <summary>
    /// Disables scene buttons while the spoon empties and the plate leaves. It waits on each
    /// animation through WhilePlaying, resets the tool's father, destroys the plate, then smiles
    /// and re-enables buttons.
    /// </summary>
    public IEnumerator FoodExit(ActionObject ao)
    {
        KindergartenScene _scene = GameManager.Instance.currentScene as KindergartenScene;
        _scene.DeactivateButtons();
        Animator anim = ao.GetComponent<Animator>();
        anim.Play("Empty");
        IEnumerator _courutine = anim.WhilePlaying("Empty",0,1);
        yield return StartCoroutine(_courutine);
        ao.GetComponent<KindergartenActionObjectEatTool>().father.Reset();
        Animator animPlate = ao.GetComponent<KindergartenActionObjectEatTool>().plate.gameObject.GetComponent<Animator>();
        animPlate.Play("Out");
        _courutine = animPlate.WhilePlaying("Out", 0, 1);
        yield return StartCoroutine(_courutine);
        Object.Destroy(ao.GetComponent<KindergartenActionObjectEatTool>().plate.gameObject);
        PlayBabySmile();

        _scene.ActivateButtons();
    }

    /// <summary>
    /// Same sequence as FoodExit, but both waits play on the plate's Drop and End animations rather
    /// than on the tool.
    /// </summary>
    public IEnumerator FruitExit(ActionObject ao)
    {
        KindergartenScene _scene = GameManager.Instance.currentScene as KindergartenScene;
        _scene.DeactivateButtons();

        Animator anim = ao.GetComponent<KindergartenActionObjectEatTool>().plate.gameObject.GetComponent<Animator>();
        anim.Play("Drop");
        IEnumerator _courutine = anim.WhilePlaying("Drop", 0, 1);
        yield return StartCoroutine(_courutine);
        ao.GetComponent<KindergartenActionObjectEatTool>().father.Reset();
        anim.Play("End");
        _courutine = anim.WhilePlaying("End", 0, 1);
        yield return StartCoroutine(_courutine);
        Object.Destroy(ao.GetComponent<KindergartenActionObjectEatTool>().plate.gameObject);
        PlayBabySmile();

        _scene.ActivateButtons();
    }
}
