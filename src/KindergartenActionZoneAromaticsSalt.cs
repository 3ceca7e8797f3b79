/*
 * Counts repeated actions of the aromatic-salt object in the bath zone, showing one bubble
 * animator per action. Once every bubble is shown, it finishes the salt step on the shared
 * bathroom controller, disables the zone and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class KindergartenActionZoneAromaticsSalt : ActionZoneCollisionTimedAction
{
	public int state = 0;
    public KindergartenBathrromController controller;
    public List<Animator> bubbles = new List<Animator>();  
    
	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
    void Update () {
	
	}

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject (actionObject);
		if (!isFinished)
		{
			controller.animController.StartSales();
		}
		// state indexes bubbles. With four bubbles, actions 1–4 show bubbles 0–3, the fourth also
		// playing the drag audio, and the fifth action finishes the step.
		if(state < bubbles.Count)
		{
			bubbles[state].Play("Show");
			if(state == 3)
			{
				KindergartenScene _scene = GameManager.Instance.currentScene as KindergartenScene;
				_scene.PlayAudio("Drag_AromaticSalt");
			}
		}else{
			controller.animController.FinishSales();
            controller.waterSalesDone = true;
            controller.finishTool("AromaticSalt");
            controller.zoneFinish = true;
			// Disabling this collider stops further drops once the step is done.
			GetComponent<BoxCollider2D>().enabled = false;
			Object.Destroy(actionObject.gameObject);
            controller.BabysHapy();

        }
		state++;
	}

	protected override void OnCollisionEnterHandler(ActionObject actionObject)
	{
		base.OnCollisionEnterHandler(actionObject);
		// The object's animator runs only while the object is inside the zone; the exit handler
		// disables it again.
		actionObject.GetComponent<Animator>().enabled = true;
		actionObject.GetComponent<Animator>().Play("DoAction");
	}

	protected override void OnCollisionExitHandler(ActionObject actionObject)
	{
		controller.animController.StopSales();
		base.OnCollisionExitHandler(actionObject);
		actionObject.GetComponent<Animator>().enabled = false;
	}
}
