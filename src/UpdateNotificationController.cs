using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class UpdatePopUpConfig : PopUpConfig
{
    public Texture2D texture;

    public UpdatePopUpConfig(Texture2D image)
    {
        texture = image;
    }
}

public class UpdateNotificationController : NotificationController 
{
    private const string IMAGE_URL = "image_url";
    private const string IMAGE_VERSION = "version";

    private bool _imageLoaded;
    private Texture2D _loadedTexture;
    private UpdatePopUpConfig _popUpConfig;

    override protected bool CheckShowNotification(GameConfig genericConfig, PopUpNotificationParameters customParams)
    {

        string bundleIdent = genericConfig.lastIOSBundleVersion;
        string appVersion = "1.0.0";

#if UNITY_ANDROID
            bundleIdent = genericConfig.lastAndroidBundleVersion;
            appVersion = "1.0.0";
#endif

        if (string.IsNullOrEmpty(bundleIdent) || string.IsNullOrEmpty(appVersion))
        {
            Debug.LogWarning("[UpdateNotificationController] Wrong configuration. Bundle version is null");
            return false;
        }

        if(!bundleIdent.Equals(appVersion))
        {
            return true;
        }

        return false;
    
    }

    override protected void LoadNotification(GameConfig genericConfig, PopUpNotificationParameters customParams)
    {
        string url = customParams.GetValue(IMAGE_URL);
        string version = customParams.GetValue(IMAGE_VERSION);

        if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(version))
        {
            Debug.LogWarning("[UpdateNotificationController] Wrong configuration. Image url or image version is null");
            return;
        }

        SingletonGameObject<Texture2DLoaderManager>.Instance.GetTexture(url, version, ImageLoadedCallback);
    }

    private void ImageLoadedCallback(bool error, Texture2D texture)
    {
        if (!error && texture != null)
        {
            _popUpConfig = new UpdatePopUpConfig(texture);
            _imageLoaded = true;
            _loadedTexture = texture;
        }
        else
        {
            Debug.LogWarning("[UpdateNotificationController] Wrong configuration. Error when load image");
        }
    }

    override protected bool IsReadyToShow()
    {
        return _imageLoaded;
    }

    override protected PopUpConfig GetPopUpConfig()
    {
        return _popUpConfig;
    }

    override protected void NotificationFinished()
    {
        _imageLoaded = false;
        _popUpConfig = null;
        Destroy(_loadedTexture);
    }
}
