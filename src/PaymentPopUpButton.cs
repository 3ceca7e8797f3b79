/*
 * Shows one payment offer in a pop-up. ConfigurePopUpButton stores the PaymentInfo, hides the
 * price, blocks the button and asks Texture2DLoaderManager for the image. When the load succeeds,
 * the callback replaces the spinner with the image, re-enables the button, plays the intro
 * animation and shows the price. Purchase forwards the stored id to the parent
 * PaymentsPopUpController, and the loaded texture is kept so OnDestroy can free it.
 */
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class PaymentInfo {
	public string id;
	public string imagePath;
	public string price;
}

public class PaymentPopUpButton : MonoBehaviour {
	[RedNull]
	public PaymentsPopUpController paymentsPopUpController;

	[RedNull]
	public GameObject spin;
	public Animator anim;
	public Text priceText;
	public Image image;
	public Button button;
	public string doInAnimationStateName = "TurnOn";

	private PaymentInfo currentPaymentInfo;
	private Texture2D generatedTexture;

	void Awake() {
		// Fills any reference left empty in the inspector from this object, its parents or its
		// children.
		if (paymentsPopUpController == null) {
			paymentsPopUpController = GetComponentInParent<PaymentsPopUpController>();
		}
		
		if (image == null) {
			image = GetComponent<Image>();
		}
		
		if (button == null) {
			button = GetComponent<Button>();
		}
		
		if (priceText == null) {
			priceText = GetComponentInChildren<Text>();
		}
	}
	
	public void OnDestroy() {
		CleanImagesMemory();
	}
	
	/// <summary>
	/// Method to initialize data and its button view 
	/// </summary>
	public void ConfigurePopUpButton(PaymentInfo paymentInfo) {
		// Incomplete info is ignored, which leaves any previous offer in place.
		if (paymentInfo == null || string.IsNullOrEmpty(paymentInfo.imagePath) || string.IsNullOrEmpty(paymentInfo.price)) {
			return;
		}

		currentPaymentInfo = paymentInfo;
		
		if (priceText != null) {
			priceText.enabled = false;
		}
		
		if (button != null) {
			button.interactable = false;
		}
		
		SingletonGameObject<Texture2DLoaderManager>.Instance.GetTexture(paymentInfo.imagePath, 
			SingletonGameObject<PaymentsManager>.Instance.imagesVersion, OnPopUpImageLoadingFinished);
	}
	
	public void Purchase() {
		if (paymentsPopUpController == null || currentPaymentInfo == null || string.IsNullOrEmpty(currentPaymentInfo.id)) {
			return;
		}
			
		paymentsPopUpController.Purchase(currentPaymentInfo.id);
	}

	private void OnPopUpImageLoadingFinished(bool isError, Texture2D texture) {
		// Stored before the checks, so a texture from a failed load is still destroyed in
		// CleanImagesMemory.
		generatedTexture = texture;
		
		if (isError || texture == null || currentPaymentInfo == null) {
			//Could not load texture, so don't do anything
			return;
		}

		if (spin != null) {
			Destroy(spin);
		}

		if (image != null) {
			// The sprite covers the whole texture and has a centred pivot.
			image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			image.enabled = true;
		}

		if (button != null) {
			button.interactable = true;
		}

		if (anim != null && !string.IsNullOrEmpty(doInAnimationStateName)) {
			anim.Play(doInAnimationStateName);
		}

		if (priceText != null) {
			priceText.text = currentPaymentInfo.price;
			priceText.enabled = true;
		}
			
		texture = null;
	}
	
	/// <summary>
	/// Clears the Image's sprite references before destroying the texture they use.
	/// </summary>
	private void CleanImagesMemory() {
		if (image != null) {
			image.sprite = null;
			image.material = null;
			image.overrideSprite = null;
		}
		
		if (generatedTexture != null) {
			Destroy(generatedTexture);
		}
	}
}
