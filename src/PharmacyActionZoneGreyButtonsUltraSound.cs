using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Runs the swipe only on the first DoAction; later calls only do the base action. The coroutine
/// plays the sound and the Swipe animation, waits until the animation ends, and then marks this
/// zone and its pop-up finished.
/// </summary>
public class PharmacyActionZoneGreyButtonsUltraSound : ActionZoneDrag {

    public Animator buttonAnim;
    public PharmacyPopUpActivityBase controller;
    private PharmacyScene _scene;
    public string actionAudioId;
    private bool isFirstTime = true;

    public override void DoAction()
    {
        base.DoAction();
        // The flag is cleared before the coroutine starts, so repeated actions during the
        // animation do not start it again.
        if (isFirstTime) { 
            isFirstTime = false;
            StartCoroutine("ActionInZone");
        }
    }

    public IEnumerator ActionInZone() {
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(actionAudioId);
        buttonAnim.Play("Swipe",0);
        IEnumerator _coroutine = AnimatorExtensions.WhilePlaying(buttonAnim, "Swipe");

        // Yielding on the nested coroutine holds the finish until the Swipe state has stopped
        // playing.
        yield return StartCoroutine(_coroutine);
        isFinished = true;
        controller.zoneFinish = true;
    }
}
