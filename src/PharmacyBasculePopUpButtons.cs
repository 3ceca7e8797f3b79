/*
 * Keypad button on the scale pop-up. Pressing stops its shine and shows the pressed sprites.
 * Releasing restores the sprites saved in Start and re-enables the animator. DoTap reports the
 * button's number to the pad controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PharmacyBasculePopUpButtons : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public PharmacyBasculePopUpControllerPad manager;
    public int number;

    public SpriteRenderer numberImage;
    public SpriteRenderer buttonImage;
    public Sprite buttonPressImage;
    public Sprite numberPressImage;

    private Sprite buttonNonPressImage;
    private Sprite numberNonPressImage;

    public Animator anim;

    public void Start()
    {
        // The sprites in place at Start are the unpressed look restored on pointer up.
        buttonNonPressImage = buttonImage.sprite;
        numberNonPressImage = numberImage.sprite;
    }

    public void DoTap() {
        // The number starts from 1; the pad uses number - 1 as its index into its button and
        // sprite lists.
        manager.touchNumber(number);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        anim.Play("Shine_Off");
        // Shine_Off is played before the animator is disabled, so the button stays unlit while it
        // is held.
        anim.enabled = false;
        buttonImage.sprite = buttonPressImage;
        numberImage.sprite = numberPressImage;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonImage.sprite = buttonNonPressImage;
        numberImage.sprite = numberNonPressImage;
        anim.enabled = true;
    }
}
