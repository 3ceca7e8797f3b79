using UnityEngine;

/// <summary>
/// Objects of the catering scene used by its states and the restaurant controller.
/// </summary>
public class CateringSetup : CustomMono
{
	[RedNull]
	public RestaurantController restaurantController;

	[RedNull]
	public TableController[] tableControllers;

	// Clients that can be seated; picked by id in the client selection pop-up.
	[RedNull]
	public ClientAsset[] clientAssets;

	[RedNull]
	public AppActionObjectController foodScrollController;

	[RedNull]
	public Animator foodScrollAnimator;

	[RedNull]
	public ProgressBarController progressBar;

	[RedNull]
	public Animator progressBarAnimator;

	// Attended clients that finish the serving state; also the clients served unless the game config gives that count.
	public int clientsAttendedToFinish = 5;

	const string DO_IN = "DoIn";

	public void DoInFoodScroll()
	{
		if (foodScrollAnimator != null)
			foodScrollAnimator.Play(DO_IN, 0);
	}

	public void DoInProgressBar()
	{
		if (progressBarAnimator != null)
			progressBarAnimator.Play(DO_IN, 0);
	}

	public ClientAsset GetClientAsset(string id)
	{
		for (int i = 0; i < clientAssets.Length; i++)
		{
			if (clientAssets[i].id == id)
				return clientAssets[i];
		}
		return null;
	}

	public void SetFoodScrollActionObjectsActive(bool active)
	{
		foodScrollController.SetActionObjectsActive(active);
	}
}
