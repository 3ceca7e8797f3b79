using UnityEngine;

public class ConfirmationControl : MonoBehaviour {

    public SelectionActionObjectController mom;
    public SelectionActionObjectController baby;
    public GameObject itHasToAppear;

    // Shows the target object once both mom and baby are selected
    public void PersonConfirmed()
    {
        // Called after each selection; only appears once both are selected and is never hidden
        // here.
        if (mom.selected && baby.selected)
        {
            itHasToAppear.SetActive(true);
        }
    }
}
