/*
 * Counts scrubbing passes of a sponge over a sticker mask. Each action allowed by the base timer
 * steps state and swaps the mask sprite, and the third step finishes the zone. Entering and
 * leaving the collider start and stop the sponge particles and the audio sequence.
 */
using com.CYNORIX.GameManagerFramework;
using System.Collections;
using UnityEngine;

public class BabyShopActionZoneTimedSponge : ActionZoneCollisionTimedAction
{
    public int state;
    public Sprite mask1;
    public Sprite mask2;
    public Sprite mask3;
    private ActionObject _aobject;
    public SpriteRenderer mask;
    public BabyShopScene scene;
    public PlayAudioGroupSequence sequence;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        _aobject = actionObject;
        // _currentTime and repeatTime come from the base class, and calls made before the interval
        // passes only remember the object.
        if (_currentTime >= repeatTime)
        {
            base.DoActionWithActionObject(actionObject);
            state++;
            // Starting from state 0, the steps go mask1, then mask2, then mask3 together with
            // finishing; values above 3 match no case.
            switch (state)
            {
                case 1:
                    mask.sprite = mask1;
                    break;
                case 2:
                    mask.sprite = mask2;
                    break;
                case 3:
                    mask.sprite = mask3;
                    finishZone();
                    break;
            }
        }

    }

    public IEnumerator maskDisappears()
    {
        Animator maskAnimator = mask.gameObject.GetComponent<Animator>();
        maskAnimator.enabled = true;
        maskAnimator.Play("Out", 0);
        yield return StartCoroutine(maskAnimator.WhilePlaying("Out", 0, 1.0f));
    }

    private void finishZone()
    {
        PlayParticles();
        StartCoroutine("maskDisappears");
        isFinished = true;
        scene.actionZoneFinish = true;
        BabyShopActionObjectTool aux = _aobject as BabyShopActionObjectTool;
        // The action object is treated as a BabyShopActionObjectTool and released through
        // OnMouseUp.
        aux.OnMouseUp();
        // Audio is stopped here as well, since the sponge may still be inside the collider.
        sequence.StopAudio();
    }

    public void PlayParticles()
    {
        GetComponent<ParticlesController>().Play();
    }

    protected override void OnCollisionEnterHandler(ActionObject actionObject)
    {
        base.OnCollisionEnterHandler(actionObject);
        actionObject.gameObject.GetComponent<BabyShopActionObjectSponge>().PlayParticles();
        sequence.PlayAudio();
    }
    protected override void OnCollisionExitHandler(ActionObject actionObject)
    {
        base.OnCollisionExitHandler(actionObject);
        actionObject.gameObject.GetComponent<BabyShopActionObjectSponge>().StopParticles();
        sequence.StopAudio();
    }
}
