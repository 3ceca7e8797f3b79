/*
 * Shows help while the MakeUpZone is enabled and stops it when the zone is disabled or its
 * painters start painting. OnRunZone starts a coroutine that waits timeToolAppear seconds and then
 * takes the first child of actionObjectToolParent as the tool. Until then Update does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnDragPainterZoneHelpTrigger : BasicHelpTrigger
{
	public GameObject actionObjectToolParent;
	public float timeToolAppear = 1.0f;
	
	private ActionObjectDrag actionObjectTool;
	private MakeUpZone makeUpZone;
	/// <summary>
	/// This edge flag makes Play and Stop run once per enable or disable transition rather than on
	/// every frame.
	/// </summary>
	private bool done = false;
	
	void Awake ()
	{
		makeUpZone = gameObject.GetComponent<MakeUpZone> ();
		
		makeUpZone.OnTexturePaintersInitPaiting += Stop;
		makeUpZone.OnRunZone += GetTheTool;
	}

	void Update ()
	{
		if(actionObjectTool != null)
		{
			if(!done && makeUpZone.enabled == true)
			{
				Play();
				done = true;
			}
			else if(makeUpZone.enabled == false && done == true)
			{
				Stop();
				done = false;
			}
		}
	}
	
	void Play ()
	{
		PlayHelpItems ();
	}

	void Stop ()
	{
		StopHelpItems ();
	}
	
	void GetTheTool ()
	{
		StartCoroutine ("WaitForTool");
	}

	IEnumerator WaitForTool ()
	{
		yield return new WaitForSeconds (timeToolAppear);

		actionObjectTool = actionObjectToolParent.transform.GetChild (0).GetComponent<ActionObjectDrag> ();
	}

	void OnDestroy ()
	{
		makeUpZone.OnTexturePaintersInitPaiting -= Stop;		
		makeUpZone.OnRunZone -= GetTheTool;
	}
}
