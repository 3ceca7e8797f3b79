/*
 * Toggles an ultrasound button on each DoAction call. Every call plays the sound, then flips isOn,
 * swaps the sprite and sets isFinished to match.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class PharmacyActionZoneGreenButtonsUltraSound : ActionZone {

    public Sprite on;
    public Sprite off;
    public bool isOn;
    public PharmacyPopUpActivityBase controller;
    private PharmacyScene _scene;
    public string actionAudioId;

    public void DoAction() { 
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(actionAudioId);
        if (isOn)
        {
            isOn = false;
            GetComponent<UnityEngine.UI.Image>().sprite = off;
            // Turning the button off clears isFinished, but the pop-up's zoneFinish, set when the
            // button was turned on, stays true.
            isFinished = false;
        }
        else
        {
            isOn = true;
            GetComponent<UnityEngine.UI.Image>().sprite = on;
            isFinished = true;
            controller.zoneFinish = true;
        }
    }
	
}
