/*
 * Plays the trigger's audio after timeToTriggerAudio seconds with no touches, then starts counting
 * again.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Audio trigger for No User Interaction
/// </summary>
public class NoUserInteractionAudioTrigger : BasicAudioTrigger
{
	[Debug]
	public float currentTime = 0f;
	public float timeToTriggerAudio = 10f;

	protected override void Start ()
	{
		base.Start ();
		currentTime = 0f;
	}
	
	/// <summary>
	/// A touch resets the timer first, so a touch in the frame that would reach the limit stops the
	/// audio; at 10 seconds with no touch it plays and drops to 0.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();
		CheckUserInteraction ();

		if (currentTime >= timeToTriggerAudio)
		{
			PlayAudioTrigger();
			currentTime = 0f;
		}
		else
		{
			currentTime += Time.deltaTime;
		}
	}

	private void CheckUserInteraction ()
	{
		bool touching = false;

		touching = Input.touchCount != 0;

		if (touching)
		{
			currentTime = 0f;
		}
	}
}
