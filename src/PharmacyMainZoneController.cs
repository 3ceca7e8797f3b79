/*
 * Coordinates the pharmacy exam tools. An item dropped on the main zone is removed from the scroll
 * and opens a pop-up activity, and the matching tool spawns afterwards; thermometer, syrup and
 * stethoscope items instead spawn their tool while being dragged. It listens to the scroll
 * controller's OnDrag and OnDrop, keeps the chosen tool prefab in tool and the live instance in
 * toolInstantiate, and hides the current tool when a different item is dragged. Per-tool done
 * flags feed checkZones, whose result depends on the free, guided or mix mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PharmacyMainZoneController : MonoBehaviour
{
    /// <summary>
    /// Guided-mode stage: 1 checks the bascule, blood pressure and ultrasound flags, and 2 checks
    /// the syrup, thermometer and stethoscope flags; any other value makes checkZones return false
    /// in guided mode.
    /// </summary>
    public int state = 1;

    #region activities
    public GameObject toolInstantiate;
    public GameObject tool;
    public Transform toolPlaceHolder;
    public GameObject prefabActivity;
    public Transform prefabActivityPlaceHolder;
    /// <summary>
    /// Source of the last item dropped on the main zone; ToolDisappears shows it again outside
    /// guided mode.
    /// </summary>
    private ActionObjectDrag _previousSource;
    #endregion

    #region bascule
    public GameObject prefabActivityBascule;
    public GameObject toolBascule;
    #endregion

    #region blood presure
    public GameObject prefabActivityBloodPresure;
    public GameObject toolBloodPresure;
    #endregion

    #region ultra sound
    public GameObject prefabActivityUltraSound;
    public GameObject toolUltraSound;
    #endregion

    public GameObject sirupVessel;
    public GameObject thermomehterScreen;
    public GameObject stethoscopeBar;
    public GameObject zoneMom;
    public GameObject zoneBaby;

    /// <summary>
    /// Completion flags: the first three make up stage one of checkZones and the last three make up
    /// stage two.
    /// </summary>
    public bool basculeDone = false;
    public bool bloodPresurreDone = false;
    public bool ultraSoundDone = false;
    public bool sirupDone = false;
    public bool thermometherDone = false;
    public bool stethoscopeDone = false;

    public PharmacyAppActionObjectController scrollController;

    private ActionObjectType _ao;

    /// <summary>
    /// The in-use sprite replaces the syrup source image while the syrup tool is out. The idle
    /// sprite is captured from that image on the first syrup drag and restored when the tool hides.
    /// </summary>
    public Sprite sirupSourceImagenInUse;
    public Sprite sirupSourceImageIdle;

    /// <summary>
    /// checkZones tests these in order, so free takes precedence over guided, and guided over mix.
    /// </summary>
    public bool sceneIsFree;
    public bool sceneIsMix;
    public bool sceneIsGuied;

    /// <summary>
    /// When set, Update runs one completion check on the next frame.
    /// </summary>
    public bool zoneIsFinish;
    public PharmacyScene scene;
    public BoxCollider2D mainZone;

    public Animator girlAnim;

    public GameObject thermomether;
    public bool thermometherInFinalState;

    public Animator bloodPressureInGirl;
    public GameObject barPrefab;
    public Transform barPlaceHolder;
    public GameObject bar;

    /// <summary>
    /// Count of finished tools, passed to the scene as both the total and the unique action count.
    /// </summary>
    public int toolsDone;

    public NoUserInteractionAudioTrigger randomVoices;

    #region Unity callbacks

    public void Start()
    {
        scrollController.OnDrag += DragScrollObject;
        scrollController.OnDrop += DropScrollObject;
    }

    public void Update()
    {
        // The flag is cleared after one check, so each request reports at most once.
        if (zoneIsFinish)
        {
            if (checkZones())
            {
                scene.actionZoneFinish = true;
            }
            zoneIsFinish = false;
        }
    }
    #endregion

    /// <summary>
    /// Analytics id set by GetPrefabAndTool and read right afterwards by startTool.
    /// </summary>
    private string nameOfTool;
	/// <summary>
	/// Handles a drop on the main zone: it hides and destroys the dropped item, selects the prefab
	/// and tool from the item's type, logs the tool start and opens the activity pop-up. The order
	/// matters because startTool and InstantiatePrefabActivity read the nameOfTool and
	/// prefabActivity that GetPrefabAndTool sets.
	/// </summary>
	public void mainZoneDoAction(ActionObject _actionObject)
	{
		_ao = _actionObject.type;

        SourceHide(_actionObject);
		GetPrefabAndTool(_actionObject);
        startTool(nameOfTool);
		InstantiatePrefabActivity(prefabActivity);
	}

    public void SourceHide(ActionObject _actionObject)
	{
        // Read before the object is destroyed below, so the source can be shown again when the
        // tool hides.
        _previousSource = _actionObject.GetComponent<PharmacyActionObjectTool>().source;
		PharmacyAppActionObjectController _controller = (_actionObject.GetComponent<PharmacyActionObjectTool>().manager as PharmacyAppActionObjectController);

        // Lets the scroll controller re-activate without raising OnDrop.
        _controller.OnComeBackSpecial(_actionObject);
        Destroy(_actionObject.gameObject);
	}

	/// <summary>
	/// Maps an item type to a pop-up prefab, a tool and an analytics name. Thermometer, stethoscope
	/// and syrup set no pop-up, and types not listed change nothing.
	/// </summary>
	public void GetPrefabAndTool(ActionObject _actionObject)
	{
		switch (_actionObject.type)
		{
			case ActionObjectType.BASCULE:

				prefabActivity = prefabActivityBascule;
				tool = toolBascule;
                nameOfTool = "Bascule";
				break;

            case ActionObjectType.BLOODPRESSURE:

				prefabActivity = prefabActivityBloodPresure;
				tool = toolBloodPresure;
                nameOfTool = "BloodPressure";
				break;

			case ActionObjectType.ULTRASOUND:

				prefabActivity = prefabActivityUltraSound;
				tool = toolUltraSound;
                nameOfTool = "UltraSound";
				break;

			case ActionObjectType.THERMOMETER:

                tool = thermomehterScreen;
                nameOfTool = "Thermometer";
            break;

            case ActionObjectType.STETHOSCOPE:
                
                tool = stethoscopeBar;
                // Re-opens both heart zones so the stethoscope can be used on them again.
                zoneMom.GetComponent<PharmacyActionZoneHeart>().isFinished = false;
                zoneBaby.GetComponent<PharmacyActionZoneHeart>().isFinished = false;
                nameOfTool = "Stethoscope";
                break;

            case ActionObjectType.SIRUO:
                tool = sirupVessel;
                nameOfTool = "Sirup";
            break;
		}
	}

	/// <summary>
	/// Spawns the pop-up under its placeholder at the local origin and unit scale. The main zone
	/// and random voices stay disabled until prefabDone turns them back on.
	/// </summary>
	public void InstantiatePrefabActivity(GameObject prefabSource)
	{
		GameObject prefabAO = Instantiate(prefabSource);
		prefabAO.transform.SetParent(prefabActivityPlaceHolder);
        prefabAO.transform.localPosition = new Vector3(0, 0, 0);
        prefabAO.transform.localScale = new Vector3(1, 1, 1);
        prefabAO.GetComponent<PharmacyPopUpActivityBase>().controller = this;
		mainZone.enabled = false;
        randomVoices.enabled = false;
	}

    public void InstantiateTool(GameObject prefabSource)
    {
        // ToolDisappears copies the old instance to a local first, so it can still animate and
        // destroy that instance after this field is overwritten.
        toolInstantiate = Instantiate(prefabSource);
        toolInstantiate.transform.SetParent(toolPlaceHolder);
        toolInstantiate.transform.localPosition = new Vector3(0, 0, -5);
        toolInstantiate.transform.localScale = new Vector3(1, 1, 1);
        toolInstantiate.GetComponent<PharmacyToolController>().controller = this;
        toolInstantiate.GetComponent<Animator>().Play("In");
    }

    public void InstantiateBar()
    {
        bar = Instantiate(barPrefab);
        bar.transform.SetParent(barPlaceHolder);
        bar.transform.localPosition = new Vector3(0, 0, 0);
    }

	/// <summary>
	/// Called through the pop-up's PrefabDone: it restores main-zone input and voices, spawns the
	/// tool chosen by GetPrefabAndTool and clears prefabActivity.
	/// </summary>
	public void prefabDone()
	{
        mainZone.enabled = true;
        randomVoices.enabled = true;
        InstantiateTool(tool);
        prefabActivity = null;
	}

    public void startTool(string toolId)
    {
        AnalyticsManager.GetInstance().TrackToolUse(GAToolUse.START, toolId);
    }

    /// <summary>
    /// Logs the tool's end before hiding it; toolHide alone logs nothing.
    /// </summary>
    public void toolHideWhenComplete(string toolId)
    {
        AnalyticsManager.GetInstance().TrackToolUse(GAToolUse.END, toolId);
        toolHide();
    }

    public void toolHide()
    {
        // Started by name so DragScrollObject can stop it with StopCoroutine("ToolDisappears").
        StartCoroutine("ToolDisappears");
    }

    public IEnumerator ToolDisappears()
    {
        // sourceImage is set only after a syrup source has been paired, so until then the sprite
        // restore is skipped.
        if (scrollController.sourceImage != null)
        {
            scrollController.sourceImage.sprite = sirupSourceImageIdle;
        }

        // In guided mode the dropped item stays hidden.
        if (_previousSource != null && !sceneIsGuied)
        {
            _previousSource.showObject(_previousSource);
        }

		// Cleared before the first yield, so a drag during the exit animation finds no active
		// tool.
		tool = null;
        GameObject previous_toolInstantiante = toolInstantiate;

        // The syrup tool also owns the progress bar made by InstantiateBar, which leaves with it.
        if (previous_toolInstantiante.GetComponent<PharmacyToolController>().type == ActionObjectType.SIRUO)
        {
            BarHide();
        }

        previous_toolInstantiante.GetComponent<Animator>().Play("Out");
        yield return StartCoroutine(previous_toolInstantiante.GetComponent<Animator>().WhilePlaying("Out"));
		Destroy(previous_toolInstantiante.gameObject);
    }

    public void DragScrollObject(ActionObject ao )
    {
        // Hides the current tool when one is active, unless the dragged item is the syrup or
        // stethoscope that is already out. && binds tighter than ||, so this reads (tool set and
        // item not syrup) or (tool set, item syrup, tool not syrup). Example: with the stethoscope
        // out, dragging syrup hides it; with syrup out, dragging syrup again keeps it.
        if (tool != null && ao.type != ActionObjectType.SIRUO || (tool != null && ao.type == ActionObjectType.SIRUO && tool.GetComponent<PharmacyToolController>().type != ActionObjectType.SIRUO))
        {
            if (toolInstantiate != null && (tool != null && ao.type != ActionObjectType.STETHOSCOPE || (tool != null && ao.type == ActionObjectType.STETHOSCOPE && tool.GetComponent<PharmacyToolController>().type != ActionObjectType.STETHOSCOPE)))
            {
                girlAnim.SetTrigger("WaitingToIdle");
                
                // The blood pressure cuff shown on the girl animates out together with its tool.
                if (toolInstantiate.GetComponent<PharmacyToolController>().type == ActionObjectType.BLOODPRESSURE)
                {
                    bloodPressureInGirl.Play("Out");
                }

                toolHide();
            }
        }

		// Only these three types get a tool while dragging; the other types get theirs through
		// mainZoneDoAction and the pop-up.
		switch (ao.type)
        {
            case ActionObjectType.THERMOMETER:
			_ao = ao.type;

			if (toolInstantiate != null)
			{
                if (toolInstantiate.GetComponent<PharmacyToolController>().type != ActionObjectType.THERMOMETER)
                {
					GetPrefabAndTool(ao);
					InstantiateTool(tool);
				}
                else
                {
                    // Dragging the thermometer while its tool is out first runs toolHide above,
                    // which clears tool and starts Out. Stopping the coroutine here, before it
                    // destroys the instance, and replaying In keeps the same instance.
                    StopCoroutine("ToolDisappears");
                    toolInstantiate.GetComponent<Animator>().Play("In");
               }
			}
			else
			{
				GetPrefabAndTool(ao);
				InstantiateTool(tool);
                startTool(nameOfTool);
			}
            break;


            case ActionObjectType.SIRUO:

			   _ao = ao.type;
			   // At this point tool is non-null only when a syrup tool is still out, because the
			   // check above cleared any other tool, so a repeated syrup drag reuses the existing
			   // tool.
			   if (tool == null)
			   {
                    GetPrefabAndTool(ao);
					InstantiateTool(tool);
                    // Captures the image's current sprite as the idle one before the in-use sprite
                    // is applied below.
                    sirupSourceImageIdle = scrollController.sourceImage.sprite;
                    InstantiateBar();
                    startTool(nameOfTool);
			   }
			   scrollController.sourceImage.sprite = sirupSourceImagenInUse;
            break;

            case ActionObjectType.STETHOSCOPE:
                _ao = ao.type;
                if (tool == null)
                {
                    GetPrefabAndTool(ao);
                    InstantiateTool(tool);
                    startTool(nameOfTool);
                }
            break;
        }
    }

    public void DropScrollObject(ActionObject ao)
    {
		// Dropping the thermometer hides its screen and tool. The idle trigger fires unless the
		// thermometer had reached its final state; in that case the flag is only reset.
		if (ao.type == ActionObjectType.THERMOMETER)
		{
			thermomether.SetActive(false);
            if (!thermometherInFinalState)
            {
                girlAnim.SetTrigger("WaitingToIdle");
            }else
            {
                thermometherInFinalState = false;
            }
            toolHide();
		}

        // The idle trigger fires only when the stethoscope tool is neither flagged first-time nor
        // finished. Setting isFirstTime stops the trigger from repeating until that flag is
        // cleared.
        if (ao.type == ActionObjectType.STETHOSCOPE && toolInstantiate != null && !toolInstantiate.GetComponent<PharmacyStethoscopeToolController>().isFirstTime & !toolInstantiate.GetComponent<PharmacyStethoscopeToolController>().isInFinishState)
        {
            toolInstantiate.GetComponent<PharmacyStethoscopeToolController>().isFirstTime = true;
            girlAnim.SetTrigger("WaitingToIdle");
        }

        // Returns the girl to idle only when the live tool is the syrup tool itself.
        if (ao.type == ActionObjectType.SIRUO && toolInstantiate != null && toolInstantiate.GetComponent<PharmacyToolController>()!=null && toolInstantiate.GetComponent<PharmacyToolController>().type == ActionObjectType.SIRUO)
        { 
            girlAnim.SetTrigger("WaitingToIdle");
        }
    }

    public void sirupAdd()
    {
        StartCoroutine("sirupadd");
    }

    /// <summary>
    /// Waits one second, then consumes syrup on the live tool and adds 20 to the bar if a bar
    /// exists.
    /// </summary>
    public IEnumerator sirupadd()
    {
        yield return new WaitForSeconds(1.0f);
        toolInstantiate.GetComponent<PharmacySirupToolController>().SirupConsume();

        if (bar != null)
        {
            bar.GetComponent<ProgressBarController>().AddValue(20);
        }
    }


    /// <summary>
    /// Examples: in free mode the result is always false; in guided mode with state 1, it is true
    /// once bascule, blood pressure and ultrasound are done; in mix mode, all six flags are needed.
    /// </summary>
    public bool checkZones() {
        if (sceneIsFree) {
            return false;
        } else if (sceneIsGuied) {
            if (state == 1) {
                return checkFirtsStateZones();
            }else if (state == 2) {
                return checkSecondStateZones();
            }
        }
        else if (sceneIsMix)
        {
            if (checkFirtsStateZones() && checkSecondStateZones())
            {
                return true;
            }else
            {
                return false;
            }
        }
        return false;    
    }

    public bool checkFirtsStateZones()
    {
        if (basculeDone && bloodPresurreDone && ultraSoundDone) {
            return true;
        }
        
        return false;
    }

    public bool checkSecondStateZones() {
        if (sirupDone && thermometherDone && stethoscopeDone) {
            return true;
        }
        return false;
    }

    public void BarHide()
    {
        StartCoroutine("BarDisappears");
    }

    public IEnumerator BarDisappears()
    {
        Animator anim = bar.GetComponent<Animator>();
        anim.Play("Out");
        yield return StartCoroutine(anim.WhilePlaying("Out"));
        Destroy(bar.gameObject);
    }

    /// <summary>
    /// Each finished tool raises the count, and the scene awards points once the count reaches its
    /// threshold.
    /// </summary>
    public void AddFinishTool()
    {
        toolsDone++;
        checkForPoints();
    }

    public void checkForPoints()
    {
        scene.CheckObjectives(toolsDone, toolsDone);
    }

    #region Unity callbacks

    /// <summary>
    /// Unsubscribes both handlers so the scroll controller keeps no reference to a destroyed
    /// controller.
    /// </summary>
    public void OnDestroy()
    {
        scrollController.OnDrag -= DragScrollObject;
        scrollController.OnDrop -= DropScrollObject;
    }
    #endregion
}
