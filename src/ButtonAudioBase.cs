/*
 * A UI Button that plays the sound of its PlayAudioBase component on each click, before the normal
 * Button click handling runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Derivate the UI.Button class to handle a PlayAudioBase component attached on it
/// </summary>
[RequireComponent(typeof(PlayAudioBase))]
public class ButtonAudioBase: Button 
{   
    [RedNull] public  PlayAudioBase playAudioBase;
    
    protected override void Start()
    {
        base.Start();
        // When nothing is assigned, it falls back to the PlayAudioBase on the same object, which
        // RequireComponent ensures is present.
        if (playAudioBase == null)
        {
            playAudioBase = GetComponent<PlayAudioBase>();
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (playAudioBase != null)
        {
            playAudioBase.PlayAudio();
        }
        base.OnPointerClick(eventData);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        playAudioBase = null;
    }
}
