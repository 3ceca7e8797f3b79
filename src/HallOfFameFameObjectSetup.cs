/*
 * Holds one trophy's references and switches its visual states. The main animator moves between
 * the locked, unlocked, transition, touch, idle, no-points and buy states on layer 0, while a
 * separate prize animator shows, dims or hides the price tag. The manager calls SetPrize and
 * DoLock or DoUnlock at setup and the animation methods on taps. The purchase popup calls
 * DoIdleAnimation and DoBuyAnimation on its own copy and listens for OnBuyAnimationFinish. Each
 * method returns without effect when its animator is missing.
 */
using UnityEngine;
using System;

/// <summary>
/// Collectign all data necessary for the fameObject( fame prize trophy)
/// </summary>

public class HallOfFameFameObjectSetup : CustomMono
{
    //constants Animations Names
    const string ANIM_PRIZE_OFF = "FameObjectPrizeOff";
    const string ANIM_PRIZE_HIDE_ANIM = "FameObjectPrizeHide";
    const string ANIM_PRIZE_HIDE = "FameObjectPrizeHidden"; 
	public const string ANIM_UNLOCK = "On";
	public const string ANIM_LOCK = "Off";
	public const string ANIM_TRANSITION = "Transition";
	public const string ANIM_TOUCH = "Touch";
    public const string ANIM_IDLE = "Idle";
    public const string ANIM_BUY = "Compra";
    public const string ANIM_NOPOINTS = "No_Points";
    //Sprites
    [RedNull]
	public SpriteRenderer[] sprites;
    [RedNull]
    public TextMesh prizeText;
    //animators
    public Animator animator;
    public Animator animatorPrize;
	//data
	[RedNull]
	public HallOfFameFameObjectData data;
	//action object
	[RedNull]
	public HallOfFameActionObjectTap actionObject;

	public event Action OnBuyAnimationFinish;
	void Start()
	{
		// Shows the serialized price until SetPrize replaces it with the configured one.
		if(data != null && prizeText != null)
		{
			prizeText.text  = data.prize.ToString();
		}
	}

	public bool IsAllowedTouchAnimation()
	{
		if(animator == null)
		{
			return false;
		}
		else
		{
			// Checks only the current state of layer 0, so this returns false during the
			// transition or touch states.
			return animator.GetCurrentAnimatorStateInfo(0).IsName(ANIM_UNLOCK);
		}
	}

    public void SetPrizeOff()
    {
        if(animatorPrize != null)
        {
            animatorPrize.Play(ANIM_PRIZE_OFF);
        }
    }

    public void SetPrizeHidden()
    {
        if(animatorPrize != null)
        {
            animatorPrize.Play(ANIM_PRIZE_HIDE);
        }
    }

    public void DoHidePrize()
    {
        if(animatorPrize != null)
        {
            animatorPrize.Play(ANIM_PRIZE_HIDE_ANIM);
        }
    }

	public void SetPrize(int prize)
	{
		
		// Both checks run before any write, so a missing text also leaves data.prize unchanged.
		if(data == null)
		{
			Debug.LogWarning("[HallOfFameFameObjectSetup] data == NULL");	
			return;
		}

		if(prizeText == null)
		{
			 Debug.LogWarning("[hallOfFameFameObjectSetup] prizeText == NULL");	
			return;
		}

		data.prize = prize;
        prizeText.text = data.prize.ToString();
	}

	public void DoLock()
	{
		if(animator == null)
		{
			Debug.Log("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
		animator.Play(ANIM_LOCK, 0);
	}

	public void DoUnlock()
	{
		if(animator == null)
		{
			Debug.Log("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
		animator.Play(ANIM_UNLOCK, 0);
        // An unlocked trophy jumps straight to the hidden prize state, whereas DoUnlockAnimation
        // below plays the hide animation.
        SetPrizeHidden();
	}

	public void DoUnlockAnimation()
	{
		if(animator == null)
		{
			Debug.LogWarning("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
		animator.Play(ANIM_TRANSITION, 0);
        DoHidePrize();
	}

	public void DoTouchAnimation()
	{
		if(animator == null)
		{
			Debug.Log("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
		// Passing normalized time 0 restarts the state from its beginning on each call, so
		// repeated taps replay it.
		animator.Play(ANIM_TOUCH, 0, 0f);
	}
	public void DoNoPointsAnimation()
	{
		if(animator == null)
		{
			Debug.LogWarning("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
		animator.Play(ANIM_NOPOINTS, 0, 0f);
	}
	public void DoIdleAnimation()
	{
		if(animator == null)
		{
			Debug.LogWarning("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
                animator.Play(ANIM_IDLE, 0);
	}

	public void DoBuyAnimation()
	{
		if(animator == null)
		{
			Debug.LogWarning("[HallOfFameFameObjectSetup] animator == NULL");
			return;
		}
                // This Play overload takes a completion callback and runs as a coroutine.
                // HandleBuyAnimationFinish passes the end on to OnBuyAnimationFinish.
                StartCoroutine(animator.Play(ANIM_BUY, HandleBuyAnimationFinish, 0, 0f));
	}

	void HandleBuyAnimationFinish()
	{
		if(OnBuyAnimationFinish != null)
		{
			OnBuyAnimationFinish();
		}
	}
}   
