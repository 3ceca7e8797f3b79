/*
 * Turns a pointer press and release into an action. On release, and only if the inherited _active
 * flag is set, it raises OnAction and then sends the configured method name to the target object.
 */
using UnityEngine; 
using UnityEngine.EventSystems;

public class ButtonSimple : CustomMono, IPointerDownHandler, IPointerUpHandler 
{
    public enum ButtonSimpleState
    {
         IDLE = 0,
         POTENTIAL_TAP = 1,
         TAP = 2,
     }

    public ButtonSimpleState state = ButtonSimpleState.IDLE;

     [HideInInspector]
     public GameObject target;
     
     [HideInInspector]
     public string Action;
     
     public event System.Action<ButtonSimple> OnAction;

     // Button Down
     public void OnPointerDown(PointerEventData eventData)
     {
         state = ButtonSimple.ButtonSimpleState.POTENTIAL_TAP;
     }

    // Button Up
    public void OnPointerUp(PointerEventData eventData)
    {
        // When inactive, the release is ignored and state stays POTENTIAL_TAP until the next
        // press.
        if (_active)
        {
            if (OnAction != null)
            {
                OnAction.Invoke(this);
            }
         
            DoAction();
            state = ButtonSimple.ButtonSimpleState.IDLE;
        }
    }

    // Button action
    public virtual void DoAction()
    {
        if (target != null && !string.IsNullOrEmpty(Action))
        {
            // Because of DontRequireReceiver, a target with no such method raises no error.
            target.SendMessage(Action, SendMessageOptions.DontRequireReceiver);
        }
    }
}
