/*
 * Extends the scroll controller with OnDrag and OnDrop events. OnDrag fires with the clone
 * whenever a clone is paired with its source, and OnDrop fires after the base comeback handling.
 * Both events are raised directly, so a handler must be subscribed before these methods run; the
 * main zone controller subscribes in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PharmacyAppActionObjectController : AppActionObjectController
{
	public delegate void OnDragDelegate(ActionObject _actionObject);
	public delegate void OnDropDelegate(ActionObject _actionObject);

    public event OnDragDelegate OnDrag;
	public event OnDropDelegate OnDrop;

    public ActionObjectDrag _clone;
    public Image sourceImage;

    /// <summary>
    /// Only re-activates the controller; unlike OnComeback, it raises no OnDrop.
    /// </summary>
    public void OnComeBackSpecial(ActionObject actionObject)
    {
        SetActive(true);
    }

    public override void OnComeback(ActionObject actionObject)
    {
        base.OnComeback(actionObject);
        OnDrop(actionObject);
    }

	/// <summary>
	/// Sets the pair clone source.
	/// </summary>
	/// <param name="clone">Clone.</param>
	/// <param name="source">Source.</param>
	public override void SetPairCloneSource(ActionObjectDrag clone, ActionObjectDrag source)
    {
        base.SetPairCloneSource(clone, source);

        // Keeps the syrup source's Image so the main zone controller can swap its sprite while the
        // syrup tool is in use.
        if (source.type == ActionObjectType.SIRUO)
        {
            sourceImage = source.GetComponent<Image>();
        }

        _clone = clone;
        OnDrag(clone);
	}
}
