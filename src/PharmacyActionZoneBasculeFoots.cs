/*
 * Drives the scale press. Pressing starts a timed coroutine that lights the foot markers and plays
 * the push animation. Releasing before it ends cancels it and resets the screen and lights. If the
 * press is held for secondsToPush, the scale step is recorded on the main zone controller and the
 * tool is hidden one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class PharmacyActionZoneBasculeFoots : MonoBehaviour {

    public Animator screenAnim;
    public List<GameObject> footsLights = new List<GameObject>();
    public PharmacyToolController controller;
    public float secondsToPush;
    public string idOnPush;
    private PharmacyScene _scene;

	/// <summary>
	/// The coroutine is started by its string name so OnRelease can stop it with the same name.
	/// </summary>
	public void OnDonw () {
        StartCoroutine("OnTapFoots");
	}

    /// <summary>
    /// This also runs after completion, putting the screen back to Idle with FinishState false.
    /// </summary>
    public void OnRelease() {
        StopCoroutine("OnTapFoots");
        screenAnim.SetBool("FinishState",false);
        screenAnim.Play("Idle");
        HideLights();
    }

    public IEnumerator OnTapFoots() {
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(idOnPush);
        ShowLights();
        screenAnim.Play("Push");
        // The press must be held this long; a release during the wait stops the coroutine and
        // nothing below runs.
        yield return new WaitForSeconds(secondsToPush);
        screenAnim.SetBool("FinishState",true);
        controller.controller.girlAnim.SetTrigger("BasculeEnd");
        controller.controller.basculeDone = true;
        controller.controller.AddFinishTool();
        controller.controller.zoneIsFinish = true;

        _scene.PlayAudio("Bascule_Finish_Voice");
        yield return new WaitForSeconds(1.0f);
        // The one-second wait lets the finish voice start before the tool is hidden.
        controller.controller.toolHideWhenComplete("Bascule");
    }

    public void ShowLights() {
        for (int i=0 ; i < footsLights.Count ; ++i ) {
            footsLights[i].SetActive(true);
        }
    }

    public void HideLights() {
        for (int i = 0; i < footsLights.Count; ++i) {
            footsLights[i].SetActive(false);
        }
    }
}
