/*
 * Pump bulb of the blood pressure tool. Each tap while idle with state below 4 raises state and
 * plays the bulb's Use animation, then the bulb wire's and the screen wire's, one after another.
 * It then passes state to the screen animator. Taps during a run, or once state is 4, only replay
 * the bulb animation.
 */
using UnityEngine;
using System.Collections;

public class PharmacyBloodPressureTool : MonoBehaviour {

public Animator screenWireAnim;
public Animator peraWireAnim;
public Animator screenAnim;

public int state;

public bool isInAction;

	public void DoTap() {
        // isInAction blocks a new step until the animation chain ends, so state rises one at a
        // time to at most 4.
        if (state < 4 && !isInAction){
            isInAction = true;
            state += 1;
            StartCoroutine("ActionCourutine");
        }
        else {
            Animator thisAnim = this.GetComponent<Animator>();
            thisAnim.Play("Use");
        }
    }

    public IEnumerator ActionCourutine() {
        Animator thisAnim = this.GetComponent<Animator>();
        thisAnim.Play("Use");
        IEnumerator _courutine = AnimatorExtensions.WhilePlaying(thisAnim, "Use");
        yield return StartCoroutine(_courutine);
        peraWireAnim.Play("Use");
        _courutine = AnimatorExtensions.WhilePlaying(peraWireAnim, "Use");
        yield return StartCoroutine(_courutine);
        screenWireAnim.Play("Use");
        _courutine = AnimatorExtensions.WhilePlaying(screenWireAnim, "Use");
        yield return StartCoroutine(_courutine);
        // The screen changes only after all three animations have played, taking the values 1 to
        // 4.
        screenAnim.SetInteger("State",state);
        isInAction = false;
    }
}
