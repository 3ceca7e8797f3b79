/*
 * Table zone where the feeding bottle and the plates are dropped. Each drop is first passed to the
 * OnDrop delegate, then plays that item's audio and resets the matching task on both mouth zones
 * so the babies can repeat it. hideOther and showObjects toggle the other table objects by type.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;
using System.Collections.Generic;

public class KindergartenTableZone : ActionZoneCollision
{
    public delegate void OnDropInZone(ActionObject ao);

    public GameObject boyFeedingBottle;
    public GameObject girlFeedingBottle;
    public GameObject boyPlateFruit;
    public GameObject girlPlateFruit;

    public string feedingBottleDropId;
    public string fruitDropId;
    public string porridgeDropId;

    public List<GameObject> objectsToInteract = new List<GameObject>();
    public KindergartenBabyMouthActionZone bocaBoy;
    public KindergartenBabyMouthActionZone bocaGirl;

    public OnDropInZone OnDrop;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        KindergartenScene scene = GameManager.Instance.currentScene as KindergartenScene;
        // Invoked without a null check, so OnDrop must have a subscriber before any drop.
        OnDrop(actionObject);
        switch (actionObject.type)
        {
            case ActionObjectType.FEEDINGBOTTLE:
                scene.PlayAudio(feedingBottleDropId);
                
                // A new bottle reopens both mouth zones and clears their bottle flags.
                bocaBoy.isFinished = false;
                bocaGirl.isFinished = false;
                bocaBoy.feedingBottleDone = false;
                bocaGirl.feedingBottleDone = false;
    
                break;
            case ActionObjectType.PORRIDGEPLATE:
            	scene.PlayAudio(porridgeDropId);
                
                // Restores four bites per baby, matching the countdown in the mouth zone.
                bocaBoy.porridgeNumber = 4;
                bocaBoy.porridgePlateDone = false;
                bocaGirl.porridgeNumber = 4;
                bocaGirl.porridgePlateDone = false;
                break;
            case ActionObjectType.FRUITPLATE:
                scene.PlayAudio(fruitDropId);
                
                bocaBoy.fruitNumber = 4;
                bocaBoy.fruitPlateDone = false;
                bocaGirl.fruitNumber = 4;
                bocaGirl.fruitPlateDone = false;
                break;
            
        }
    }

    /// <summary>
    /// Each object needs a KindergartenTypeOfObject. Only objects of other types are deactivated,
    /// and objects of the same type are left unchanged.
    /// </summary>
    public void hideOther(ActionObjectType type)
    {
        for(int i = 0; i < objectsToInteract.Count; ++i)
        {
            if(objectsToInteract[i].GetComponent<KindergartenTypeOfObject>().type != type)
            {
                objectsToInteract[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reactivates only the objects whose type matches, leaving the others as they are.
    /// </summary>
    public void showObjects(ActionObjectType type)
    {
        for (int i = 0; i < objectsToInteract.Count; ++i)
        {
            if (objectsToInteract[i].GetComponent<KindergartenTypeOfObject>().type == type)
            {
                objectsToInteract[i].SetActive(true);
            }
        }
    }
}
