/*
 * Parent of the draggable feeding bottle. It plays drag and drop sounds and hands the target mouth
 * zone to the child bottle object. When the bottle reports its zone finished, it plays its "End"
 * state and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameManagerFramework = com.CYNORIX.GameManagerFramework;

public class KindergartenActionObjectFeedeingBottleFather : ActionObjectCollision
{
    public KindergartenFeedingBottleActionObject ao;

    public string dragId;
    public string dropId;

    public void SetAoZone(ActionZone zone)
    {
        // The as cast stores null when the zone is not a KindergartenBabyMouthActionZone.
        ao.zone = zone as KindergartenBabyMouthActionZone;
    }

    //llamada desde el animator 
    public void AnimationFinish()
    {
        ao.AnimationFinish();
    }

    public void OnFinishZone()
    {
        // The coroutine is started by name, so this string must match the FinishZone method name.
        StartCoroutine("FinishZone");
    }
  
    public IEnumerator FinishZone()
    {
        Animator anim = GetComponent<Animator>();
        anim.Play("End");
        // Destroy waits until the End state has stopped playing.
        yield return StartCoroutine( anim.WhilePlaying("End"));

        Destroy(gameObject);
    }

    protected override void OnBeginDragHandler(PointerEventData eventData)
    {
        base.OnBeginDragHandler(eventData);
        KindergartenScene _scene = (GameManagerFramework.SingletonGameObject<GameManagerFramework.GameManager>.Instance.currentScene as KindergartenScene);
        _scene.PlayAudio(dragId);
        _scene.PlayAudio("Drag_FeedingBottle");
        _scene.PlayAudio("KindergartenRandom_01");

    }

    protected override void OnEndDragHandler(PointerEventData eventData)
    {
        base.OnEndDragHandler(eventData);
        KindergartenScene _scene = GameManagerFramework.SingletonGameObject<GameManagerFramework.GameManager>.Instance.currentScene as KindergartenScene;
        _scene.PlayAudio(dropId);
    }
}
