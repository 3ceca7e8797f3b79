/*
 * Collects the child reward markers, shows those whose scene has pending points and hides the
 * rest. On a tap, it plays the max-points animation when the user is at the cap. Otherwise it
 * hides the marker and, once the hide finishes, moves that scene's pending points into the user's
 * total and refreshes the displayed points.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class RewardPointsController : ActionObjectManager {
	[RedNull]
	public UserDataController userDataController;

	void Start() {
		SetupRewardPoints();
	}

	public void SetTouchColliderEnabled(bool enabled) {}

	public void SetupRewardPoints() {
		RewardPointsActionObject[] rewardObjects = GetComponentsInChildren<RewardPointsActionObject>();
		// The existing action object list is replaced only when children were found; otherwise it
		// is kept as is.
		if (rewardObjects != null && rewardObjects.Length > 0) {
			actionObjects.Clear();
			for (int i = 0; i < rewardObjects.Length; i++) {
				actionObjects.Add(rewardObjects[i]);
			}
		}
		_initialized = true;

		RewardPointsActionObject rewardAction;
		// Without a user data controller, every marker is hidden and none gets this controller as
		// its manager.
		if (userDataController == null) {
			Debug.LogWarning("[RewardPointsController] userDataController == NULL");
			for (int i = 0; i < actionObjects.Count; i++) {
				rewardAction = actionObjects[i] as RewardPointsActionObject;
				rewardAction.Hide();
			}
		} else {
			for (int i = 0; i < actionObjects.Count; i++) {
				rewardAction = actionObjects[i] as RewardPointsActionObject;
				rewardAction.SetManager(this);
				// Zero pending points hides a marker; any other value, negative included, shows
				// it.
				if (userDataController.GetUserPendingPoints(rewardAction.sceneId) == 0) {
					rewardAction.Hide();
				} else {
					rewardAction.Show();
				}
			}
		}
	}

	public void DoTapWithActionObject(ActionObject actionObject) {
		RewardPointsActionObject rewardActionObject = actionObject as RewardPointsActionObject;
		int currentPoints = userDataController.GetUserPoints();
		if (currentPoints >= AppDefinitions.MAX_USER_POINTS) {
			currentPoints = AppDefinitions.MAX_USER_POINTS;
			AppScene _appScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
			if (_appScene != null && _appScene.userDataViewController != null) {
				_appScene.userDataViewController.DoAnimMaxPoints();
			} else {
				Debug.LogWarning("[RewardPointsController] No UserDataViewController");
			}
		} else {
			// Removing first keeps one subscription per marker even after repeated taps.
			rewardActionObject.OnHide -= OnRewardPointsHide;
			rewardActionObject.OnHide += OnRewardPointsHide;
			rewardActionObject.HideAnim();
			rewardActionObject._active = false;
		}
	}

	private void OnRewardPointsHide(RewardPointsActionObject actionObject) {
		actionObject.OnHide -= OnRewardPointsHide;
		AppScene _appScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
		if (_appScene == null) {
			Debug.LogWarning("[RewardPointsController] OnRewardPointsHide _scene == NULL");
			return;
		}
		// Pending points are read before they are removed; for example, 5 pending with 20 in total
		// ends at 25 once the scene's pending points are removed.
		int pendingPoints = userDataController.GetUserPendingPoints(actionObject.sceneId);
		userDataController.RemoveUserPendingPoints(actionObject.sceneId);
		userDataController.AddUserPoints(pendingPoints);
		if (_appScene.userDataViewController != null) {
			_appScene.userDataViewController.SetPoints(userDataController.GetUserPoints());
		}
	}
}
