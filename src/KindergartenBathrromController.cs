/*
 * Runs the bathroom step for both babies. It listens for dragged scroll items: gel starts the
 * bubble washing, while salts and the thermometer hide hair and bubbles first. When both
 * BabyBubblesController instances report done, it removes the gel, stops the bubbles, plays the
 * shower and then restores hair and droplets; the thermometer's end comes in through
 * finishThermomether. Both paths set zoneFinish, and Update tells the scene the zone is finished
 * once the bubbles, thermometer and salts flags are all true. Tool starts and ends are logged to
 * analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameManagerFramework = com.CYNORIX.GameManagerFramework;


public class KindergartenBathrromController : MonoBehaviour
{

    public BabyBubblesController boyBubblesController;
    public BabyBubblesController girlBubblesController;

    public KindergartenActionObjectController scroll_controller;
    public bool bubblesDone = false;
    public bool thermometherDone = false;
    public bool waterSalesDone = false;
    public bool zoneFinish = false;


    public ActionObject currentActionObjectDrag;

    public KindergartenScene scene;
    public KindergartenBabyAnimatorsControllers animController;

    public Animator babysAnim;

    public KindergartenMessyHairController boyHairController;
    public KindergartenMessyHairController girlHairController;

    public List<Animator> gotas = new List<Animator>();
    public PlayAudioGroupSequence sequenceBubbles;
    public PlayAudioGroupSequence sequenceBubblesBoy;

 	/// <summary>
 	/// Subscribed here and removed in OnDestroy, so a destroyed controller is not called on later
 	/// drags.
 	/// </summary>
 	public void Start ()
    {
        scroll_controller.OnDrag += OnDragScrollItem;
    }

    public void Update()
    {


        // zoneFinish is read once and cleared, so the three-flag check runs only after a step
        // reports.
        if (zoneFinish)
        {
            zoneFinish = false;

            if (checkZones())
            {
                scene.actionZoneFinish = true;
            }
        }

    }

    public bool checkZones()
    {
        if (!bubblesDone) return false;
        if (!thermometherDone) return false;
        if (!waterSalesDone) return false;

        return true;

    }

    public void OnDragScrollItem(ActionObjectDrag ao)
    {

        // Other item types match no case, have no effect and leave currentActionObjectDrag
        // unchanged.
        switch (ao.type)
        {
            case ActionObjectType.GEL:
                
                currentActionObjectDrag = ao;
                   startTool("Gel");

                break;

            case ActionObjectType.AROMATICSALT:
                HairDisappears();
                boyBubblesController.hideBubbles();
                girlBubblesController.hideBubbles();
                currentActionObjectDrag = ao;
                startTool("AromaticSalt");

                break;
            case ActionObjectType.BATHROOMTHERMOMETHER:
                HairDisappears();
                boyBubblesController.hideBubbles();
                girlBubblesController.hideBubbles();
                currentActionObjectDrag = ao;
                scene.PlayAudio("Drag_Thermometer");
                startTool("Thermometer");

                break;
        }



    }

    /// <summary>
    /// Called by each baby's bubble controller, and only the second baby to finish passes the
    /// check. It destroys currentActionObjectDrag and expects it to hold the gel stored in
    /// OnDragScrollItem.
    /// </summary>
    public void checkBubbles()
    {
        if (boyBubblesController.bubblesDone && girlBubblesController.bubblesDone)
        {
            Destroy(currentActionObjectDrag.gameObject);

            animController.StopBubbles(BabyBubblesController.babyType.BOY);
            animController.StopBubbles(BabyBubblesController.babyType.GIRL);
            sequenceBubbles.StopAudio();
            sequenceBubblesBoy.StopAudio();

            StartCoroutine("ShowerAppears");

            finishTool("Gel");
        }

    }

    public void BabysHapy()
    {
        StartCoroutine("BabySmile");
    }

    /// <summary>
    /// The boy smiles first and the girl half a second later.
    /// </summary>
    public IEnumerator BabySmile()
    {
        animController.babyBoy.Play("Common_sonreir");

        yield return new WaitForSeconds(0.5f);

        animController.babyGirl.Play("Common_sonreir");

    }


    public void finishThermomether()
    {
        thermometherDone = true;
        zoneFinish = true;
        Destroy(currentActionObjectDrag.gameObject);
        animController.FinishTermomether();

        finishTool("Thermometer");
        BabysHapy();
    }



    public void OnDestroy()
    {
        scroll_controller.OnDrag -= OnDragScrollItem;
    }

    /// <summary>
    /// Scene buttons are off while ShowerAction plays and come back after it; hair, bubbles and
    /// droplets are restored only once it has ended.
    /// </summary>
    public IEnumerator ShowerAppears()
    {
        KindergartenScene _scene = GameManagerFramework.SingletonGameObject<GameManagerFramework.GameManager>.Instance.currentScene as KindergartenScene;
        _scene.DeactivateButtons();
        babysAnim.Play("ShowerAction");
        yield return StartCoroutine(babysAnim.WhilePlaying("ShowerAction"));
        
        _scene.ActivateButtons();
        HairAppears();
        boyBubblesController.hideBubbles();
        girlBubblesController.hideBubbles();
        bubblesDone = true;
        zoneFinish = true;
        GotasAppears();
        BabysHapy();



    }

    public void GotasAppears()
    {
        // The loop starts at index 1, so the first animator in gotas is not played.
        for (int i = 1; i < gotas.Count; i++)
        {
            gotas[i].Play("Appears");
        }
    }


    /// <summary>
    /// Once bubbles are done, hair stays visible when salts or the thermometer are dragged.
    /// </summary>
    public void HairDisappears()
    {
        if (!bubblesDone)
        {
            boyHairController.HideHair();
            girlHairController.HideHair();
        }
    }

    public void HairAppears()
    {
        boyHairController.ShowHair();
        girlHairController.ShowHair();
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
