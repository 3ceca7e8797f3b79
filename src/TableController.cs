using UnityEngine;
using System;

public class TableController : ClientController
{
	private const string ANIM_MEAL_BE_EATEN = "Eat";	// Name of trigger within mealAnimator

	[RedNull]			public Animator animator;								// Animator.
	[RedNull]			public Transform mommyPlaceholder;						// Mommy placeholder.
	[RedNull]			public Transform babyPlaceholder;						// Baby placeholder.
	[RedNull]			public Transform mealPlaceholder;						// Meal placeholder.
	[RedNull]			public TapReceiver selectionTapReceiver;				// Selection tap receiver.
	[RedNull]			public ClientActionZone actionZone;						// Throw action zone.
	[RedNull]			public ClientRequestViewController requestView;			// Client view.
	public System.Action<TableController> OnTableSelection;

	public ParticlesController particlesOnClientSitDown;
	public ParticlesController particlesOnClientReceivedMeal;

	public bool IsEmpty
	{
		get
		{
			return (clientViews == null) || (clientViews.Count == 0);
		}
	}

	private Collider2D _collider2D;
	private ClientView mommyView;
	private ClientView babyView;
	private MealAsset _expectedMeal;						// Currently expected table meal asset.
	private Animator _mealAnimator;							// Animator component of the currently instantiated meal prefab.
	private Coroutine _mealAnimationCor;					// Reference to active meal animation coroutine.

	private void OnEnable()
	{
		if (_collider2D == null)
		{
			_collider2D = GetComponent<Collider2D>();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_mealAnimator = null;
		_expectedMeal = null;

		if (mommyView != null)
		{
			mommyView.OnStateChange.RemoveListener(HandleMommyStateChange);
		}

		if (babyView != null)
		{
			babyView.OnStateChange.RemoveListener(HandleBabyStateChange);
		}

		// Stops the meal coroutine and destroys the spawned meal object. The reference was already
		// nulled above, so the meal object is not destroyed here.
		DestroyMeal(); // Also releases _mealAnimator component reference.
	}

	/*!
	* \brief Resets the table.
	* \retval void.
	*/
	public override void Reset()
	{
		base.Reset();

		ChangeState(ClientState.IDLE);
		requestView.Hide();
	}

	/*!
	 * \brief Destroys all ClientView instances of table, sets clientViews null
	 * 
	 */
	protected override void ClearClientViews()
	{
		if (clientViews != null)
		{
			for (int i = 0; i < clientViews.Count; i++)
			{
				if (clientViews[i] != null)
				{
					Destroy(clientViews[i].gameObject);
				}
			}

			clientViews.Clear();
		}

		clientViews = null;
	}


	#region State handling

	/*!
	 * \brief Set the Controller (and thus also  the Service) active/inactive.
	 * 
	 * \param active Whether do activate or deactivate the table GameObject.
	 */
	public override void SetActive(bool active)
	{
		base.SetActive(active);

		// Outside WAITING only deactivation is passed on, so activating an idle or eating table
		// leaves its action zone and collider off until SetExpectedMeal turns them on.
		if (!active || State == ClientState.WAITING)
		{
			SetActionZoneActive(active);
			SetCollider2DActive(active);
		}
	}

	/*!
	 * \brief Set Table colliders (at the moment only 2D) active/inactive.
	 * 
	 * \param active Whether do activate or deactivate the GameObject's Colliders.
	 */
	public void SetCollider2DActive(bool active)
	{
		if (_collider2D != null)
		{
			_collider2D.enabled = active;
		}
	}

	protected override void OnStartIdle(com.Ralrotro.StateMachine.State previous, com.Ralrotro.StateMachine.State current)
	{
		base.OnStartIdle(previous, current);

		requestView.Hide();
	}

	protected override void OnStartWaiting(com.Ralrotro.StateMachine.State previous, com.Ralrotro.StateMachine.State current)
	{
		base.OnStartWaiting(previous, current);

		SetActionZoneActive(true);
	}

	protected override void OnUpdateWaiting(com.Ralrotro.StateMachine.State previous, com.Ralrotro.StateMachine.State current)
	{
		base.OnUpdateWaiting(previous, current);
	
		if (_active)
		{
			// Fraction of waiting time left, going from 1 down to 0. With maxWaitingTime 20 and
			// _waitingTime 5 the clock shows 0.75.
			requestView.SetClock((maxWaitingTime - _waitingTime) / maxWaitingTime);
		}
	}

	protected override void OnEndWaiting(com.Ralrotro.StateMachine.State previous, com.Ralrotro.StateMachine.State current)
	{
		base.OnEndWaiting(previous, current);

		SetActionZoneActive(false);
	}
	


	protected override void OnStartAngry(com.Ralrotro.StateMachine.State previous, com.Ralrotro.StateMachine.State current)
	{
		base.OnStartAngry(previous, current);

		requestView.Hide();
	}

	protected override void OnStartEating(com.Ralrotro.StateMachine.State previous, com.Ralrotro.StateMachine.State current)
	{		
		// Nothing is spawned when the expected meal has no prefab, and then the table stays in
		// EATING until a client goes idle.
		InstantiateMeal(); // If MealAsset includes mealPrefab.

		requestView.Hide();
	}
	#endregion

	private void HandleMommyStateChange(ClientView clientView, ClientState state)
	{
		if (state == ClientState.IDLE)
		{
			// A client going back to IDLE while the table already idles is ignored, so the table
			// is not set to IDLE twice.
			if (sm.currentState.ID != (System.Enum)ClientState.IDLE)
			{
				// Meal was expected by mommy: the table goes back to IDLE state.
				if (_expectedMeal.clientType == ClientType.MOMMY)
				{
					sm.SetState(ClientState.IDLE);
				}
			}
		}
	}

	private void HandleBabyStateChange(ClientView clientView, ClientState state)
	{
		if (state == ClientState.IDLE)
		{
			if (sm.currentState.ID != (System.Enum)ClientState.IDLE)
			{
				// Meal was expected by baby: the table goes back to IDLE state.
				if (_expectedMeal.clientType == ClientType.BABY)
				{
					sm.SetState(ClientState.IDLE);
				}
			}
		}
	}
	
	public override void ChangeState(ClientState s)
	{
		// Client views are set before base.ChangeState so that mother and baby already show EATING
		// or HAPPY when OnStartEating runs.
		if (s == ClientState.EATING)
		{
			if (_expectedMeal.clientType == ClientType.MOMMY)
			{
				mommyView.SetState(ClientState.EATING);
				babyView.SetState(ClientState.HAPPY);
			}
			else if (_expectedMeal.clientType == ClientType.BABY)
			{
				mommyView.SetState(ClientState.HAPPY);
				babyView.SetState(ClientState.EATING);
			}
		}
		
		base.ChangeState(s);
	}
	

	#region Actionzone and selection control

	/*!
	 * \brief (De)Activate Table's glow sprite if one is assigned.
	 * 
	 * \param active Whether to activate or deactivate the table's glow sprite.
	 */
	public void SetGlowActive(bool active)
	{
		if (animator != null)
		{
			animator.SetBool("Glow", active);
		}
	}

	/*!
	 * \brief (De)Activate Table's selection tap receiver, i.e. whether a tap on the table is possible at all.
	 * 
	 * \param active Whether to activate or deactivate the table.
	 */
	public void SetSelectionTapActive(bool active)
	{
		if (selectionTapReceiver == null)
		{
			return;
		}
		selectionTapReceiver.enabled = active;
		// The listener is removed before it is added, so it is registered at most once and a tap
		// gives at most one OnTableSelection; HandleSelectionOnTap removes it per tap.
		selectionTapReceiver.OnTap.RemoveListener( HandleSelectionOnTap );
		selectionTapReceiver.OnTap.AddListener( HandleSelectionOnTap );
	}

	private void HandleSelectionOnTap()
	{
		// Removed before raising the event so a handler that calls SetSelectionTapActive again
		// ends with the listener added once.
		selectionTapReceiver.OnTap.RemoveListener( HandleSelectionOnTap );
		if (OnTableSelection != null)
		{
			OnTableSelection(this);
		}
	}

	/*!
	 * \brief (De)Activate Tables action zone for food items.
	 * 
	 * \param active Whether to activate or deactivate the action zone.
	 */
	public void SetActionZoneActive(bool active)
	{
		if (actionZone == null)
		{
			return;
		}
		actionZone.SetActive(active);
		actionZone.enabled = active;
	}

	#endregion

	/*!
	 * \brief Sets clientView(s) to table, adds callbacks (if exist).
	 * 
	 * \param view type of ClientView.
	 */
	public void AddMommyClientView(ClientView view)
	{
		mommyView = view;
		mommyView.OnStateChange.AddListener(HandleMommyStateChange);
		AddClientView(view);
	}

	/*!
	 * \brief Sets clientView(s) to table, adds callbacks (if exist).
	 * 
	 * \param view type of ClientView.
	 */
	public void AddBabyClientView(ClientView view)
	{
		babyView = view;
		babyView.OnStateChange.AddListener(HandleBabyStateChange);
		AddClientView(view);
	}

	public override void SetExpectedMeal(MealAsset meal)
	{
		SetActionZoneActive(true);
		SetCollider2DActive(true);

		_expectedMeal = meal;
		requestView.SetMeal(_expectedMeal);
		requestView.Show();

		// The action zone accepts only the object type of the requested meal.
		actionZone.SetAllowedActionObject(_expectedMeal.actionObjectType, true);

		ChangeState(ClientState.WAITING);
	}

	public override MealAsset GetExpectedMeal() { return _expectedMeal; }

	public override void HandleItemReceived()
	{
		OnItemReceived.Invoke(this);
	}

	#region Meal (prefab) handling

	/*!
	 * \brief Spawns the meal prefab set in the MealAsset as child of the mealPlaceholder of this table.
	 */
	private void InstantiateMeal()
	{
		// Any earlier meal and its running animation are cleared first, so only one meal object
		// sits under mealPlaceholder.
		DestroyMeal();
		
		if (_expectedMeal != null && _expectedMeal.mealPrefab != null)
		{
			GameObject meal = (GameObject)Instantiate(_expectedMeal.mealPrefab, Vector3.zero, Quaternion.identity);
			meal.transform.SetParent(mealPlaceholder, false);
			
			
			// The meal prefab must carry an Animator at its root; DoMealAnimation uses it without
			// a null check.
			_mealAnimator = meal.GetComponent<Animator>();
			_mealAnimator.gameObject.SetActive(true);

			DoMealAnimation();
			PlayParticlesOnClientReceivedMeal();
		}
	}

	/*!
	 * \brief Plays the meal animation, with the ANIM_MEAL_BE_EATEN trigger as animation.
	 */
	private void DoMealAnimation()
	{
		if (!_mealAnimator.enabled)
		{
			_mealAnimator.enabled = true;
		}
		// When the Eat animation ends the meal is destroyed and the table returns to IDLE.
		_mealAnimationCor = StartCoroutine( _mealAnimator.Play(ANIM_MEAL_BE_EATEN, HandleMealAnimationFinish, 0, 0.0f, 1.0f) );
	}

	private void HandleMealAnimationFinish()
	{
		// DestroyMeal stops _mealAnimationCor, the coroutine that is calling this method, and then
		// removes the meal object.
		DestroyMeal();
		sm.SetState(ClientState.IDLE);
	}

	/*!
	 * \brief Destroys the meal prefab if it exists and releases _mealAnimator component reference.
	 */
	private void DestroyMeal()
	{
		if (_mealAnimationCor != null)
		{
			StopCoroutine(_mealAnimationCor);
			_mealAnimationCor = null;
		}
		
		if (_mealAnimator != null)
		{
			Destroy(_mealAnimator.gameObject);
			_mealAnimator = null;
		}
	}
	#endregion

	public void PlayParticlesOnClientSitDown()
	{
		if(particlesOnClientSitDown)
			particlesOnClientSitDown.Play();
	}

	public void PlayParticlesOnClientReceivedMeal()
	{
		if(particlesOnClientReceivedMeal)
			particlesOnClientReceivedMeal.Play();
	}
}//TableController 
