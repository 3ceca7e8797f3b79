/*
 * Removes every clip from a legacy Animation component, copying its states into a list first so
 * the component isn't modified while it is being enumerated.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AnimationExtensions {
    public static void Clear(this Animation animation)
    {
        List<AnimationState> statesToRemove = new List<AnimationState>();
        foreach (AnimationState state in animation)
        {
            statesToRemove.Add(state);
        }
        foreach (AnimationState state in statesToRemove)
        {
            animation.RemoveClip(state.clip);
        }
    }
}
