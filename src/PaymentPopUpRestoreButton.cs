/*
 * Shows a restore button whose image is loaded at runtime. Awake fills in any unset references
 * from this object or its parents. ConfigurePopUpButton disables the button and requests the
 * restore image by path and images version. When loading succeeds, the spinner is removed, a
 * sprite is built and the button is enabled. If loading fails, the button stays disabled.
 * OnDestroy clears the sprite references and destroys the loaded texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentPopUpRestoreButton : MonoBehaviour
{
	public const string RESTORE_IMAGE_NAME = "restore";

	[RedNull]
	public PaymentsPopUpController paymentsPopUpController = null;
	[RedNull]
	public GameObject spin = null;

	public Image image;
	public Button button;

	private Texture2D generatedTexture = null;

	private void Awake()
	{
		if (paymentsPopUpController == null)
		{
			paymentsPopUpController = GetComponentInParent<PaymentsPopUpController>();
		}
		if (image == null)
		{
			image = GetComponent<Image>();
		}
		if (button == null)
		{
			button = GetComponent<Button>();
		}
	}

	private void OnDestroy()
	{
		CleanImagesMemory();
	}

	public void ConfigurePopUpButton()
	{
		if (button != null)
		{
			button.interactable = false;
		}
		string restorePath = PaymentsManager.Instance.GetImagePathForPayment(RESTORE_IMAGE_NAME);
		Texture2DLoaderManager.Instance.GetTexture(restorePath, PaymentsManager.Instance.imagesVersion, OnPopUpImageLoadingFinished);
	}

	public void Restore()
	{
		if (paymentsPopUpController == null)
		{
			return;
		}
		// Without a controller a press does nothing.
		paymentsPopUpController.RestorePurchase();
	}

	private void OnPopUpImageLoadingFinished(bool isError, Texture2D texture)
	{
		// The texture is stored before the error check, so CleanImagesMemory destroys whatever
		// texture came back, even if the load reported an error.
		generatedTexture = texture;
		
		if (isError || texture == null)
		{
			return;
		}
		if (spin != null)
		{
			Destroy(spin);
		}
		if (image != null)
		{
			// The sprite covers the whole texture, and its pivot is at the centre.
			image.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f) );
			image.enabled = true;
		}
		if (button != null)
		{
			button.interactable = true;
		}
		texture = null;
	}

	private void CleanImagesMemory()
	{
		if (image != null) 
		{
			image.sprite = null;
			image.material = null;
			image.overrideSprite = null;
		}

		if (generatedTexture != null)
		{
			Destroy(generatedTexture);
		}
	}
}
