/*
 * Drives the in-game promo popup. LoadPopUp reads the promo entry from HomeCollectionManager,
 * gives its url to the popup button, subscribes ShowPopUp to the button's image-loaded event and
 * starts the image load, so the popup animates in once the image arrives. HidePopUp plays the hide
 * animation and reactivates the current scene's help manager, and HideAnimationFinished
 * deactivates the object.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class ConfigIngamePromoPopup : MonoBehaviour {

    private const string SHOW_ANIM = "Show";
    private const string HIDE_ANIM = "Hide";

    public GameObject fillBlack;
    public PopupPromoButton popupButton;
    public Animator animator;

    private IngamePromoButton _ingamePromoButton;
    private bool _imageLoaded = false;

	private void Update () {
        if (!_imageLoaded && popupButton.imageDowloaded) {
            _imageLoaded = true;
        }
	}

    void OnDestroy() {
        // Removes the handler added in LoadPopUp, so a destroyed popup is not called back.
        popupButton.OnImageLoaded -= ShowPopUp;
    }

    public void LoadPopUp() {
        if (SingletonGameObject<HomeCollectionManager>.Instance.GetIngamePromoButton() != null) {
            _ingamePromoButton = SingletonGameObject<HomeCollectionManager>.Instance.GetIngamePromoButton();

            popupButton.OnImageLoaded += ShowPopUp;
            popupButton.url = _ingamePromoButton.url;
            popupButton.LoadButtonImage(SingletonGameObject<HomeCollectionManager>.Instance.GetImagePathForIngamePromoPopUp() + _ingamePromoButton.popUpImage);
        }
    }

    public void ShowPopUp() {
        animator.Play(SHOW_ANIM);
    }

    public void HidePopUp() {
        animator.Play(HIDE_ANIM);
        // Requires the current scene to be an AppScene, because the cast gives null otherwise.
        AppScene _currentSceneApp = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
        _currentSceneApp.helpManager.Activate();
    }

    public void HideAnimationFinished() {
        gameObject.SetActive(false);
    }

}
