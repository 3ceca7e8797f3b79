/*
 * Plays a one-time swipe animation on either the gift paper or the ribbon, chosen by status. It
 * also pushes that object forward in depth by the value boxController.checkState returns, read
 * before AddState is called. When the swipe clip ends, both the zone and the scene are flagged
 * finished.
 */
using System.Collections;
using UnityEngine;

public class BabyShopActionZoneSwipe : ActionZoneDrag
{
    public enum Type
    {
        GiftPaper = 1,
        Ribbon = 2
    }

    public Type status;
    public Animator giftPaper;
    public Animator ribbon;
    public BabyShopScene scene;
    public BabyShopBoxDecorationController boxController;

    public bool isFirstTime = true;

    public override void DoAction()
    {
        // Later calls do nothing, so each zone swipes only once.
        if(isFirstTime == true)
        {
            base.DoAction();

            if (status == Type.GiftPaper)
            {
                // z is truncated to an int: for example, z 3.7 with checkState returning 2 becomes
                // 1.
                int test = (int) giftPaper.gameObject.GetComponent<Transform>().localPosition.z;
                StartCoroutine(animationPlay(giftPaper));
                int num = boxController.checkState();                
                test = test - num;
                giftPaper.gameObject.transform.localPosition = new Vector3(giftPaper.gameObject.transform.localPosition.x, giftPaper.gameObject.transform.localPosition.y, test);
            }
            else
            {
                int test = (int)ribbon.gameObject.GetComponent<Transform>().localPosition.z;
                StartCoroutine(animationPlay(ribbon));
                int num = boxController.checkState();
                test = test - num;
                ribbon.gameObject.transform.localPosition = new Vector3(ribbon.gameObject.transform.localPosition.x, ribbon.gameObject.transform.localPosition.y, test);
            }

            isFirstTime = false;
            // AddState runs after checkState, so the next zone reads the updated state.
            boxController.AddState();
        }

        
    }

    public IEnumerator animationPlay(Animator anim)
    {
        anim.Play("Swipe", 0);
        yield return StartCoroutine(anim.WhilePlaying("Swipe", 0, 1.0f));
        isFinished = true;
        scene.actionZoneFinish = true;
    }
}
