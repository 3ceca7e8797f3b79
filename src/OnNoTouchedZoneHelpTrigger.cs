/*
 * Plays help while the zone is ready and unfinished, and turns the trigger off for good once an
 * action object is in the zone. Readiness needs an enabled collider and, optionally, the zone's
 * _active flag. Once readiness is reached it is latched, and CheckTriggerReady stops rechecking.
 */
using UnityEngine;

[RequireComponent(typeof(ActionZone))]
public class OnNoTouchedZoneHelpTrigger : BasicHelpTrigger
{
	public bool colliderCkeckingForTriggerReady = true;
	public bool activeAttrubuteCheckingForTriggerReady = false;

	[Debug]
	public bool triggerReady = false;
	
	ActionZoneCollision actionZone;
	Collider2D collider;

	bool isPlaying;

	private void Awake()
	{
		actionZone = GetComponent<ActionZoneCollision>();
		collider = GetComponent<Collider2D>();
	}

	void Update ()
	{
		CheckTriggerReady();

		if(triggerReady)
		{
			ManagePlaying();
		}

		// This runs after ManagePlaying, so on the frame an object arrives help can start and then
		// stop at once; disabling the component ends further Update calls.
		if(actionZone._currentActionObject != null)
		{
			StopHelpItems();
			isPlaying = false;
			this.enabled = false;
		}
	}

	void CheckTriggerReady ()
	{
		if (triggerReady)
			return;
		
		bool result = false;
		
		if(colliderCkeckingForTriggerReady)
		{
			// Returning without setting triggerReady means the check repeats every frame.
			if(collider == null)
			{
				Debug.LogWarning("colliderCkeckingForTriggerReady = true but there isn't collider.");
				return;
			}

			if(collider.enabled == true)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		else
		{
			result = true;
		}
		
		
		if(result && activeAttrubuteCheckingForTriggerReady)
		{
			if(actionZone._active)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		
		triggerReady = result;
		
	}

	void ManagePlaying ()
	{
		if (!actionZone.isFinished)
		{
			if (!isPlaying)
			{
				PlayHelpItems ();
				isPlaying = true;
			}
		}
		else
		{
			if (isPlaying)
			{
				StopHelpItems ();
				isPlaying = false;
			}
		}
	}
}
