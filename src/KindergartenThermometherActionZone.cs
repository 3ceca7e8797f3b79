/*
 * Runs a drop zone that shows a thermometer prefab while a thermometer item is dragged from the
 * scroll. Each action on the zone fills that prefab's progress bar, and the zone finishes when the
 * bar reaches 100. Start subscribes OnDragScrollItem to the scroll controller's OnDrag, and
 * OnDestroy removes it. Dragging the thermometer type spawns the prefab through
 * EntryThermometerPrefab; dragging any other type while the prefab exists plays it out and
 * destroys it. isActive is cleared during both coroutines, so actions are ignored until the entry
 * animation and a half-second pause are over.
 */
using System.Collections;
using UnityEngine;

public class KindergartenThermometherActionZone : ActionZoneCollisionTimedAction
{    

    public int secondsToFinish;
    public KindergartenBathrromController controller;
	private ActionObject ao;
    
    public GameObject prefabThermomether;
    private GameObject prefab;

    public Transform prefabPlaceholder;
	
	public KindergartenActionObjectController scroll_controller;

    public bool isActive;
	public Animator vaho;

    public float percentageToBar;

    #region Unity callbacks

    public void Start()
    {
        scroll_controller.OnDrag += OnDragScrollItem;
    }

    #endregion

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);

		// Kept so the DoAction coroutine can animate the object that acted here most recently.
		ao = actionObject;
        // isActive is set true only at the end of EntryThermometerPrefab and is cleared when
        // OutPrefabThermometer starts, so the prefab has been spawned whenever this block runs.
        if (isActive)
        {
            if (!isFinished)
            {
                controller.animController.StartTermomether();
            }

            prefab.GetComponent<Animator>().enabled = true;
            actionObject.GetComponent<Animator>().Play("DoAction");
            // The check below fires only when the bar's value equals 100 exactly.
            prefab.GetComponent<ProgressBarController>().AddValue(percentageToBar);

            if (prefab.GetComponent<ProgressBarController>().value == 100)
            {
                FinishZone();
            }

            vaho.Play("Enter");
        }
	}

	public IEnumerator DoAction()
	{
		Animator anim = ao.GetComponent<Animator>();
		anim.Play("DoAction");

		yield return new WaitForSeconds((float)secondsToFinish);
	}

    /// <summary>
    /// Marks the zone done, tells the bathroom controller and plays the prefab and steam out;
    /// OutPrefabThermometer also clears isActive, so later actions do nothing.
    /// </summary>
    public void FinishZone()
    {
        isFinished = true;
        controller.finishThermomether();
        StartCoroutine("OutPrefabThermometer");
        vaho.Play("Out");
    }

    protected override void OnCollisionEnterHandler (ActionObject actionObject)
	{
		base.OnCollisionEnterHandler (actionObject);
		actionObject.GetComponent<Animator>().enabled = true;
	}

	protected override void OnCollisionExitHandler (ActionObject actionObject)
	{
		base.OnCollisionExitHandler (actionObject);

        controller.animController.StopSales();

		actionObject.GetComponent<Animator>().Play("Drag");

        // The prefab may never have been spawned if no thermometer was dragged, or it may already
        // be destroyed.
        if (prefab != null)
        {
            prefab.GetComponent<Animator>().enabled = false;
        }

		vaho.enabled = false;
	}

    public void OnDragScrollItem(ActionObjectDrag actionObject)
    {
            // Spawns only when no prefab exists, and removes it only when one exists, so repeated
            // drags of the same type do nothing.
            if (actionObject.type == ActionObjectType.BATHROOMTHERMOMETHER && prefab == null )
            {
                StartCoroutine("EntryThermometerPrefab");
            }
            else if (actionObject.type != ActionObjectType.BATHROOMTHERMOMETHER && prefab!=null)
            {
                StartCoroutine("OutPrefabThermometer");
				vaho.enabled = true;
				vaho.Play("Out");
            }
    }

    public IEnumerator EntryThermometerPrefab()
    {
        // Blocks actions while the prefab animates in.
        isActive = false;
        prefab = Instantiate(prefabThermomether);
        prefab.transform.SetParent(prefabPlaceholder);
        prefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        prefab.GetComponent<Animator>().Play("Entry");
        yield return StartCoroutine(prefab.GetComponent<Animator>().WhilePlaying("Entry"));
        
        yield return new WaitForSeconds(0.5f);
        // The back-reference is handed over only after the entry animation and pause are done.
        prefab.GetComponent<KindergartenBathThermometherPrefab>().controller = this;
        isActive = true;
    }

    public IEnumerator OutPrefabThermometer()
    {
        isActive = false;
        // Re-enabled because OnCollisionExitHandler may have disabled this Animator, and the Out
        // animation needs it running.
        prefab.GetComponent<Animator>().enabled = true;
        prefab.GetComponent<Animator>().Play("Out");
        yield return StartCoroutine(prefab.GetComponent<Animator>().WhilePlaying("Out"));
        // A destroyed object compares equal to null in Unity, which lets OnDragScrollItem spawn a
        // fresh prefab on the next thermometer drag.
        Destroy(prefab.gameObject);
    }

    #region Unity callbacks

    public void OnDestroy() {
        scroll_controller.OnDrag -= OnDragScrollItem;
    }
    #endregion
}
