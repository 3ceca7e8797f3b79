using System;
using UnityEngine;
using System.Runtime.InteropServices;
using com.CYNORIX.GameManagerFramework;
using UnityEngine.UI;

public class ConfigIngamePromoButton : MonoBehaviour {

    #region ANIMATIONS
    private const float OFFSET_X_HOME = -10f;
    private const float OFFSET_X_ACTIVITY = 88f;
    private const float OFFSET_Y_HOME = -215f;
    private const float OFFSET_Y_ACTVITY = -205f;
    private const string ANIMATION_SHOW = "Show";
    private const string ANIMATION_HIDE = "Hide";
    private const string ANIMATION_IDLE = "Idle";
    #endregion

    [DllImport("__Internal")]
    private static extern void UtilIOSPlugin_SetConnector(string gameObjectName);

    [DllImport("__Internal")]
    private static extern void UtilIOSPlugin_OpenAppWithUrlScheme(string closedMethod, string urlScheme);

    public bool imageDowloaded = false;
    public Image buttonImage;
    public RectTransform parentRect;
    public ConfigIngamePromoPopup popup;

    private Rect _rect;
    private Vector2 _pivot;
    private IngamePromoButton _ingamePromoButton;
    private Animator _animator;
    private bool _isHidden = false;

    private void Start() {
        _animator = GetComponent<Animator>();
        LoadIngamePromoButton();
    }

    public void LoadIngamePromoButton() {
        _ingamePromoButton = SingletonGameObject<HomeCollectionManager>.Instance.GetIngamePromoButton();

        if (_ingamePromoButton == null) {
            return;
        }

        popup.LoadPopUp();

        if (SingletonGameObject<HomeCollectionManager>.Instance.ShouldRefreshIngamePromoTextures() || SingletonGameObject<HomeCollectionManager>.Instance.GetIngamePromoTexture() == null) {
            SingletonGameObject<Texture2DLoaderManager>.Instance.GetTexture(SingletonGameObject<HomeCollectionManager>.Instance.GetImagePathForIngamePromoButton() + _ingamePromoButton.image, SingletonGameObject<HomeCollectionManager>.Instance.GetImagesVersion(), ImageLoadedCallback);
        } else {
            ImageLoadedCallback(false, SingletonGameObject<HomeCollectionManager>.Instance.GetIngamePromoTexture());
        }
    }

    public void ButtonPushed() {
        #if UNITY_ANDROID && !UNITY_EDITOR
			AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject intent = null;
            try {
				 intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage",_ingamePromoButton.scheme);
				 currentActivity.Call("startActivity",intent);
			}
            catch (Exception e){
				Debug.Log("Error, Adroid app not installed " + e.Message);
			}
			if(intent == null){
                LaunchOpenPopUpEvent();
			}
		#elif UNITY_IPHONE && !UNITY_EDITOR
			UtilIOSPlugin_SetConnector("pathManager");
			UtilIOSPlugin_OpenAppWithUrlScheme("OpenAppWithUrlSchemeCallback", _ingamePromoButton.scheme);
		#else //Only to test on Unity Editor
			LaunchOpenPopUpEvent();
		#endif
    }

    public void StartIdleAnimation() {
        if (imageDowloaded) {
           _animator.Play(ANIMATION_IDLE);
        }
    }

    public void HideButton() {
        if (imageDowloaded) {
            _animator.Play(ANIMATION_HIDE);
            _isHidden = true;
        }
    }

    public void ShowButton() {
        if (imageDowloaded) {
            _animator.Play(ANIMATION_SHOW);
            _isHidden = false;
        }
    }

    public void SetButtonPosition(IngamePromoButtonPosition position) {
        float offsetX = position == IngamePromoButtonPosition.HOME ? OFFSET_X_HOME : OFFSET_X_ACTIVITY;
        float offsetY = position == IngamePromoButtonPosition.HOME ? OFFSET_Y_HOME : OFFSET_Y_ACTVITY;

        Vector2 positionRect = new Vector2(offsetX, offsetY);

        parentRect.anchoredPosition = positionRect;
    }

    private void LaunchOpenPopUpEvent() {
        popup.gameObject.SetActive(true);
        popup.ShowPopUp();
        AnalyticsManager.GetInstance().TrackNavigationHomeCollectionBTN(SingletonGameObject<HomeCollectionManager>.Instance.AppIdForScheme(_ingamePromoButton.scheme));
    }

    #region CALLBACKS

    public void ImageLoadedCallback(bool error, Texture2D texture) {
        if (!error) {
            SingletonGameObject<HomeCollectionManager>.Instance.SetIngamePromoTexture(texture);
            _rect = new Rect(0, 0, texture.width, texture.height);
            _pivot = new Vector2(0.5f, 0.5f);
            buttonImage.sprite = Sprite.Create(texture, _rect, _pivot);
            imageDowloaded = true;
            if (Application.loadedLevelName != ScenesDefinitions.SCENE_HOME || !SingletonGameObject<HomeCollectionManager>.Instance.IsFirstTimeHome()) {
                ShowButton();
            }
        }
    }

    public void OpenAppWithUrlSchemeCallback(string response) {
        bool responseBool = bool.Parse(response);
        if (!responseBool) {
            LaunchOpenPopUpEvent();
        }
    }

    #endregion
}
