/*
 * Plays help at Start, stops it while the object is dragged and replays it on release. After
 * helpTime seconds, the enter flag lets Update switch the trigger off for good once the collider
 * leaves the camera view or, with disableOnFirstDrag, once the collision component reports
 * following. Both exits unhook the drag handlers and stop help.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(Collider2D))]
public class OnVisibleAndNotFirstDragHelpTrigger : BasicHelpTrigger
{
	bool enter;
	Camera cam;
	Plane[] planes;
	Collider2D collider;
	ActionObjectCollision actionObjectCollision;
	ActionObjectDragFollow actionObjectDragFollow;
	public bool disableOnFirstDrag = true;
	public float helpTime = 1.0f;
	
	void Awake ()
	{
		actionObjectDragFollow = GetComponent<ActionObjectDragFollow> ();
		
		actionObjectDragFollow.OnBeginDrag += Stop;
		actionObjectDragFollow.OnRelease += Play;
	}
	
	void Play (ActionObjectDragFollow actionObject)
	{
		PlayHelpItems ();
	}
	
	void Stop (ActionObjectDragFollow actionObject)
	{
		StopHelpItems ();
	}

	void Start ()
	{
		cam = Camera.main;
		// The planes are taken once at Start, so later camera moves do not change the visibility
		// test.
		planes = GeometryUtility.CalculateFrustumPlanes (cam);
		collider = GetComponent<Collider2D> ();
		actionObjectCollision = GetComponent<ActionObjectCollision> ();
		PlayHelpItems ();
		StartCoroutine ("EnterTime");
	}

	void OnDestroy ()
	{
		actionObjectDragFollow.OnBeginDrag -= Stop;
		actionObjectDragFollow.OnRelease -= Play;
		StopHelpItems ();
	}

	void Update ()
	{
		// A disabled collider pauses every check, including the off-screen one.
		if (collider.enabled == false) 
			return;


		if(enter)
		{
			if (GeometryUtility.TestPlanesAABB (planes, collider.bounds) == false)
			{
				actionObjectDragFollow.OnBeginDrag -= Stop;
				actionObjectDragFollow.OnRelease -= Play;
				StopHelpItems ();
				this.enabled = false;

			}
			if(actionObjectCollision.follow)
			{
				if(disableOnFirstDrag == true)
				{
					actionObjectDragFollow.OnBeginDrag -= Stop;
					actionObjectDragFollow.OnRelease -= Play;
					StopHelpItems ();
					this.enabled = false;
				}
			}
		}

	}
	
	IEnumerator EnterTime()
	{	
		yield return new WaitForSeconds (helpTime);
		enter = true;
	}
}
