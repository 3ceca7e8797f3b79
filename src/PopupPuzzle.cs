/*
 * Completes a puzzle popup once every puzzle zone reports finished. It plays the Win animation, or
 * skips it when no animator is set. Then it plays particles and audio, waits closeDelay seconds
 * and closes the popup. One coroutine field holds whichever stage is running, so OnDestroy can
 * stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupPuzzle : PopupActivity 
{
	private const string ANIM_WIN = "Win";

	/// <summary>
	/// Puzzle zones that all need to be finished
	/// </summary>
	/// 
	public ActionZonePuzzle[] puzzleZones;

	[Header("Animator to Control Win Animation (State should be named 'Win')")]
	[RedNull]
	public Animator winAnimator;

	public PlayAudioId winPlayAudio;
	public ParticlesController winParticles;

	private Coroutine _winAnimCor = null;

	[Header("After Animation Play winParticles, wait closeDelay seconds and Close")]
	public float closeDelay = 2f;

	protected override void OnDestroy ()
	{
		// The base class stops its own open or close coroutine.
		base.OnDestroy ();

		if (_winAnimCor != null)
		{
			StopCoroutine (_winAnimCor);
			_winAnimCor = null;
		}
	}

	#region Puzzle [  ]

	// Call when dragging finished [ need to be assign to event ]
	public virtual void DoCheckCompletion()
	{
		// Starts true, so a null or empty puzzleZones array counts as complete; any unfinished
		// zone sets it back to false.
		finished = true;

		if (puzzleZones != null) 
		{
			for (int i = 0; i < puzzleZones.Length; i++) 
			{
				if (puzzleZones [i].isFinished == false)
				{
					finished = false;
					break;
				}
			}
		}

		// Each call that finds every zone finished starts the sequence again.
		if (finished) 
		{
			DoCompletionSequence ();
		}
	}

	protected virtual void DoCompletionSequence()
	{
		// Play some animation and then finish
		if (winAnimator) 
		{
			// HandleWinAnimFinished is passed as the callback for the end of the Win animation.
			_winAnimCor = StartCoroutine(winAnimator.Play (ANIM_WIN, HandleWinAnimFinished));
		}
		else
		{
			HandleWinAnimFinished ();
		}
	}

	protected virtual void HandleWinAnimFinished()
	{
		// Overwrites the animation coroutine handle, so OnDestroy stops this later stage.
		_winAnimCor = StartCoroutine (_WinCor ());
	}

	private IEnumerator _WinCor()
	{
		PlayWinParticles ();
		PlayWinAudio ();
		// With closeDelay 2, Close runs two seconds after particles and audio start.
		yield return new WaitForSeconds (closeDelay);
		Close ();
	}

	protected void PlayWinParticles()
	{
		if (winParticles != null) 
		{
			winParticles.Play ();
		}
	}

	protected void PlayWinAudio()
	{
		if (winPlayAudio != null) 
		{
			winPlayAudio.PlayAudio ();
		}
	}
	#endregion
}
