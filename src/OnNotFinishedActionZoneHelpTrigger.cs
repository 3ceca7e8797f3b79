/*
 * Plays help while the action zone is unfinished and stops it when the zone finishes, but only
 * after the trigger is ready. Readiness requires an enabled collider when
 * colliderCkeckingForTriggerReady is set, and the zone's _active flag when
 * activeAttrubuteCheckingForTriggerReady is set. Once true, readiness is latched and never
 * rechecked.
 */
using UnityEngine;

[RequireComponent(typeof(ActionZone))]
public class OnNotFinishedActionZoneHelpTrigger : BasicHelpTrigger
{
	public bool colliderCkeckingForTriggerReady = true;
	public bool activeAttrubuteCheckingForTriggerReady = false;

	[Debug]
	public bool triggerReady = false;
	
	ActionZone actionZone;
	Collider2D collider;

	/// <summary>
	/// Keeps Play and Stop to one call per change in the zone's finished state.
	/// </summary>
	bool isPlaying;

	private void Awake()
	{
		actionZone = GetComponent<ActionZone>();
		collider = GetComponent<Collider2D>();
	}

	void Update ()
	{
		CheckTriggerReady();

		if(triggerReady)
		{
			ManagePlaying();
		}
	}
	
	void CheckTriggerReady ()
	{
		if (triggerReady)
			return;
		
		bool result = false;
		
		if(colliderCkeckingForTriggerReady)
		{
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
