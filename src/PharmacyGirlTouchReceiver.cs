/*
 * Forwards a tap to the girl's Animator as the OnTap trigger.
 */
using UnityEngine;

public class PharmacyGirlTouchReceiver : MonoBehaviour
{
    public Animator girl;

    public void OnTap()
    {
        girl.SetTrigger("OnTap");
    }
}
