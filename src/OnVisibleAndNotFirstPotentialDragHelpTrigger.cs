using UnityEngine;

public class OnVisibleAndNotFirstPotentialDragHelpTrigger : BasicHelpTrigger
{
	public DeactivateGroupHelpTrigger deactivator;
	public bool necessaryVisibility = true;

	Camera cam;
	Plane[] planes;
	Collider2D collider;
	AppActionObjectInstantiate notDraggableObject;
	
	void Start ()
	{
		cam = Camera.main;
		planes = GeometryUtility.CalculateFrustumPlanes (cam);
		collider = GetComponent<Collider2D> ();
		notDraggableObject = GetComponent<AppActionObjectInstantiate> ();
	}

	void Update ()
	{
		if (collider.enabled == false) 
			return;

		if(necessaryVisibility)
		{
			// With necessaryVisibility set, going off-screen or leaving IDLE ends the help and
			// the deactivator group permanently. PlayHelpItems is called every frame while
			// visible.
			if (GeometryUtility.TestPlanesAABB (planes, collider.bounds) && notDraggableObject.state == ActionObjectDrag.ActionObjectDragState.IDLE)
			{
				PlayHelpItems ();
			}
			else
			{
				if(deactivator != null)
				{
					deactivator.DeactivateAll();
				}
				StopHelpItems ();
				this.enabled = false;
			}
		}
		else
		{
			if (GeometryUtility.TestPlanesAABB (planes, collider.bounds) && notDraggableObject.state == ActionObjectDrag.ActionObjectDragState.IDLE)
			{
				PlayHelpItems ();
			}

			// Without necessaryVisibility, only leaving IDLE ends it; going off-screen just
			// stops the repeated play calls.
			if(notDraggableObject.state != ActionObjectDrag.ActionObjectDragState.IDLE)
			{
				if(deactivator != null)
				{
					deactivator.DeactivateAll();
				}
				StopHelpItems ();
				this.enabled = false;
			}
		}
	}
}
