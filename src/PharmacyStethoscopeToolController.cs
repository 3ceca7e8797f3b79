/*
 * Counts stethoscope touches on the baby and mother heart zones separately and shows each count in
 * a text mesh; each side stops counting at five. The side that reaches five last starts
 * FinishTool. FinishTool records the step, fires the end trigger after one second and, after
 * secondsToFinishTool more, resets the dragged object and hides the tool. The first touch on
 * either side starts the girl's stethoscope animation.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

public class PharmacyStethoscopeToolController : PharmacyToolController {

    public Animator babyAnim;
    public Animator motherAnim;
    public TextMesh  babyTextCounter;
    public TextMesh  motherTextCounter;
    public int babyCounter;
    public int motherCounter;

    public bool babyIsFinish;
    public bool motherIsFinish;
    public bool isInFinishState;

    public bool isFirstTime = true;
    /// <summary>
    /// This is the extra wait after the UltraSoundEnd trigger before the probe is reset and the
    /// tool hidden.
    /// </summary>
    public float secondsToFinishTool = 1.85f;
    

    public void DoActionBaby(ActionObject ao) {
        if (!babyIsFinish) { 
            DoAnimation();
            babyAnim.Play("DoAction");
            babyCounter += 1;
            // The baby voice plays once, on the second baby touch.
            if (babyCounter == 2) {
                AppScene _scene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
                _scene.PlayAudio("Stethoscope_Baby_Voice");
            }
            babyTextCounter.text = babyCounter.ToString();
            // Both sides check the other's flag on reaching five, so the finish starts whichever
            // side completes last.
            if (babyCounter == 5) {
                babyIsFinish = true;
                if (motherIsFinish) { 
                    this.isInFinishState = true;
                    StartCoroutine("FinishTool",ao);
                }
            }
        }
    }

    public void DoActionMother(ActionObject ao) {
        if (!motherIsFinish) { 
            DoAnimation();
            motherAnim.Play("DoAction");
            motherCounter += 1;
            motherTextCounter.text = motherCounter.ToString();
            if (motherCounter == 5) {
                motherIsFinish = true;
                if (babyIsFinish)
                {
                    isInFinishState = true;
                    StartCoroutine("FinishTool",ao);
                }
            }
        }
    }

    public void DoAnimation() {
        if (isFirstTime) {
            isFirstTime = false;
            controller.girlAnim.Play("Mama_StethoscopeStart");
        }
    }

    public IEnumerator FinishTool(ActionObject ao) {
        controller.stethoscopeDone = true;
        controller.AddFinishTool();
        controller.zoneIsFinish = true;
        yield return new WaitForSeconds(1.0f);
        controller.girlAnim.SetTrigger("UltraSoundEnd");
        yield return new WaitForSeconds(secondsToFinishTool);
        // A probe released meanwhile is already gone (it came back when released).
        if (ao != null) ao.Reset();
        controller.toolHideWhenComplete("Stethoscope");
    }
}
