/*
 * Pop-up telling the user that an update is available. It shows the configured texture as a
 * background sprite and two localized message lines, and can open a store page. The sprite it
 * creates is owned by this component and destroyed with it, while the texture comes from the
 * config.
 */
using UnityEngine;
using UnityEngine.UI;

using com.CYNORIX.GameManagerFramework;

public class UpdateNotificationPopUpController : NotificationPopUpController 
{
	[RedNull]
	public Image backgroundImage;
	[RedNull]
	public Text text;


	private Rect _rect;
	private Vector2 _pivot;
	private Sprite _sprite;

    void OnDestroy()
    {
        // Only the sprite made in ConfigureContent is destroyed here; the texture behind it is
        // left to its owner.
        Destroy(_sprite);
    }

    protected override void ConfigureContent(PopUpConfig config)
    {
        UpdatePopUpConfig updateConfig = config as UpdatePopUpConfig;
        if (updateConfig != null && updateConfig.texture != null && backgroundImage != null)
        {
            // The sprite covers the whole texture with a centred pivot.
            _rect = new Rect(0, 0, updateConfig.texture.width, updateConfig.texture.height);
            _pivot = new Vector2(0.5f, 0.5f);
            _sprite = Sprite.Create(updateConfig.texture, _rect, _pivot);
            backgroundImage.sprite = _sprite;
        }
        else
        {
            Debug.LogWarning("[UpdateNotificationPopUpController] Wrong configured. Texture is null");
        }

        if (text != null)
        {
            // The two localized lines are joined with a newline into one text.
            string localizedText = LocalizationManager.Instance.GetLocalizedString(InfoLocalizationDefs.UPDATE_MESSAGE_1) + "\n" + LocalizationManager.Instance.GetLocalizedString(InfoLocalizationDefs.UPDATE_MESSAGE_2);
            if (localizedText != null)
            {
                text.text = localizedText;
            }
            else
            {
                Debug.LogWarning("[UpdateNotificationPopUpController] Wrong configured. localized text is null ");
            }
        }
        else
        {
            Debug.LogWarning("[UpdateNotificationPopUpController] Wrong configured. text is null ");
        }
    }

	#region public methods

	public void OpenDeviceStore()
	{
		// Opens a fixed store listing address.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.kidsapp");
	}

	#endregion
	
}
