using System;
using UnityEngine;
using System.Runtime.InteropServices;
using com.CYNORIX.GameManagerFramework;
using UnityEngine.UI;

public class HomeCollectionButton : MonoBehaviour
{
	[DllImport("__Internal")]
    private static extern void UtilIOSPlugin_SetConnector(string gameObjectName);

	[DllImport("__Internal")]
    private static extern void UtilIOSPlugin_OpenAppWithUrlScheme(string closedMethod, string urlScheme);

	public HomeCollectionButtonType type;
	public string url;
    public string scheme;
	public bool imageDowloaded = false;
	public Image buttonImage;
    public Image promotionImage;
    public GameObject spin;

	private Rect _rect;
	private Vector2 _pivot;

    public void LoadButtonImage(string imageUrl)
    {
		SingletonGameObject<Texture2DLoaderManager>.Instance.GetTexture(imageUrl, SingletonGameObject<HomeCollectionManager>.Instance.GetImagesVersion(), (ImageLoadedCallback));
    }

    public void LoadPromotionImage(string promoImageUrl) {
        SingletonGameObject<RemoteTextureManager>.Instance.LoadTexture(promoImageUrl, PromoImageLoadedCallback);
    }

	public void ButtonPushed()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
			AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject intent = null;
            try {
				 intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage",scheme);
				 currentActivity.Call("startActivity",intent);
			}
            catch (Exception e){
				Debug.Log("Error, Adroid app not installed " + e.Message);
			}
			if(intent == null){
				Application.OpenURL (url);
			}
		#elif UNITY_IPHONE && !UNITY_EDITOR
			UtilIOSPlugin_SetConnector("pathManager");
			UtilIOSPlugin_OpenAppWithUrlScheme("OpenAppWithUrlSchemeCallback", scheme);
		#else //Only to test on Unity Editor
			UnityEngine.Application.OpenURL(url);
		#endif
	}

	#region CALLBACKS

	public void ImageLoadedCallback(bool error, Texture2D texture) {
		if (!error) {
            if (texture != null) {
                spin.SetActive(false);
                _rect = new Rect(0, 0, texture.width, texture.height);
                _pivot = new Vector2(0.5f, 0.5f);
                buttonImage.sprite = Sprite.Create(texture, _rect, _pivot);
                imageDowloaded = true;
            }
		}
	}

    public void PromoImageLoadedCallback(Texture2D texture, bool error) {
        if (!error) {
            promotionImage.enabled = true;
            _rect = new Rect(0, 0, texture.width, texture.height);
            _pivot = new Vector2(0.5f, 0.5f);
            promotionImage.sprite = Sprite.Create(texture, _rect, _pivot);
        }
    }

    public void OpenAppWithUrlSchemeCallback(string response) {
       bool responseBool = bool.Parse(response);
       if (!responseBool) {
           Application.OpenURL(url);
       }
    }

	#endregion
}
