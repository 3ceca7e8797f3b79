/*
 * Handles dropping a sleeve onto one of two paired sleeve zones: the dropped object's DataSleeves
 * material, sprite and offset are copied onto the sleeve renderer, and the zone is marked
 * finished. When the second sleeve of the pair finishes, the needle is brought in once and the sew
 * zone collider becomes active. finishSleeveNeedleZone later closes the sew step and flags the
 * scene.
 */
using com.CYNORIX.GameManagerFramework;
using System.Collections;
using UnityEngine;

public class BabyShopActionZoneSleeve : ActionZoneCollision
{
    public BabyShopScene scene;
    public BabyShopActionZoneSleeve otherSleeve;
    public BoxCollider2D needleZoneCollider;
    public Animator needle;
    public GameObject sleeve;

    public bool isFirstTime = true;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        PlayParticles();
        // Reopens the sew step on every drop, so replacing a sleeve means sewing again.
        needleZoneCollider.gameObject.GetComponent<BabyShopActionZoneSleeveSew>().isFinished = false;

        GetComponent<Animator>().enabled = true;
        Material mat = actionObject.GetComponent<DataSleeves>().material;
        Sprite sprite = actionObject.GetComponent<DataSleeves>().sprite;
        sleeve.GetComponent<SpriteRenderer>().material = mat;
        sleeve.GetComponent<SpriteRenderer>().sprite = sprite;
        sleeve.transform.localPosition = actionObject.GetComponent<DataSleeves>().offSet;
        GetComponent<Animator>().Play("Estado1");

        isFinished = true;

        // Both flags are cleared together so that whichever sleeve finishes second starts the
        // needle only once, even if sleeves are dropped again.
        if (otherSleeve.isFinished && isFirstTime == true)
        {
            isFirstTime = false;
            otherSleeve.isFirstTime = false;
            // Started by name, so renaming needleAppears breaks this call without a compile error.
            StartCoroutine("needleAppears");
        }
        needleZoneCollider.enabled = true;
    }

    public IEnumerator needleAppears()
    {
        AppScene _scene = GameManager.Instance.currentScene as AppScene;
        _scene.HandleSceneEvent(new SceneEventDataSlot(SceneEventDefs.EVENT_BODYSHOP_2));

        needle.Play("In", 0);
        _scene.PlayAudio("Needle_Appears_Voice");
        yield return StartCoroutine(needle.WhilePlaying("In", 0, 1.0f));
        needle.GetComponent<Animator>().enabled = false;
    }

    public void finishSleeveNeedleZone()
    {
        needleZoneCollider.gameObject.GetComponent<BabyShopActionZoneSleeveSew>().isFinished = true;
        needle.gameObject.GetComponent<BabyShopActionObjectNeedle>().Reset();
        scene.actionZoneFinish = true;
    }

    public void PlayParticles()
    {
        GetComponent<ParticlesController>().Play();
    }
}
