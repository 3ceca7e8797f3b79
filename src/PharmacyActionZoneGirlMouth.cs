/*
 * Handles what is dropped on the girl's mouth. A full syrup object plays the syrup animation,
 * empties the object and counts one dose on the main controller; the first dose also plays a voice
 * line. A thermometer enlarges its collider, hides its image, shows the in-mouth thermometer and
 * starts a timed coroutine. If the thermometer stays through the timer and a further two-second
 * delay, the thermometer step is recorded and the tool is hidden. Taking it out stops the
 * coroutine and restores the collider size, the image and the idle animations.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

public class PharmacyActionZoneGirlMouth : ActionZoneCollision {

	public PharmacyMainZoneController controller;
	public int numOfSecondsInThermomether;
    public GameObject thermomether;

    public bool isFinishState;
    public bool isFirstTimeSirup = true;


    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        // The dropped object is kept so the thermometer coroutine can reset it at the end. The
        // syrup tool, through the zone reference set below, can reset it too.
        _currentActionObject = actionObject as ActionObjectCollision;
        if (actionObject.type == ActionObjectType.SIRUO)
        {
            // An empty syrup object does nothing here; it is filled by
            // PharmacyActionZoneSirupBottle.
            if (actionObject.GetComponent<PharmacyActionObjectSirup>().isFull)
            {
                if (isFirstTimeSirup) { 
                    isFirstTimeSirup = false;
                    AppScene _scene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
                    _scene.PlayAudio("Sirup_First_Time_Voice");
                }
                // This registers the zone with the syrup tool so FinishSirup can reset the dragged
                // object after the fifth dose.
                if (controller.toolInstantiate != null) { 
                    controller.toolInstantiate.GetComponent<PharmacySirupToolController>().zone = this;
                }
                controller.girlAnim.Play("Mama_SirupOn");
                actionObject.GetComponent<PharmacyActionObjectSirup>().hideLiquid(); 
                controller.sirupAdd();
            }
        }
        else if (actionObject.type == ActionObjectType.THERMOMETER) {
            // The collider grows from 40x40 to 400x400 while the thermometer is in the mouth, and
            // the exit handler sets it back to 40x40.
            actionObject.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(400f,400f);
            thermomether.SetActive(true);
            actionObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
            // The coroutine is started by name so OnCollisionExitHandler can stop it by the same
            // name.
            StartCoroutine("DoActionThermometer");
        }
    }

    public IEnumerator DoActionThermometer()
    {
        isFinishState = false;
        controller.girlAnim.Play("Mama_ThermometerStart");
        controller.toolInstantiate.GetComponent<PharmacyThermometerToolController>().screenAnim.SetBool("Finish",false);
        controller.toolInstantiate.GetComponent<PharmacyThermometerToolController>().screenAnim.Play("DoAction");
        // If the thermometer leaves during this wait, the exit handler stops the coroutine and the
        // step stays unfinished.
        yield return new WaitForSeconds(numOfSecondsInThermomether);
        // The tool instance is checked again after the wait, because it may have been removed or
        // replaced in the meantime.
        if (controller.toolInstantiate != null && controller.toolInstantiate.GetComponent<PharmacyThermometerToolController>() != null) { 
       	    controller.toolInstantiate.GetComponent<PharmacyThermometerToolController>().screenAnim.SetBool("Finish",true);
            // This pause lets the screen's finish state show before the step is recorded; leaving
            // during the pause still cancels the step.
            yield return new WaitForSeconds(2.0f);
            controller.thermometherInFinalState = true;
            controller.girlAnim.SetTrigger("ThermometherEnd");
            controller.thermometherDone = true;
            AppScene _scene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
            _scene.PlayAudio("Thermometer_Finish_Voice");
            controller.AddFinishTool();
            controller.toolHideWhenComplete("Thermometer");
            controller.zoneIsFinish = true;
            thermomether.SetActive(false);
            // This is null when the dropped object was not an ActionObjectCollision.
            if (_currentActionObject != null)
            {
                _currentActionObject.Reset();
            }
        }
    }

    protected override void OnCollisionExitHandler (ActionObject actionObject) {
        base.OnCollisionExitHandler(actionObject);
		// Exits by any other object type leave the zone unchanged.
		if (actionObject.type == ActionObjectType.THERMOMETER) {
            StopCoroutine("DoActionThermometer");
			actionObject.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(40f,40f);
            controller.girlAnim.SetTrigger("WaitingToIdle");           
			controller.toolInstantiate.GetComponent<PharmacyThermometerToolController>().screenAnim.Play("Idle");
            thermomether.SetActive(false);
            actionObject.GetComponent<UnityEngine.UI.Image>().enabled = true;
		}
	}
}
