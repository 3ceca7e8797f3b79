/*
 * Base component for a sound addressed by audioId with shared loop, volume and pitch settings;
 * PlayAudio and StopAudio do nothing unless overridden.
 */
using UnityEngine;

public abstract class PlayAudioBase : CustomMono
{
    public string audioId = string.Empty;

    public bool autoStart;
    public bool loop;

    [Range(0, 1)]
    public float volume = 1;

    [Range(0, 5)]
    public float pitch = 1;

    protected void PlayAudioFromAnim()
    {
        PlayAudio();
    }

    public virtual void PlayAudio() { }
    public virtual void StopAudio(){}
}
