/*
 * Drives the two babies' animations. Other scene scripts call its methods to fire triggers on the
 * girl or boy Animator for feeding, eating, bubbles, salts, thermometer, combing and towel steps.
 * Methods that take a baby enum choose the animator by its BOY or GIRL value, while the plate,
 * salts and thermometer calls fire both animators. Update also plays an idle "Common" animation on
 * one random baby each time timeToRandomCommon seconds pass, and a touch restarts that timer.
 */
using UnityEngine;


public class KindergartenBabyAnimatorsControllers : MonoBehaviour
{

    public Animator babyGirl;
    public Animator babyBoy;
    public Animator babysAnimator;

    public bool isBubblesStart = false;
    bool _isSalesStart = false;
    public bool randomCommon = false;

    /// <summary>
    /// Seconds since the last idle animation; reset by Update and by RandomAnimationOnTouch.
    /// </summary>
    public float _currentTime = 0.0f;
    public float timeToRandomCommon;

    /// <summary>
    /// With timeToRandomCommon at 4, the timer passes 4 after about four seconds of frames, resets
    /// to 0, and one baby plays a Common animation.
    /// </summary>
    void Update()
    {
        _currentTime += Time.deltaTime;

        if (_currentTime > timeToRandomCommon)
        {
            _currentTime = 0;
            // Integer Random.Range excludes its upper bound, so this yields 1 or 2, an even chance
            // for each baby.
            int _randomToExecute = UnityEngine.Random.Range(1, 3);

            if (_randomToExecute == 1)
            {
                // RandomCommon is set before the trigger, so the transition taken on Common sees
                // the new value, which runs from 1 to 5.
                babyGirl.SetInteger("RandomCommon", UnityEngine.Random.Range(1,6));
                babyGirl.SetTrigger("Common");
            }
            else
            {
                babyBoy.SetInteger("RandomCommon", UnityEngine.Random.Range(1,6));
                babyBoy.SetTrigger("Common");
             
            }
        }
    }


    /// <summary>
    /// Each of these switches handles only BOY and GIRL, so any other enum value fires no trigger.
    /// </summary>
    public void feedingBottle(KindergartenBabyMouthActionZone.typeOfBaby type)
    {
        switch (type)
        {
            case KindergartenBabyMouthActionZone.typeOfBaby.BOY:
                babyBoy.SetTrigger("feddingBottle");

                break;
            case KindergartenBabyMouthActionZone.typeOfBaby.GIRL:
                babyGirl.SetTrigger("feddingBottle");

                break;
        }

    }
    public void feedingBottleToIdle(KindergartenBabyMouthActionZone.typeOfBaby type)
    {
        switch (type)
        {
            case KindergartenBabyMouthActionZone.typeOfBaby.BOY:
                babyBoy.SetTrigger("feedingBottleDone");

                break;
            case KindergartenBabyMouthActionZone.typeOfBaby.GIRL:
                babyGirl.SetTrigger("feedingBottleDone");

                break;
        }

    }

    public void EatFruit(KindergartenBabyMouthActionZone.typeOfBaby type)
    {
        switch (type)
        {
            case KindergartenBabyMouthActionZone.typeOfBaby.BOY:
                babyBoy.SetTrigger("EatFruit");

                break;
            case KindergartenBabyMouthActionZone.typeOfBaby.GIRL:
                babyGirl.SetTrigger("EatFruit");

                break;
        }
    }

    public void EatProrridge(KindergartenBabyMouthActionZone.typeOfBaby type)
    {
        switch (type)
        {
            case KindergartenBabyMouthActionZone.typeOfBaby.BOY:
                babyBoy.SetTrigger("EatPorridge");

                break;
            case KindergartenBabyMouthActionZone.typeOfBaby.GIRL:
                babyGirl.SetTrigger("EatPorridge");

                break;
        }
    }

    /// <summary>
    /// Fired on both animators together.
    /// </summary>
    public void PlateDrop()
    {
        babyBoy.SetTrigger("Enterplate");
        babyGirl.SetTrigger("Enterplate");
    }



    public void StartBubbles(BabyBubblesController.babyType type)
    {
        isBubblesStart = true;
        switch (type)
        {
            case BabyBubblesController.babyType.BOY:
               
                babyBoy.SetTrigger("StartBubbles");
                break;
            case BabyBubblesController.babyType.GIRL:
                babyGirl.SetTrigger("StartBubbles");

                break;
        }
    }

    public void StopBubbles(BabyBubblesController.babyType type)
    {
        switch (type)
        {
            case BabyBubblesController.babyType.BOY:
                babyBoy.SetTrigger("StopBubbles");
                break;
            case BabyBubblesController.babyType.GIRL:
                babyGirl.SetTrigger("StopBubbles");
                break;
        }
    }

    /// <summary>
    /// The _isSalesStart guard keeps SalesStart from firing again while the salts step is already
    /// running on both babies.
    /// </summary>
    public void StartSales()
    {

        if (!_isSalesStart)
        {
            babyBoy.SetTrigger("SalesStart");
            babyGirl.SetTrigger("SalesStart");
            _isSalesStart = true;
        }
    }

    /// <summary>
    /// SalesOut and SalesEnd both clear the flag, letting the next start fire again.
    /// </summary>
    public void StopSales()
    {
        babyBoy.SetTrigger("SalesOut");
        babyGirl.SetTrigger("SalesOut");
        _isSalesStart = false;
    }

    public void FinishSales()
    {
        babyBoy.SetTrigger("SalesEnd");
        babyGirl.SetTrigger("SalesEnd");
        _isSalesStart = false;
    }

    /// <summary>
    /// The thermometer calls share the salts triggers and the _isSalesStart flag, so starting
    /// either tool while the other is running fires no second SalesStart.
    /// </summary>
    public void StartTermomether()
    {

        if (!_isSalesStart)
        {
            babyBoy.SetTrigger("SalesStart");
            babyGirl.SetTrigger("SalesStart");
            _isSalesStart = true;
        }
        
    }

    public void StopTermomether()
    {
        babyBoy.SetTrigger("SalesOut");
        babyGirl.SetTrigger("SalesOut");
        _isSalesStart = false;
    }

    public void FinishTermomether()
    {
        babyBoy.SetTrigger("SalesEnd");
        babyGirl.SetTrigger("SalesEnd");
        _isSalesStart = false;
    }

    /// <summary>
    /// Comb animations run on one baby only, chosen by the comb zone's enum.
    /// </summary>
    public void StartHair(KidergartenActionZoneCombHair.babyType type)
    {
        switch (type)
        {
            case KidergartenActionZoneCombHair.babyType.BOY:
                babyBoy.SetTrigger("CombStart");
                break;
            case KidergartenActionZoneCombHair.babyType.GIRL:
                babyGirl.SetTrigger("CombStart");
                break;
        }
    }

    public void StopHair(KidergartenActionZoneCombHair.babyType type)
    {
        switch (type)
        {
            case KidergartenActionZoneCombHair.babyType.BOY:
                babyBoy.SetTrigger("CombStops");
                break;
            case KidergartenActionZoneCombHair.babyType.GIRL:
                babyGirl.SetTrigger("CombStops");
                break;
        }
    }

    /// <summary>
    /// Towel triggers likewise target only the baby named by the towel zone's enum.
    /// </summary>
    public void StartTowel(KindergartenTowelActionZone.babyType type)
    {
        switch (type)
        {
            case KindergartenTowelActionZone.babyType.BOY:
                babyBoy.SetTrigger("TowelStart");
                break;
            case KindergartenTowelActionZone.babyType.GIRL:
                babyGirl.SetTrigger("TowelStart");
                break;
        }
    }

    public void StopTowel(KindergartenTowelActionZone.babyType type)
    {
        switch (type)
        {
            case KindergartenTowelActionZone.babyType.BOY:
                babyBoy.SetTrigger("TowelStop");
                break;
            case KindergartenTowelActionZone.babyType.GIRL:
                babyGirl.SetTrigger("TowelStop");
                break;
        }
    }


    /// <summary>
    /// Resetting _currentTime pushes the next idle animation a full timeToRandomCommon away, so the
    /// touch reaction is not followed at once by a random one. GIRL animates the girl; any other
    /// value animates the boy.
    /// </summary>
    public void RandomAnimationOnTouch(KindergartenBabysTouch.babyType type)
    {
        _currentTime = 0;
        if (type == KindergartenBabysTouch.babyType.GIRL)
        {
            babyGirl.SetInteger("RandomCommon", UnityEngine.Random.Range(1, 6));
            babyGirl.SetTrigger("Common");
        }
        else
        {
            babyBoy.SetInteger("RandomCommon", UnityEngine.Random.Range(1, 6));
            babyBoy.SetTrigger("Common");
        }
        
    }
}
