/*
 * When a go-to-scene button is pressed, this home scene disables input, moves the camera toward
 * the button's target and starts the button animation. After the button's timeBeforeLoad seconds
 * of unscaled time, it loads the button's scene. The camera-finish handler is attached only while
 * a movement runs and is removed when it ends or when the scene is destroyed.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class HomeScene : AppScene {
	[RedNull]
	public CameraMovement cameraMovement;
	[RedNull]
	public TouchCameraControl touchCamera;
	private ButtonHomeGoToScene _buttonHomePressed;
	private float _time;
	private string _nextScene;
	private bool _isLoadingScene;

	public bool IsCameraMoving {
		get {
			return cameraMovement != null ? cameraMovement.IsMovementActive : false;
		}
	}

	void Update() {
		if (_isLoadingScene) {
			// Unscaled time keeps the delay running when Time.timeScale is zero or changed.
			_time += Time.unscaledDeltaTime;
			if (_time >= _buttonHomePressed.timeBeforeLoad)
				LoadScene(_nextScene);
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (cameraMovement != null) {
			cameraMovement.OnFinishMovement -= HandleOnFinishCameraMovement;
		}
	}

	public override void ActivateButtons() {
		touchCamera.SetActive(true);
		base.ActivateButtons();
	}

	public override void DeactivateButtons() {
		touchCamera.Stop();
		touchCamera.SetActive(false);
		base.DeactivateButtons();
	}

	public void LoadScene(string s) {
		SingletonGameObject<GameManager>.Instance.LoadLevel(s);
	}

	public void StartLoadSceneProcess(ButtonHomeGoToScene button) {
		// Ignores presses while a load is pending or when the button has no scene name.
		if (!_isLoadingScene && button != null && !string.IsNullOrEmpty(button.sceneName)) {
			DeactivateButtons();
			_buttonHomePressed = button;
			_nextScene = button.sceneName;
			SetCameraMovement(button.cameraTarget, button.transform);
			button.StartAnimation();

			_time = 0;
			_isLoadingScene = true;
			if (touchCamera != null)
				touchCamera.Stop();
		}
	}

	public void SetCameraMovement(Transform targetPosition, Transform targetLookAt) {
		if (cameraMovement == null) {
			Debug.LogWarning("[Home.SetCameraMovement] cameraMovement == NULL");
		} else if (!cameraMovement.IsMovementActive) {
			cameraMovement.SetTarget(targetPosition.position, targetLookAt.position);
			cameraMovement.StartMovement();
			// Removing before adding keeps a single subscription if this runs more than once.
			cameraMovement.OnFinishMovement -= HandleOnFinishCameraMovement;
			cameraMovement.OnFinishMovement += HandleOnFinishCameraMovement;
		}
	}

	private void HandleOnFinishCameraMovement() {
		if (cameraMovement != null) {
			cameraMovement.OnFinishMovement -= HandleOnFinishCameraMovement;
		}
	}
}
