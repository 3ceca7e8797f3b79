/*
 * After the base drag handling, plays the drag sound and two voice clips when a drag starts and
 * the drop sound when it ends, all through the current KindergartenScene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameManagerFramework = com.CYNORIX.GameManagerFramework;

public class KindergartenActionObjectCollision : ActionObjectCollision
{

    public string dragId;
    public string dropId;
    public string voiceId;
    public string voiceId2;

    protected override void OnBeginDragHandler(PointerEventData eventData)
    {
        base.OnBeginDragHandler(eventData);
        // The current scene is cast with as, so this handler is only meant to run while a
        // KindergartenScene is the active scene.
        KindergartenScene _scene = (GameManagerFramework.SingletonGameObject<GameManagerFramework.GameManager>.Instance.currentScene as KindergartenScene);
        _scene.PlayAudio(dragId);
        _scene.PlayAudio(voiceId);
        _scene.PlayAudio(voiceId2);

    }

    protected override void OnEndDragHandler(PointerEventData eventData)
    {
        base.OnEndDragHandler(eventData);
        KindergartenScene _scene = (GameManagerFramework.SingletonGameObject<GameManagerFramework.GameManager>.Instance.currentScene as KindergartenScene);
        _scene.PlayAudio(dropId);

    }


}
