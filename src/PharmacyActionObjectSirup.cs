/*
 * Keeps a syrup tool's full or empty state in step with a shared helper trigger object. showLiquid
 * plays Full and moves the trigger to the zoneIn marker; hideLiquid plays Consume and moves it to
 * zoneOut. Awake finds all three objects by name, and OnDestroy leaves the trigger at zoneOut.
 */
using UnityEngine;
using UnityEngine.UI;

public class PharmacyActionObjectSirup : PharmacyActionObjectTool
{
    public Image liquid;
    public bool isFull;
    private GameObject objectHelpTrigger;
    private GameObject zoneIn;
    private GameObject zoneOut;

    #region Unity callbacks
    protected override void Awake()
    {
        base.Awake();
        objectHelpTrigger = GameObject.Find("objectTrigger");
        zoneIn = GameObject.Find("zoneIn");
        zoneOut = GameObject.Find("zoneOut");
    }
    #endregion

    public void hideLiquid() {
        GetComponent<Animator>().Play("Consume");
        objectHelpTrigger.transform.position = zoneOut.transform.position;
        isFull = false;
    }

    public void showLiquid()
    {
        GetComponent<Animator>().Play("Full");
        objectHelpTrigger.transform.position = zoneIn.transform.position;
        isFull = true;
    }

	private void OnDestroy()
	{
        objectHelpTrigger.transform.position = zoneOut.transform.position;
	}
}
