/*
 * Forwards a finishButtonZone call to the assigned BabyShopActionZoneButton.
 */
using UnityEngine;

public class BabyShopButtonsTrigger : MonoBehaviour
{
    public BabyShopActionZoneButton buttonZone;

    public void finishButtonZone()
    {
        buttonZone.finishButtonZone();
    }
}
