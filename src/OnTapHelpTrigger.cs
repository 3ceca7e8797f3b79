/*
 * Whenever the controller two levels up reports a tap, replays help for two seconds. While the
 * help object named "Help" plus groupId is playing, it clears the tap flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnTapHelpTrigger : BasicHelpTrigger
{
	public AppActionObjectController controller;
	public AbstractHelpItem helpItem;
	
	public GameObject helpObject;

	void Start ()
	{
		controller = gameObject.transform.parent.parent.GetComponent<AppActionObjectController>();
	}

	void Update ()
	{
		if(helpObject == null)
		{
			// The search runs every frame until the object is found.
			helpObject = GameObject.Find("Help" + groupId);
			
			if(helpObject != null)
			{
				helpItem = helpObject.GetComponent<AbstractHelpItem>();
			}
		}

		if(helpObject != null && helpItem.IsPlaying())
		{
			controller.isTapped = false;
		}

		if(controller != null && controller.isTapped == true)
		{
			StartCoroutine ("HelpAgain");
		}
	}

	void Play ()
	{
		PlayHelpItems ();
	}

	IEnumerator HelpAgain()
	{	
		PlayHelpItems ();
		yield return new WaitForSeconds (2f);
		StopHelpItems ();
	}
}
