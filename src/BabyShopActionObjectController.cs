using UnityEngine;

public class BabyShopActionObjectController : AppActionObjectController 
{

	/// <summary>
	/// Handler for trigger an action when the player start dragging an ActionObjectDrag
	/// </summary>
	public delegate void OnDragHelpTrigger(ActionObject ao);
	/// <summary>
	/// OnDrag is called with no null check, so at least one listener must be subscribed before any
	/// drag.
	/// </summary>
	public OnDragHelpTrigger OnDrag;

	/// <summary>
	/// Sets the drag clone of an ActionObjectDrag and assing the pairing source.
	/// </summary>
	/// <param name="clone">Clone object.</param>
	/// <param name="source">Source object.</param>
	public override void SetPairCloneSource(ActionObjectDrag clone, ActionObjectDrag source)
	{
		base.SetPairCloneSource (clone, source);
		// Fires for the clone, not the source, after the base pairing.
		OnDrag(clone);
	}
}
