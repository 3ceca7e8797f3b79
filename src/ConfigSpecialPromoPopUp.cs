/*
 * Shows a special promo popup once its image is ready. LoadPopUp fetches the configured entry and
 * requests its texture. On success, ImageLoadedCallback marks the popup as loaded in
 * HomeCollectionManager, activates this object, wires ShowPopUp to the button's image-loaded event
 * and hands the texture, url and scheme to the button. ShowPopUp and HidePopUp play their
 * animations and report a view or an ignore to analytics by app id.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class ConfigSpecialPromoPopUp : MonoBehaviour {

    private const string SHOW_ANIM = "Show";
    private const string HIDE_ANIM = "Hide";

    public GameObject fillBlack;
    public SpecialPromoButton popupButton;
    public Animator animator;

    private SpecialPromoPopUp _specialPromoPopUp;

    void OnDestroy() {
        popupButton.OnImageLoaded -= ShowPopUp;
    }

    public void LoadPopUp() {
        // When no entry is configured, nothing is requested and the object stays as it is.
        _specialPromoPopUp = SingletonGameObject<HomeCollectionManager>.Instance.GetSpecialPromoPopUp();
        
        if (_specialPromoPopUp != null) {
            SingletonGameObject<Texture2DLoaderManager>.Instance.GetTexture(SingletonGameObject<HomeCollectionManager>.Instance.GetImagePathForSpecialPromoPopUp() + _specialPromoPopUp.image, SingletonGameObject<HomeCollectionManager>.Instance.GetImagesVersion(), ImageLoadedCallback);
        }
    }

    public void ShowPopUp() {
        animator.Play(SHOW_ANIM);
        // Relies on _specialPromoPopUp having been set by LoadPopUp.
        AnalyticsManager.GetInstance().TrackNavigationSpecialPopUp(AnalyticsSpecialPopUpAction.VIEW, SingletonGameObject<HomeCollectionManager>.Instance.AppIdForScheme(_specialPromoPopUp.scheme));
    }

    public void HidePopUp() {
        animator.Play(HIDE_ANIM);
        AnalyticsManager.GetInstance().TrackNavigationSpecialPopUp(AnalyticsSpecialPopUpAction.IGNORE, SingletonGameObject<HomeCollectionManager>.Instance.AppIdForScheme(_specialPromoPopUp.scheme));
    }

    public void HideAnimationFinished() {
        gameObject.SetActive(false);
    }

    #region CALLBACKS
    public void ImageLoadedCallback(bool error, Texture2D texture) {
        if (!error) {
            SingletonGameObject<HomeCollectionManager>.Instance.SetSpecialPopUpLoaded(true);
            gameObject.SetActive(true);
            // Subscribing before LoadButtonImage means the event is caught even if the button
            // raises it during that call.
            popupButton.OnImageLoaded += ShowPopUp;
            popupButton.url = _specialPromoPopUp.url;
            popupButton.scheme = _specialPromoPopUp.scheme;
            popupButton.LoadButtonImage(texture);
        }
    }
    #endregion
}
