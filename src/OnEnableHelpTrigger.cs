using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnEnableHelpTrigger : BasicHelpTrigger
{
	public bool startOnEnable = true;

	public bool stopOnDisable = true;

	public bool stopOnDestroy = true;
	
	public float timeToStart;
	
	public float timeToStop;
	
	public float timeToActive = 3f;
	
	public float timeToDesactive = 3f;
	
	public bool reanimate = false;
	
	public bool noMoreReanimate = false;

	public bool offWhenZoneIsFinished = true;
	public bool reusableHelp = false;
	private ActionZone actionZone;

	void Start ()
	{
		// actionZone is fetched only when offWhenZoneIsFinished is set at Start, and Update reads
		// it under the same flag.
		if(offWhenZoneIsFinished)
		{
			actionZone = GetComponent<ActionZone>();
		}
	}

	void Update ()
	{
		if(offWhenZoneIsFinished)
		{
			if(actionZone.isFinished && !reusableHelp)
			{
				// Disabling the component also runs OnDisable, which stops the help when
				// stopOnDisable is set.
				this.enabled = false;
			}
		}
	}

	void OnDestroy ()
	{
		if(stopOnDestroy)
		{
			StopHelpItems ();
		}
	}

	void OnDisable ()
	{
		StopAllCoroutines ();
		if(stopOnDisable)
		{
			StopHelpItems ();
		}
	}

	void OnEnable ()
	{
		// PlayHelpItems runs from WaitForStart once its delay has passed.
		if (startOnEnable)
		{
			StartCoroutine ("WaitForStart");
		}
	}

	IEnumerator WaitForStop ()
	{
		// WaitForStart and WaitForStop restart each other while reanimate is set and
		// noMoreReanimate is clear, so the cycle runs until one of those flags changes or the
		// component is disabled.
		if(!reanimate)
		{
			yield return new WaitForSeconds (timeToStop);
			StopHelpItems ();
		}
		else if(reanimate && !noMoreReanimate)
		{
			yield return new WaitForSeconds (timeToActive);
			StopHelpItems ();
			StartCoroutine ("WaitForStart");
		}
	}

	IEnumerator WaitForStart ()
	{		
		if(!reanimate)
		{
			yield return new WaitForSeconds (timeToStart);
			PlayHelpItems ();
			if(timeToStop > 0f)
			{
				StartCoroutine ("WaitForStop");
			}
		}
		else if(reanimate && !noMoreReanimate)
		{
			yield return new WaitForSeconds (timeToDesactive);
			PlayHelpItems ();
			StartCoroutine ("WaitForStop");
		}
	}
}
