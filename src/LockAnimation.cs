/*
 * Animated lock overlay: Lock snaps the animator to its locked state, Unlock plays the unlock
 * animation with sound and particles and then hides the object through HandleUnlockAnim, and
 * ForceUnlock jumps straight to the unlocked state and hides at once. Lock and Unlock both stop
 * running coroutines first, so a Lock cancels a pending unlock hide.
 */
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using com.CYNORIX.SoundManagerFramework;

public class LockAnimation : LockBase
{
    const string ANIM_LOCK_STATE = "Lock";
    const string ANIM_LOCKED_STATE = "Locked";

    const string ANIM_UNLOCK_STATE = "Unlock";
    const string ANIM_UNLOCKED_STATE = "Unlocked";

    public TapReceiver tapReceiver;

    public Animator lockAnimator;
    public PlayAudioId playAudio;
    public ParticlesController particlesController;

    protected override void Start ()
    {
        base.Start();

        // Falls back to a PlayAudioId on the same object when none is assigned; if none is found,
        // Unlock plays without sound.
        if(playAudio == null)
        {
            playAudio = GetComponent<PlayAudioId>();
        }
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
        StopAllCoroutines();
    }

	public override void Lock()
	{
		if(lockAnimator != null)
		{
            StopAllCoroutines();
			lockAnimator.Play(ANIM_LOCKED_STATE,0);
		}
	}
	
	public override void ForceLock ()
	{
		Lock();
	}

	public override void Unlock()
	{
		if(lockAnimator != null)
		{
            StopAllCoroutines();
			StartCoroutine(lockAnimator.Play(ANIM_UNLOCK_STATE, HandleUnlockAnim));

            if(playAudio != null)
            {
                playAudio.PlayAudio();
            }

            if (particlesController != null)
            {
                particlesController.Play();
            }
        }
        else
        {
            HandleUnlockAnim();
        }
	}
	
	public override void ForceUnlock()
	{
		if(lockAnimator != null)
		{
			lockAnimator.Play(ANIM_UNLOCKED_STATE, 0);
		}

		gameObject.SetActive (false);
    }

    void HandleUnlockAnim()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

}
