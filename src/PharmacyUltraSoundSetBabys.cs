/*
 * Picks one or two babies at random on Start, then shows and announces them when scanned.
 * StartAnim plays the one-baby or two-baby scan animation. colorToBabys then sets each baby's
 * material, plays a boy, girl or twins voice, resets the probe and turns off the zone collider.
 * After secondsToHideTool it records the ultrasound step, hides the tool and fires the end
 * trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class PharmacyUltraSoundSetBabys : MonoBehaviour {

    public int numberOfBabys;
    public List<Material> babysMaterial = new List<Material>();
    public int baby1;
    public int baby2;
    public SpriteRenderer oneBaby;
    public SpriteRenderer twoBabysFirst;
    public SpriteRenderer twoBabysSecond;
    public float secondsToHideTool;
    public PharmacyToolController controller;
    public PharmacyActionZoneUltraSound zone;

    // Use this for initialization
    void Start () {
        // With ints, Random.Range excludes the max, so the count is 1 or 2 and each baby index is
        // 0 or 1, picking one of the first two materials.
        numberOfBabys = Random.Range(1,3);
        if (numberOfBabys == 1)
        {
            baby1 = Random.Range(0,2);
        }
        else {
            baby1 = Random.Range(0, 2);
            baby2 = Random.Range(0, 2);
        }
    }
	
    public void StartAnim() {
        string animName;
        if (numberOfBabys == 1) { 
            animName = "1BabyEco";
        }
        else
        {
            animName = "2BabyEco";
        }
        GetComponent<Animator>().Play(animName);
    }

    public void colorToBabys() {
        StartCoroutine("ColorBabysAndFinishTool");
    }

    public IEnumerator ColorBabysAndFinishTool() {
        AppScene _scene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
        if (numberOfBabys == 1)
        {
            oneBaby.material = babysMaterial[baby1];
            // Index 0 plays the boy voice and index 1 the girl voice.
            if (baby1 == 0)
            {
                _scene.PlayAudio("BabyBoy_Voice");
            }
            else { 
                _scene.PlayAudio("BabyGirl_Voice");
            }
        }
        else {
            // Twins play one voice, whatever materials they got.
            _scene.PlayAudio("BabyTwins_Voice");
            twoBabysFirst.material = babysMaterial[baby1];
            twoBabysSecond.material = babysMaterial[baby2];
        }
        // The zone's collider is turned off only when an object is still in the zone.
        if (zone._currentActionObject != null) { 
            zone._currentActionObject.Reset();
            zone.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        yield return new WaitForSeconds(secondsToHideTool);
        controller.controller.ultraSoundDone = true;
        controller.controller.AddFinishTool();
        controller.controller.zoneIsFinish = true;
        controller.controller.toolHideWhenComplete("UltraSound");
        controller.controller.girlAnim.SetTrigger("UltraSoundEnd");
        // _ao is the last object dropped on the zone, stored by PharmacyActionZoneUltraSound.
        zone._ao.Reset();
    }
}
