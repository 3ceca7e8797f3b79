/*
 * Drives a help element through its Animator. Without autoStop, Play switches the Animator on and
 * plays animatorStateToPlay, while Stop cancels that and plays the optional animatorStateWhenStop
 * before turning the Animator off if animatorCanStop allows. With autoStop, Stop is ignored and
 * the play coroutine runs the whole cycle itself: start state, closing state, shutdown. The
 * animating flag read by IsPlaying is set when playback begins and cleared only at the end of the
 * stop sequence. The item registers with the scene's help manager at scene init and is removed on
 * destroy, both only for a non-empty groupId.
 */
using UnityEngine;
using System.Collections;

using com.CYNORIX.GameManagerFramework;

[RequireComponent(typeof(Animator))]
public class AnimatorHelpItem : AbstractHelpItem
{
	public bool disableAnimatorOnStart = true;
	public bool animatorCanStop = true;

	[RedNull]
	public string animatorStateToPlay = null;
	public string animatorStateWhenStop = null;
	[Tooltip ("Activate if this element is stopped automatically (ie, not by human action or another)")]
	public bool autoStop;

	[Debug]
	public bool animating;
	
	Animator anim;
	
	void Awake()
	{
		anim = GetComponent<Animator>();

		// Keeps the Animator off until Play, but only when a later stop may turn it off again.
		if(disableAnimatorOnStart && animatorCanStop)
		{
			anim.enabled = false;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		UnregisterInHelpManager();
	}

	protected override void OnSceneInit (BaseScene scene)
	{
		RegisterInHelpManager();
	}

	public override void Play()
	{
		if(!autoStop)
		{
			anim.enabled = true;
			animating = true;
		}
		
		StartCoroutine (_Animate());
	}
	public override void Stop()
	{
		if(!autoStop)
		{
			// Ends any running _Animate so its remaining steps cannot overlap with the stop
			// sequence.
			StopAllCoroutines(); // hack to not complicate this code
			StartCoroutine(_Stop());
		}
	}
	public override bool IsPlaying()
	{
		return animating;
	}
	
	void RegisterInHelpManager()
	{
		Scene scene = GetScene();
		
		if(scene != null && scene.helpManager != null && !string.IsNullOrEmpty(groupId))
		{
			scene.helpManager.AddHelpItem(this);
		}
	}
	void UnregisterInHelpManager()
	{
		Scene scene = GetScene();

		if(scene != null && scene.helpManager != null && !string.IsNullOrEmpty(groupId))
		{
			scene.helpManager.DropHelpItem(this);
		}
	}

	protected virtual Scene GetScene()
	{
		if(GameManager.exists)
		{
			return GameManager.Instance.currentScene as Scene;
		}
		
		return null;
	}

	protected IEnumerator _Animate()
	{
		if(autoStop)
		{
			animating = true;
			anim.enabled = true;
		}

		if(!string.IsNullOrEmpty(animatorStateToPlay))
		{
			// Resets the Animator before switching to the requested state.
			anim.Rebind();
			anim.Play(animatorStateToPlay, 0);

			yield return new WaitForEndOfFrame();
			
			yield return StartCoroutine(anim.WhilePlaying(animatorStateToPlay, 0, 1.00f));
		}

		if(autoStop)
		{
			if(!string.IsNullOrEmpty(animatorStateWhenStop))
			{
				anim.Play(animatorStateWhenStop, 0);

				yield return new WaitForEndOfFrame();
				
				yield return StartCoroutine(anim.WhilePlaying(animatorStateWhenStop, 0, 1.00f));
			}

			if(animatorCanStop)
			{
				anim.enabled = false;
			}
			
			animating = false;
		}
	}

	protected IEnumerator _Stop()
	{
		yield return new WaitForEndOfFrame();

		if(!string.IsNullOrEmpty(animatorStateWhenStop))
		{
			anim.Play(animatorStateWhenStop, 0);

			yield return new WaitForEndOfFrame();

			yield return StartCoroutine(anim.WhilePlaying(animatorStateWhenStop, 0, 1.00f));
		}

		if(animatorCanStop)
		{
			anim.enabled = false;
		}
		
		animating = false;
	}
}
