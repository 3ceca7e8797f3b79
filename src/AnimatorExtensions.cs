/*
 * Coroutine helpers that wait for an Animator layer to enter a named state, then wait that state's
 * length scaled by a multiplier; Play also starts the state and runs the callback at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AnimatorExtensions {
    public static IEnumerator WhilePlaying(this Animator anim, string stateName, int layer = 0, float multiplier = 1f) {
        AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(layer);
        // Polls once per frame; if the state is never entered, the coroutine never ends.
        while (!animInfo.IsName(stateName)) {
            yield return new WaitForEndOfFrame();
            animInfo = anim.GetCurrentAnimatorStateInfo(layer);
        }
        yield return new WaitForSeconds(animInfo.length * multiplier);
    }

    public static IEnumerator Play(this Animator anim, string animName, System.Action callback, int layer = 0, float normalizedTime = 0f, float multiplier = 1f) {
        anim.Play(animName, layer, normalizedTime);
        AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(layer);
        while (!animInfo.IsName(animName)) {
            yield return new WaitForEndOfFrame();
            animInfo = anim.GetCurrentAnimatorStateInfo(layer);
        }
        // Waits the full length times multiplier even when play started mid-state: a length of 2 s
        // with multiplier 0.5 waits 1 s.
        yield return new WaitForSeconds(animInfo.length * multiplier);
        if (callback != null) callback();
    }
}
