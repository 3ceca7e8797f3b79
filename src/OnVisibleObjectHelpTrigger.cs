/*
 * Plays help once the collider enters the main camera's view and stops it when the collider
 * leaves, then disables itself if disableOnDisappear is set. Help also stops on destroy.
 */
using UnityEngine;

[RequireComponent (typeof(Collider2D))]
public class OnVisibleObjectHelpTrigger : BasicHelpTrigger
{
	Camera cam;
	Plane[] planes;
	Collider2D collider;
	bool playing = false;
	public bool disableOnDisappear = true;
	
	void Start ()
	{
		cam = Camera.main;
		planes = GeometryUtility.CalculateFrustumPlanes (cam);
		collider = GetComponent<Collider2D> ();
	}
	
	void Update ()
	{
		// While the collider is disabled, the playing state stays as it is.
		if (collider.enabled == false) 
			return;
		
		if (GeometryUtility.TestPlanesAABB (planes, collider.bounds))
		{
			if(playing == false)
			{
				PlayHelpItems ();
				playing = true;
			}
		}
		else 
		{
			if(playing)
			{
				StopHelpItems ();
				playing = false;
				if(disableOnDisappear)
				{
					this.enabled = false;
				}
			}
		}
	}

	void OnDestroy ()
	{
		StopHelpItems ();
	}
}
