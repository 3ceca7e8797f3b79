/*
 * Works like the collider-based visibility trigger but tests a box centred on the transform
 * position. Stopping help and self-disabling on disappearance are each optional.
 */
using UnityEngine;

public class OnVisibleObjectWithoutColliderHelpTrigger : BasicHelpTrigger
{
	Camera cam;
	Plane[] planes;
	bool playing = false;
	public bool disableOnDisappear = true;
	public bool stopHelpWhenDissapear = true;
	/// <summary>
	/// Only the centre is ever set, so with its size left at zero the test checks a single point.
	/// </summary>
	Bounds bordes;

	void Start ()
	{
		cam = Camera.main;
		planes = GeometryUtility.CalculateFrustumPlanes (cam);
	}
	
	void Update ()
	{
		bordes.center = this.transform.position;
		
		if (GeometryUtility.TestPlanesAABB (planes, bordes))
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
				if(stopHelpWhenDissapear)
				{
					StopHelpItems ();
					playing = false;
				}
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
