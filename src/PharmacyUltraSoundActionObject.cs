/*
 * Ultrasound probe drag object that plays dragId when a drag begins and dropId when it ends, each
 * after the base drag handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

public class PharmacyUltraSoundActionObject : ActionObjectCollision {

    public string dragId;
    public string dropId;
    private PharmacyScene _scene;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnBeginDragHandler (PointerEventData eventData) {
		base.OnBeginDragHandler(eventData);
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(dragId);
	}

	protected override void OnEndDragHandler (PointerEventData eventData) {
		base.OnEndDragHandler(eventData);
        // The scene is looked up again on each call, so the sound goes to whichever scene is
        // current.
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(dropId);
    }
}
