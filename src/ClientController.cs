/*
 * Runs a client through IDLE, WAITING, ANGRY, EATING and HAPPY by registering start, update and
 * end callbacks with a state machine in Start. Most callbacks are empty virtual hooks for
 * subclasses. Attached ClientView objects get the current state pushed to them when IDLE or ANGRY
 * starts. While WAITING and active, frame time adds up until it reaches maxWaitingTime, and then
 * the machine is moved to ANGRY. The meal methods do nothing here, and receiving an item raises
 * OnItemReceived with this controller.
 */
using System.Collections.Generic;
using UnityEngine;

using com.Ralrotro.StateMachine;

/// <summary>
/// Basic client controller
/// </summary>
public class ClientController : CustomMono
{
	// State Machine
	[RedNull]
	public StateMachine sm;

    // Returns the current Client State
    public ClientState State { get { return (ClientState)sm.currentState.ID; } }

    // List of connected ClientViews
    public List<ClientView> clientViews;

	// The Waiting time
	[Debug]
	public float _waitingTime;

	// The Angry time
	public float _angryTime;

	// Unique to client
	public string id = string.Empty;

	/// <summary>
	/// Seconds a client may wait before turning angry; for example 10 means about ten seconds of
	/// active WAITING frames.
	/// </summary>
	[Range(1, 99)]
	public int maxWaitingTime = 10;

	public ClientControllerEvent OnItemReceived;

	/// <summary>
	/// Each state ID is tied to its start, update and end callbacks, so the subclass overrides of
	/// these hooks are the ones the machine calls.
	/// </summary>
	protected virtual void Start ()
	{
		// Prepare state
		sm.AddState (ClientState.IDLE, OnStartIdle, OnUpdateIdle, OnEndIdle);
		sm.AddState (ClientState.WAITING, OnStartWaiting, OnUpdateWaiting, OnEndWaiting);
		sm.AddState (ClientState.ANGRY, OnStartAngry, OnUpdateAngry, OnEndAngry);
		sm.AddState (ClientState.EATING, OnStartEating, OnUpdateEating, OnEndEating);
		sm.AddState (ClientState.HAPPY, OnStartHappy, OnUpdateHappy, OnEndHappy);
	}

	protected virtual void OnDestroy()
	{
		ClearClientViews ();
	}

	public virtual void Reset()
	{

	}

	/// <summary>
	/// Dropping the list as well as emptying it lets AddClientView rebuild it lazily.
	/// </summary>
	protected virtual void ClearClientViews()
	{
		if (clientViews != null) 
		{
			clientViews.Clear ();
		}
		clientViews = null;
	}

	/// <summary>
	/// Creates the list on first use and ignores a view that is already in it, so adding the same
	/// view twice still gives one entry.
	/// </summary>
	public virtual void AddClientView(ClientView view)
	{
		if (clientViews == null) 
		{
			clientViews = new List<ClientView> ();
		}
		if (!clientViews.Contains (view)) 
		{
			clientViews.Add (view);
		}
	}


	/// <summary>
	/// Passes the machine's current state ID, cast to ClientState, to each registered view and
	/// skips null entries, such as views destroyed since they were added.
	/// </summary>
	protected virtual void UpdateClientViews()
	{
		if (clientViews == null)
			return;
		for (int i = 0; i < clientViews.Count; i++) 
		{
			if (clientViews [i] != null) 
			{
				clientViews [i].SetState ((ClientState) sm.currentState.ID);
			}
		}
	}

	public virtual void SetActive(bool active)
	{
		_active = active;
	}

	public virtual void ChangeState(ClientState s)
	{
		sm.SetState (s);
	}

	#region [  States  ]

	#region [  IDLE  ]

	protected virtual void OnStartIdle (State previous, State current)
	{
		UpdateClientViews ();
	}

	protected virtual void OnUpdateIdle (State previous, State current)
	{

	}

	protected virtual void OnEndIdle (State previous, State current)
	{
	}

	#endregion

	#region [  WAIT  ]

	protected virtual void OnStartWaiting (State previous, State current)
	{
		_waitingTime = 0f;
	}

	/// <summary>
	/// Time is counted only while _active is true; with maxWaitingTime 10, ten accumulated seconds
	/// trigger the switch to ANGRY.
	/// </summary>
	protected virtual void OnUpdateWaiting (State previous, State current)
	{
		if (_active == true) 
		{
			_waitingTime += Time.deltaTime;

			if (_waitingTime >= maxWaitingTime) 
			{
				sm.SetState (ClientState.ANGRY);
			}
		}
	}

	protected virtual void OnEndWaiting (State previous, State current)
	{
	}

	#endregion

	#region [  Angry  ]
	protected virtual void OnStartAngry (State previous, State current)
	{
		UpdateClientViews ();
	}

	protected virtual void OnUpdateAngry (State previous, State current)
	{
	}

	protected virtual void OnEndAngry (State previous, State current)
	{
	}

	#endregion

	#region [  Eating  ]
	protected virtual void OnStartEating (State previous, State current)
	{
	}

	protected virtual void OnUpdateEating (State previous, State current)
	{
		
	}

	protected virtual void OnEndEating (State previous, State current)
	{
	}

	#endregion

	#region [  Happy  ]
	protected virtual void OnStartHappy (State previous, State current)
	{
	}

	protected virtual void OnUpdateHappy (State previous, State current)
	{
	}

	protected virtual void OnEndHappy (State previous, State current)
	{
	}
	#endregion

	#endregion

	public virtual void SetExpectedMeal(MealAsset meal)
	{
	}

	public virtual void ClearExpectedMeal()
	{
		
	}

	/// <summary>
	/// The base controller has no meal, so callers must handle null.
	/// </summary>
	public virtual MealAsset GetExpectedMeal()
	{
		return null;
	}

	/// <summary>
	/// Listeners receive this controller.
	/// </summary>
	public virtual void HandleItemReceived()
	{
		OnItemReceived.Invoke (this);
	}
}
