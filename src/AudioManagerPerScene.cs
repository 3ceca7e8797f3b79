/*
 * Scene-level component that indexes the PlayAudioBase components on its own GameObject and
 * children by audioId. It then plays or stops them by id and forwards layer and volume calls to
 * one AudioGroupLayered. The index is built in Start, so lookups before then find nothing. The
 * layered group is searched for among children if none is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * Base class that each scene must use to control how to start/stop background/enviorment audio. 
 * The ones who inherit from this class with specific properties
 * 
 * Each controller must check that agains each menu/phase manager using AudioManager.Instance.Resume()/Stop()
 * 
 * each scene will add remove/modify each audio group volume depending on needs
 */
public class AudioManagerPerScene : CustomMono
{
    #region audio groups
    public AudioGroupLayered audioGroupLayered;

    protected Dictionary<string, PlayAudioBase> audioDict;
    #endregion
   
    protected override void Awake()
    {
        base.Awake();

        audioDict = new Dictionary<string, PlayAudioBase>();
    }

    private void Start()
    {
        //local playaudiobase defpined at manager wont play sound by itself
        var local = GetComponents<PlayAudioBase>();
        if (local != null)
        {
            for (int i = 0; i < local.Length; i++)
            {
                // The dictionary is still empty here unless a subclass filled it, so this loop
                // only warns; these components are added by the loop below, because
                // GetComponentsInChildren also returns components on this GameObject.
                if (audioDict.ContainsKey(local[i].audioId))
                {
                    Debug.LogWarning(string.Format("[AudioManagerPerScene] PlayAudioBase {0} already exists!!",
                        local[i].audioId),local[i].gameObject);
                }
            }
        }

        //childs
        var childs = GetComponentsInChildren<PlayAudioBase>();
        if (childs != null)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                // The first component with a given id is kept and later ones only log a warning;
                // since audioId defaults to an empty string, components left without an id share
                // that key and only one is registered.
                if (audioDict.ContainsKey(childs[i].audioId))
                {
                    Debug.LogWarning(string.Format("[AudioManagerPerScene] PlayAudioBase {0} already exists!!",
                        childs[i].audioId),childs[i].gameObject);
                }
                else
                {
                    audioDict.Add(childs[i].audioId, childs[i]);
                }
            }
        }

        // Fills the field if unset, since AddAudioLayer, RemoveAudioLayer and
        // SetAudioLayeredVolume read it directly and do nothing while it is null.
        GetAudioLayered();
    }

    public PlayAudioBase GetPlayAudioBase(string audioId)
    {
        // Unknown ids give null, and PlayAudio and StopAudio then do nothing.
        if (!audioDict.ContainsKey(audioId))
        {
            return null;
        }

        return audioDict[audioId];
    }

    public void PlayAudio(string audioId)
    {
        var audio = GetPlayAudioBase(audioId);
        if (audio != null)
        {
            audio.PlayAudio();
        }
    }

    public void StopAudio(string audioId)
    {
        var audio = GetPlayAudioBase(audioId);
        if (audio != null)
        {
            audio.StopAudio();
        }
    }

    #region audio layered handling
    public AudioGroupLayered GetAudioLayered()
    {
        if (audioGroupLayered == null)
        {
            audioGroupLayered = GetComponentInChildren<AudioGroupLayered>();
        }
        return audioGroupLayered;
    }
    
    public void AddAudioLayer()
    {
        if (audioGroupLayered != null)
        {
            audioGroupLayered.AddLayer();
        }
    }

    public void RemoveAudioLayer()
    {
        if (audioGroupLayered != null)
        {
            audioGroupLayered.RemoveLayer();
        }
    }

    public void SetAudioLayeredVolume(float volume, float time)
    {
        if (audioGroupLayered != null)
        {
            audioGroupLayered.SetVolume(volume, time);
        }
    }
    #endregion
}
