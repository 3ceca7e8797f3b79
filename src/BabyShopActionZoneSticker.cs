/*
 * Applies a dropped sticker's DataMaterial sprite to this zone, shows the mask and brings in the
 * sponge. It then reopens and enables the sponge zone so the sticker can be scrubbed.
 */
using System.Collections;
using UnityEngine;

public class BabyShopActionZoneSticker : ActionZoneCollision
{
    public SpriteRenderer mask;
    public BoxCollider2D spongeZone;
    public Animator sponge;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        PlayParticles();
        GetComponent<Animator>().Play("Drop");
        spongeZone.gameObject.GetComponent<BabyShopActionZoneTimedSponge>().isFinished = false;
        GetComponent<SpriteRenderer>().sprite = actionObject.GetComponent<DataMaterial>().sprite;
        GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        mask.enabled = true;
        // Started by name, so the string must match SpongeAppears.
        StartCoroutine("SpongeAppears");
        isFinished = true;
        spongeZone.enabled = true;
    }

    public IEnumerator SpongeAppears()
    {
        sponge.Play("In", 0);
        yield return StartCoroutine(sponge.WhilePlaying("In", 0, 1.0f));
        // Disabling the Animator after the In clip stops it from driving the sponge afterward.
        sponge.GetComponent<Animator>().enabled = false; 
    }

    public void PlayParticles()
    {
        GetComponent<ParticlesController>().Play();
    }
}
