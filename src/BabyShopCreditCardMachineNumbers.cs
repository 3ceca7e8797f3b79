using UnityEngine;
using UnityEngine.EventSystems;

public class BabyShopCreditCardMachineNumbers : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
	/// <summary>
	/// manager de numeros de maquina de credito
	/// </summary>
	public BabyShopCreditCardController managerCreditCardMachine;

	/// <summary>
	/// Number of the actual button
	/// </summary>
	public int number;

	//Number Image and button background image
	public SpriteRenderer numberImage;
	public SpriteRenderer buttonImage;
	//Colored Images to set
	public Sprite buttonPressImage;
	public Sprite numberPressImage;

	/// <summary>
	/// Saved in Start so that releasing the button puts back the sprites set up in the scene.
	/// </summary>
	Sprite buttonNonPressImage;
	Sprite numberNonPressImage;

	public Animator anim;

	/// <summary>
	/// Saves the non pressed images.
	/// </summary>
	public void Start()
	{
		buttonNonPressImage = buttonImage.sprite;
		numberNonPressImage = numberImage.sprite;
	}

	/// <summary>
	/// Sends the tapped number to the manager.
	/// </summary>
	public void DoTap()
	{
		// Sends the number to the controller, which decides whether it is right.
		managerCreditCardMachine.touchNumber (number);
	}

	/// <summary>
	/// Raises the pointer down event.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		anim.Play ("Shine_Off");
		// The animator is stopped while pressed so it does not overwrite the pressed sprites.
		anim.enabled = false;

		buttonImage.sprite = buttonPressImage;
		numberImage.sprite = numberPressImage;

	}

	/// <summary>
	/// Raises the pointer up event.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{
		buttonImage.sprite = buttonNonPressImage;
		numberImage.sprite = numberNonPressImage;
		// Turning the animator back on lets the shine cycle of the button start again.
		anim.enabled = true;
	}

}
