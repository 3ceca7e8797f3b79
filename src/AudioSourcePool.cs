using UnityEngine;
using System.Collections.Generic;

public class AudioSourcePool {

    private LinkedList<AudioSource> audioSources;

    /// <summary>
    /// Creates the specified maximum amount of AudioSources as Components of the GameObject _parent
    /// </summary>
    /// <param name="_maxsounds">maximum amount of AudioSource to play</param>
    /// <param name="_parent">Reference of the object where the AudioSources will be attached to</param>
    public AudioSourcePool(int _maxsounds, GameObject _parent, bool createAsSeparateGameObjects, AudioSource _refAudioSource = null) {

        audioSources = new LinkedList<AudioSource>();

        for (int i = 0; i < _maxsounds; i++) {

            GameObject _audioSourceObject;
            
            if (createAsSeparateGameObjects)
            {
                _audioSourceObject = new GameObject("AudioSource_" + i);
                _audioSourceObject.transform.position = _parent.transform.position;
                _audioSourceObject.transform.SetParent(_parent.transform);
            }
            else
            {
                _audioSourceObject = _parent;
            }

            
            AudioSource _newSource = _audioSourceObject.AddComponent(typeof(AudioSource)) as AudioSource;
                        
            if (_refAudioSource != null)
            {
                // Volume and rolloff fields are excluded from the copy; every other copied value
                // comes from _refAudioSource.
                _newSource = ComponentUtils.CopyComponentValues<AudioSource>(_refAudioSource, _newSource,
                    new List<string>(new[] {"minVolume", "maxVolume", "rolloffFactor"}));
            }

            audioSources.AddLast(_newSource);
        }
    }

    /// <summary>
    /// The pool is kept in least-recently-used order: the returned source moves to the tail. An
    /// idle source is chosen first; if all are busy, the head, which is the oldest handed out, is
    /// reused. An empty pool throws on First.
    /// </summary>
    public AudioSource GetAudioSource() {

        AudioSource _wanted = null;

        //check not playing sources
        foreach (AudioSource _temp in audioSources) {
            if (!_temp.isPlaying) {
                _wanted = _temp;
                break;
            }
        }

        //if every audioSource is playing then we kick the first
        if (_wanted == null)
        {
            _wanted = audioSources.First.Value;
        }

        audioSources.Remove(_wanted);
        audioSources.AddLast(_wanted);

        return _wanted;
    }

    /// <summary>
    /// Sources are kept, not destroyed; only their clips are released.
    /// </summary>
    public void FreeResources()
    {
        foreach (AudioSource _source in audioSources)
        {
            if (_source != null)
            {
                if (_source.isPlaying)
                {
                    _source.Stop();
                }

                _source.clip = null;
            }

        }
    }

    public LinkedList<AudioSource> GetPool()
    {
        return audioSources;
    }
}
