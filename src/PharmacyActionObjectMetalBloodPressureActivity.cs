/*
 * Plays scene audio for a draggable collision object: the dragId sound when dragging begins and
 * the dropId sound when it ends. Start caches the current scene as a PharmacyScene, which both
 * handlers rely on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

public class PharmacyActionObjectMetalBloodPressureActivity : ActionObjectCollision
{
    
    private PharmacyScene _scene;
    public string dragId;
    public string dropId;

    #region Unity callbacks
    protected override void Start()
    {
        base.Start();
        _scene = GameManager.Instance.currentScene as PharmacyScene;
    }



    protected override void OnBeginDragHandler(PointerEventData eventData)
    {

        base.OnBeginDragHandler(eventData);
        this._scene.PlayAudio(this.dragId);
    }

    protected override void OnEndDragHandler(PointerEventData eventData)
    {
        base.OnEndDragHandler(eventData);
        this._scene.PlayAudio(this.dropId);
    }
    #endregion
}
