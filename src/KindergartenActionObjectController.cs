/*
 * Extends the app's action-object controller with two delegates that let other scripts react when
 * a scroll item is cloned for dragging and when an object comes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class KindergartenActionObjectController : AppActionObjectController
{
    public UnityEngine.UI.Image sourceImage;

    #region Events
    public delegate void OnDragHelpTrigger(ActionObjectDrag ao);
    public delegate void OnDropHelpTrigger(ActionObject ao);

    public OnDragHelpTrigger OnDrag;
    public OnDropHelpTrigger OnDrop;
    #endregion

    public void OnComeBackSpecial(ActionObject actionObject)
    {
        SetActive(true);
    }

    public override void SetPairCloneSource(ActionObjectDrag clone, ActionObjectDrag source)
    {
        // The clone, not the source, goes to OnDrag subscribers such as the bathroom controller.
        base.SetPairCloneSource(clone, source);
        OnDrag(clone);
    }

    public override void OnComeback(ActionObject actionObject)
    {
        base.OnComeback(actionObject);
        OnDrop(actionObject);
    }
}
