using UnityEngine;

using UnityEngine.Events;

/// <summary>
/// This script control Baby or Mommy Animation only.
/// We can add expression, status or anything to control baby character.
/// </summary>

public class ClientView : CustomMono 
{
	[RedNull]
	public Animator animator;

	public ClientViewStateChangeEvent OnStateChange;

	/// <summary>
	/// Animation triggers
	/// </summary>
	private const string ANGRY_TRIGGER = "Angry";	
	private const string HAPPY_TRIGGER = "Happy";	
	private const string EAT_TRIGGER = "Eat";

	/// <summary>
	/// Current state name hash
	/// </summary>
	private int idleState;
	private int angryState;
	private int happyState;
	private int happyEatState;
	private int eatState;


	/// <summary>
    /// JUST DEFINE THIS TO SAVE SOME PERFORMANCE!! DUH!
    /// </summary>
    private int _currentState = 0;

	/// <summary>
	/// Hashes use the full path so they can be compared with fullPathHash from layer 0.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		// Init animator
		if (animator == null) 
		{
			animator = GetComponent<Animator> ();
		}

		// Init hash
		idleState = Animator.StringToHash("Base Layer.Idle");
		happyState = Animator.StringToHash("Base Layer.Happy");
		angryState = Animator.StringToHash("Base Layer.Angry");
		happyEatState = Animator.StringToHash("Base Layer.Happy_Eat");
		eatState = Animator.StringToHash("Base Layer.Eat");
	}

	private void Update()
	{
		// No Animator, return
		if (_active == false || animator == null)
			return;

		// Only layer 0 is watched; changes on other layers raise no event.
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo (0);

		// The event fires once per animator state change, not every frame.
		if (_currentState != stateInfo.fullPathHash) 
		{
			_currentState = stateInfo.fullPathHash;

			InvokeOnStateChange (GetClientStateFromStateHash (_currentState));
		}
	}

	private ClientState GetClientStateFromStateHash(int hash)
	{
		// Any unmapped animator state reports IDLE.
		ClientState state = ClientState.IDLE;

		// Beware to compare object
		if (hash == idleState) 
		{
			state = ClientState.IDLE;
		} 
		else if (hash == angryState) 
		{
			state = ClientState.ANGRY;
		}
		else if (hash == happyState) 
		{
			state = ClientState.HAPPY;
		}
		else if (hash == eatState || hash == happyEatState) 
		{
			state = ClientState.EATING;
		}

		return state;
	}

	private void InvokeOnStateChange(ClientState currentState)
	{
		OnStateChange.Invoke (this, currentState);
	}


	// Don't update in state machine
	public void SetState(ClientState s)
	{
		// IDLE and WAITING set no trigger; the animator is assumed to return to idle by itself.
		switch (s) 
		{
			case ClientState.IDLE:
				break;
			case ClientState.WAITING:
				break;
			case ClientState.EATING:
				if (animator != null) 
				{
					animator.SetTrigger (EAT_TRIGGER);
				}
				break;
			case ClientState.ANGRY:
				if (animator != null) 
				{
					animator.SetTrigger (ANGRY_TRIGGER);
				}
				break;
			case ClientState.HAPPY:
				if (animator != null) 
				{
					animator.SetTrigger (HAPPY_TRIGGER);
				}
				break;
		}
	}

	[System.Serializable]
	public class ClientViewStateChangeEvent : UnityEvent<ClientView, ClientState>{}
}
