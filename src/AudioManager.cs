/*
 * Central audio controller that persists across scene loads and sends playback to three kinds of
 * output. These are named AudioGroup objects (public ones built from audioGroupConfigs in Awake,
 * plus private ones registered at run time), per-GameObject AudioSourcePool instances, and
 * dedicated voice and background-music sources. Background music uses two channels, A and B, with
 * backgroundAudioSource pointing at the current one. Changing tracks fades the current channel
 * out, swaps channels and fades the new clip in, either overlapping or one after the other. Master
 * volume, pitch, pause, stop and mute calls fan out to the groups and the dedicated sources. The
 * mute state is saved under "MASTERMUTE" through PersistenceManager and read back in Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Chooses how background fades are timed: ON_TIME spreads them over backgroundMusicFadeTime
    /// seconds of unscaled time, ON_FRAMES over backgroundMusicFadeFrames rendered frames.
    /// </summary>
    public enum AudioManagerBackgroundTimeMode
    {
        ON_TIME,
        ON_FRAMES
    }

    public AudioManagerBackgroundTimeMode bgTimeMode;
    
    //efects data
    [RedNull]
    public AudioSource backgroundAudioSourceA;
    [RedNull]
    public AudioSource backgroundAudioSourceB;
    /// <summary>
    /// Current background channel, set to A in Awake and toggled by SwapBackgroundChannels;
    /// fade-ins act on it, and each fade-out acts on whatever source it pointed to when that fade
    /// started.
    /// </summary>
    private AudioSource backgroundAudioSource;

    //voices data
    [RedNull]
    public AudioSource voicesAudioSource;
    private bool _isVoicesActive = true;
    /// <summary>
    /// Target that _SetVoicesVolumeCor reads on every step and assigns at its end.
    /// </summary>
    private float _voicesTargetVolume;
    private bool _isVoicesFading;

    //internal effects handling
    [Range(0, 1)]
    public float masterVolume = 1;
    [Range(0, 5)]
    public float masterPitch = 1;

    [Range(0, 5)]
    public float defaultFadeTime = 1;
    [Range(1, 5)]
    public float backgroundMusicFadeTime = 3.5f;
    /// <summary>
    /// Frame count for ON_FRAMES fades; with 0 the fade loops are skipped and the volume is set
    /// straight to its target.
    /// </summary>
    public int backgroundMusicFadeFrames = 60;

    /// <summary>
    /// When true a new track waits for the old one to finish fading out before fading in; when
    /// false both fades run at once on the two channels.
    /// </summary>
    public bool sequentialMixedBackgroundMusic = true;

    private float oldVolume;

    //external effects groups handling
    [HideInInspector]
    public List<AudioGroupConfig> audioGroupConfigs = new List<AudioGroupConfig>();
    [HideInInspector]
    public List<AudioGroup> audioGroups = new List<AudioGroup>();
    [HideInInspector]
    public List<AudioGroup> privateAudioGroups = new List<AudioGroup>();


    /// <summary>
    /// Set true whenever Instance returns a manager and false on quit or destroy; reading it does
    /// not run the scene search or prefab load that Instance performs.
    /// </summary>
    public static bool exists;
    /// <summary>
    /// At most one pool per GameObject key, filled by CreateObPool and drawn from by the pooled
    /// PlaySound overload.
    /// </summary>
    private Dictionary<GameObject, AudioSourcePool> obPools = new Dictionary<GameObject, AudioSourcePool>();

    public bool _isMute;

    public bool isMute
    {
        get { return _isMute; }
    }

    /// <summary>
    /// False when no channel is set, and also while the channel is paused, since
    /// AudioSource.isPlaying is false for a paused source.
    /// </summary>
    protected bool isBackgroundPlaying
    {
        get
        {
            if (backgroundAudioSource == null)
            {
                return false;
            }

            return backgroundAudioSource.isPlaying;
        }
    }

    public bool isVoicesPlaying
    {
        get { return voicesAudioSource.isPlaying; }
    }

    public bool isVoicesActive
    {
        get { return _isVoicesActive; }
        set { _isVoicesActive = value; }
    }

    private Coroutine _fadeInCor;
    private Coroutine _fadeOutCor;
    private Coroutine _sequentialFadeCor;
    /// <summary>
    /// True only while a fade-out coroutine runs; _SequentialFade waits on it and
    /// StopBackgroundFade uses it to tell that a channel was left mid-fade.
    /// </summary>
    private bool _fadingOut = false;


    /// <summary>
    /// Static, and nothing here sets it back to false, so once the manager is quit or destroyed
    /// during play, Instance returns null for the rest of the session.
    /// </summary>
    private static bool isQuit = false;
    /// <summary>
    /// Resolves the manager on every access. A GameObject named "AudioManager" in the scene wins,
    /// and gets an AudioManager component if it lacks one. Otherwise the cached instance is used.
    /// Failing that, the "AudioManager" prefab is loaded from Resources, instantiated and renamed.
    /// Returns null after quit or destroy while playing, or when the prefab is missing.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (isQuit && Application.isPlaying)
            {
                return null;
            }

            // GameObject.Find only sees active objects, so an inactive manager object is not found
            // here.
            GameObject script = GameObject.Find("AudioManager");
            
            if(script != null)
            {
                AudioManager am = script.GetComponent<AudioManager>();

                if (am == null)
                    am = script.AddComponent<AudioManager>();

                _instance = am;
            }

            if (_instance == null)
            {
                var load = Resources.Load("AudioManager");
                if (load == null)
                {
                    Debug.LogWarning("[AudioManager] Prefab must exist in Resources");
                    return null;
                }

                _instance = ((GameObject)Instantiate(load))
                    .GetComponent<AudioManager>();

                // Renaming removes the "(Clone)" suffix Instantiate adds, so the Find above
                // matches this object on later calls.
                _instance.name = "AudioManager";
            }
            exists = true;
            return _instance;
        }
    }

    public void OnApplicationQuit()
    {
        isQuit = true;
        exists = false;
        _instance = null;
    }

    void OnDestroy()
    {
        isQuit = true;
        exists = false;
        _instance = null;
    }

    private static AudioManager _instance;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        //setup audiogroups
        SetupInternalAudioGroups();

        // Only a saved value overrides the serialized _isMute; with no key the inspector value
        // stays.
        if (PersistenceManager.ExistKey("MASTERMUTE"))
        {
            _isMute = PersistenceManager.GetBool("MASTERMUTE");
        }

        //setup background and voices
        backgroundAudioSourceA.volume = 0;
        backgroundAudioSourceB.volume = 0;
        backgroundAudioSource = backgroundAudioSourceA;
    }

    //this handles internal AudioGroupConfig's in the manager
    void SetupInternalAudioGroups()
    {
        // Each config gets a child GameObject named after its id, so a public group's GameObject
        // name equals its config id, which is what the name checks in FreeResources and
        // FreeResourcesIgnore compare against.
        for (int i = 0; i < audioGroupConfigs.Count; i++)
        {
            GameObject go = new GameObject(audioGroupConfigs[i].id);
            go.transform.SetParent(transform);

            AudioGroup ag = go.AddComponent<AudioGroup>();
            ag.InitializeAudioGroup(audioGroupConfigs[i]);

            audioGroups.Add(ag);
        }
    }

    //CONFIGS
    public void AddAudioGroupConfig()
    {
        // Adds a config with a placeholder id; AudioGroups are created from configs only in Awake,
        // so a config added later during play gets no group.
        audioGroupConfigs.Add(new AudioGroupConfig("New AudioGroup"));
    }

    public AudioGroupConfig GetAudioGroupConfig(string id)
    {
        AudioGroupConfig config = null;
        // Stops at the first matching id and returns null when none match, in which case
        // RemoveAudioGroupConfig does nothing.
        for (int i = 0; i < audioGroupConfigs.Count && config == null; i++)
        {
            if (audioGroupConfigs[i].id == id)
            {
                config = audioGroupConfigs[i];
            }
        }
        return config;
    }

    public void RemoveAudioGroupConfig(string id)
    {
        AudioGroupConfig config = GetAudioGroupConfig(id);
        if (config != null)
        {
            audioGroupConfigs.Remove(config);
        }
    }

    //AUDIOGROUP
    AudioGroup GetAudioGroup(string id)
    {
        // Public groups are searched before private ones and the first id match wins, so a private
        // group sharing an id with a public one is never returned; null means no group, which
        // callers answer by doing nothing or logging a warning.
        AudioGroup audioGroup = null;

        //check public groups first
        for (int i = 0; i < audioGroups.Count && audioGroup == null; i++)
        {
            if (audioGroups[i].config.id == id)
            {
                audioGroup = audioGroups[i];
            }
        }

        //check private groups
        if (audioGroup == null)
        {
            for (int i = 0; i < privateAudioGroups.Count && audioGroup == null; i++)
            {
                if (privateAudioGroups[i].config.id == id)
                {
                    audioGroup = privateAudioGroups[i];
                }
            }
        }
     
        return audioGroup;
    }

    public void RegisterPrivateAudioGroup(AudioGroup audioGroup)
    {
        // Null and already-registered groups are ignored, so registering twice still needs only
        // one unregister.
        if(audioGroup != null && !privateAudioGroups.Contains(audioGroup))
        {
            privateAudioGroups.Add(audioGroup);
        }
    }

    public void UnRegisterPrivateAudioGroup(AudioGroup audioGroup)
    {
        if (audioGroup != null && privateAudioGroups.Contains(audioGroup))
        {
            privateAudioGroups.Remove(audioGroup);
        }
    }

    //POOLS
    public GameObject[] GetObPoolsGameObjects()
    {
        // Copies the pool keys into a new array in dictionary enumeration order; changing the
        // array leaves the pools untouched.
        GameObject[] _obs = new GameObject[obPools.Keys.Count];

        int i = 0;
        foreach (GameObject obj in obPools.Keys)
        {
            _obs[i] = obj;
            i++;
        }

        return _obs;
    }

    //pool handling
    public void CreateObPool(GameObject _go, int _poolSize, AudioSource _refAudioSource = null)
    {
        // A GameObject gets at most one pool; a second call keeps the first pool whatever size or
        // reference source is passed. Passing true builds each pooled source on its own child
        // GameObject.
        if (!obPools.ContainsKey(_go))
        {
            obPools.Add(_go, new AudioSourcePool(_poolSize, _go, true, _refAudioSource));
        }
        else
        {
            Debug.LogWarning(String.Format("[AudioManager] {0} already has its own AudioSourcePool", _go.name));
        }
    }

    //PLAY SOUND
    public AudioSource PlaySound(AudioClip _audioClip, string groupId)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);

        if (audioGroup == null)
        {
            Debug.LogWarning(String.Format("[AudioManager] PlaySound groupId {0} does not exist", groupId));
            return null;
        }
        // Same as the overload below with volume 1, pitch 1 and no loop.
        return audioGroup.PlaySound(_audioClip, 1f, 1f, false);
    }

    public AudioSource PlaySound(AudioClip _audioClip, string groupId, float _volume, float _pitch, bool _loop)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);

        if (audioGroup == null)
        {
            Debug.LogWarning(String.Format("[AudioManager] PlaySound groupId {0} does not exist", groupId));
            return null;
        }

        return audioGroup.PlaySound(_audioClip, _volume, _pitch, _loop);
    }

    public AudioSource PlayCustomSound(AudioClip _audioClip, string groupId, float _volume, float _pitch, bool _loop, AudioSource _audioSource)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);

        if (audioGroup == null)
        {
            Debug.LogWarning(String.Format("[AudioManager] PlaySound groupId {0} does not exist", groupId));
            return null;
        }

        return audioGroup.PlayCustomSound(_audioClip, _volume, _pitch, _loop, _audioSource);
    }

    public void RemoveCustomSound(GameObject _gameObject, string groupId)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);

        if (audioGroup == null)
        {
            Debug.LogWarning(String.Format("[AudioManager] PlaySound groupId {0} does not exist", groupId));
            return;
        }

        audioGroup.RemoveCustomSound(_gameObject);
    }

    /// <summary>
    /// Plays through the pool registered for _go and returns null if there is none or the clip is
    /// null. The distances 500 and 1 are applied only to a passed-in source, and here the source
    /// always comes from the pool, so they have no effect.
    /// </summary>
    public AudioSource PlaySound(AudioClip _audioClip, float _volume, float _pitch, bool _loop, GameObject _go)
    {
        return PlaySound(_audioClip, _volume, _pitch, _loop, 500, 1, null, new Vector3(), _go);
    }

    AudioSource PlaySound(AudioClip _audioClip, float _volume, float _pitch, bool _loop, float _maxVolDist, float _minVolDist, 
        AudioSource _audioSource, Vector3 _position, GameObject _go)
    {
        if (_audioClip == null)
        {
            return null;
        }

        // Records whether the source came from a pool, which decides below whether volume is
        // scaled by masterVolume and whether distances and activation are applied.
        bool fromPool = false;
        //non preset audio source passed
        if (_audioSource == null)
        {
            //object has associated pool, then use it
            if (_go != null && obPools.ContainsKey(_go))
            {
                _audioSource = obPools[_go].GetAudioSource();
                fromPool = true;
            }

            if (_audioSource != null)
            {
                _audioSource.playOnAwake = false;
                _audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
                // The pooled source starts at the master volume, which is scaled by _volume a few
                // lines below.
                _audioSource.volume = masterVolume;
            }
        }

        if (_audioSource != null)
        {
            _audioSource.enabled = true;
            // Vector3.zero means "leave the source where it is", so this path cannot place a sound
            // exactly at the world origin.
            if (_position != Vector3.zero)
            {
                _audioSource.transform.position = _position;
            }

                // A busy source, such as the one a fully playing pool hands back, is cut off here
                // before its clip is replaced.
                if (_audioSource.isPlaying)
                {
                    _audioSource.Stop();
                }

                _audioSource.clip = _audioClip;
                _audioSource.pitch = _pitch;
                _audioSource.loop = _loop;
                // Example: masterVolume 0.8 and _volume 0.5 give a pooled source 0.4, while a
                // passed-in source gets 0.5 unchanged.
                _audioSource.volume = fromPool ? masterVolume * _volume : _volume;

                //not from pool, these properties must be updated here 
                if (!fromPool)
                {
                    _audioSource.maxDistance = _maxVolDist;
                    _audioSource.minDistance = _minVolDist;
                    _audioSource.gameObject.SetActive(true);
                }

                //was created within a not active gameobject
                if (_audioSource.gameObject.activeSelf)
                {
                    _audioSource.Play();
                }
        }

        return _audioSource;
    }

    //SET
    public void SetMasterVolume(float volume)
    {
        // Each group is told to refresh through UpdateVolume after the field changes. Voices are
        // not touched. The background channel is set only while playing, so a paused track keeps
        // its old volume, and a running fade-in overwrites this value next frame and ends at the
        // master volume it read when it started.
        masterVolume = volume;

        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].UpdateVolume();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].UpdateVolume();
        }

        //background
        if (isBackgroundPlaying)
        {
            backgroundAudioSource.volume = masterVolume;
        }

    }

    public void SetMasterPitch(float pitch)
    {
        // Same fan-out as SetMasterVolume; voices take masterPitch only when PlayVoices starts a
        // clip.
        masterPitch = pitch;

        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].UpdatePitch();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].UpdatePitch();
        }

        //background
        if (isBackgroundPlaying)
        {
            backgroundAudioSource.pitch = masterPitch;
        }
    }

    public void SetGroupVolume(string groupId, float volume)
    {
        // Uses defaultFadeTime; unknown group ids are ignored without the warning PlaySound logs.
        SetGroupVolume(groupId, volume, defaultFadeTime);
    }

    public void SetGroupVolume(string groupId, float volume, float fadeTime)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);
        if (audioGroup != null)
        {
            audioGroup.SetVolume(volume, fadeTime);
        }
    }

    public void SetPrivateGroupsVolume(float volume)
    {
        SetPrivateGroupsVolume(volume, defaultFadeTime);
    }

    /// <summary>
    /// Gives every registered private group the same volume and fade time.
    /// </summary>
    public void SetPrivateGroupsVolume(float volume, float fadeTime)
    {
        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].SetVolume(volume, fadeTime);
        }
    }

    public void SetGroupPitch(string groupId, float pitch)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);
        if (audioGroup != null)
        {
            audioGroup.SetPitch(pitch);
        }
    }

    //FREE
    public void FreeGroupResources(string groupId)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);
        if (audioGroup != null)
        {
            audioGroup.FreeResources();
        }
    }

    public void FreePrivateGroupResources()
    {
        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].FreeResources();
        }
    }

    //CONTROL
    //pause
    public void Pause()
    {
        // Pauses music, voices and every group; Stop below fades music out and stops groups but
        // leaves voices playing.
        PauseBackgroundMusic();
        PauseVoices();
        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].Pause();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].Pause();
        }
    }

    public void Stop()
    {
        StopBackgroundMusic();

        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].Stop();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].Stop();
        }
    }

    public void Stop(string groupId)
    {
        AudioGroup audioGroup = GetAudioGroup(groupId);
        if (audioGroup != null)
        {
            audioGroup.Stop();
        }
    }

    public void Resume()
    {
        // UnPause only continues paused sources, so anything stopped or never started stays
        // silent.
        ResumeBackgroundMusic();
        ResumeVoices();
        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].Resume();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].Resume();
        }
    }

    public void Mute()
    {
        MuteBackgroundMusic();
        MuteVoices();
        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].Mute();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].Mute();
        }

        // The flag is saved right away so the next Awake restores it; background fade-ins and
        // PlayVoices read it to mute clips started later.
        _isMute = true;
        PersistenceManager.SaveBool("MASTERMUTE",_isMute);
    }

    public void UnMute()
    {
        UnMuteBackgroundMusic();
        UnMuteVoices();
        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            audioGroups[i].UnMute();
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            privateAudioGroups[i].UnMute();
        }

        _isMute = false;
        PersistenceManager.SaveBool("MASTERMUTE", _isMute);
    }

    //BACKGROUND MUSIC
    public void PlayBackgroundMusic(AudioClip clip, bool isLoop)
    {
        // Running fades are stopped first so two coroutines do not drive the same channel; loop is
        // set on both channels because the new clip may land on either one after the swap.
        StopBackgroundFade();
        backgroundAudioSourceA.loop = isLoop;
        backgroundAudioSourceB.loop = isLoop;

        if (sequentialMixedBackgroundMusic)
        {
            PlaySequentialMixedBackgroundMusic(clip);
        }
        else
        {
            PlayOverlapMixedBackgroundMusic(clip);
        }
    }

    public void PauseBackgroundMusic()
    {
        if (backgroundAudioSource != null)
        {
            if (isBackgroundPlaying)
            {
                backgroundAudioSource.Pause();
            }
        }
    }

    /// <summary>
    /// Only a paused track goes on; a stopped one stays stopped.
    /// </summary>
    public void ResumeBackgroundMusic()
    {
        if (backgroundAudioSource != null)
        {
            backgroundAudioSource.UnPause();
        }
    }

    public void ForceStopBackgroundMusic()
    {
        // Stops the current channel at once with no fade; a fade coroutine already running is not
        // cancelled.
        if (isBackgroundPlaying)
        {
            backgroundAudioSource.Stop();
        }
    }

    public void StopBackgroundMusic()
    {
        // Fades the current channel without swapping, so it stays current and a later
        // PlayBackgroundMusic finds nothing playing and fades in on it.
        if (isBackgroundPlaying)
        {
            //this has a fading out coroutine
            FadeOut();
        }
    }

    public void MuteBackgroundMusic()
    {
        // Only the current channel is muted; a channel still fading out after a swap keeps its
        // mute state.
        if (backgroundAudioSource != null)
        {
            backgroundAudioSource.mute = true;
        }
    }

    public void UnMuteBackgroundMusic()
    {
        if (backgroundAudioSource != null)
        {
            backgroundAudioSource.mute = false;
        }
    }

    //BG FADE MUSIC
    protected void StopBackgroundFade()
    {
        // Stopping a fade-out midway would leave its channel sounding at partial volume, so when
        // one was running, the non-current channel (the one fading after a swap) is stopped
        // outright.
        if (_fadeInCor != null)
        {
            StopCoroutine(_fadeInCor);
        }

        if (_fadeOutCor != null)
        {
            StopCoroutine(_fadeOutCor);
            if (_fadingOut)
            {
                (backgroundAudioSource == backgroundAudioSourceA ? backgroundAudioSourceB : backgroundAudioSourceA).Stop();
            }
        }

        if (_sequentialFadeCor != null)
        {
            StopCoroutine(_sequentialFadeCor);
        }

        // Cleared here because the stopped coroutine never reaches its own reset, and a later
        // _SequentialFade would otherwise wait forever.
        _fadingOut = false;
    }

    void PlaySequentialMixedBackgroundMusic(AudioClip clip)
    {
        _sequentialFadeCor = StartCoroutine(_SequentialFade(clip));
    }

    void PlayOverlapMixedBackgroundMusic(AudioClip clip)
    {
        // FadeOut must come before the swap: StartCoroutine runs the fade up to its first yield at
        // once, so it captures the old channel, and the swap then makes the other channel current
        // for FadeIn.
        if (isBackgroundPlaying)
        {
            FadeOut();

            //two fade out/in proccess can be done at same time
            SwapBackgroundChannels();
        }

        FadeIn(clip);
    }

    /// <summary>
    /// Starts like the overlap mode, but FadeIn waits until _fadingOut clears, so the old track is
    /// silent before the new one begins; with nothing playing it still waits one end-of-frame
    /// before fading in.
    /// </summary>
    protected IEnumerator _SequentialFade(AudioClip clip)
    {
        if (isBackgroundPlaying)
        {
            FadeOut();
            SwapBackgroundChannels();
        }

        yield return new WaitForEndOfFrame();

        while (_fadingOut)
        {
            yield return null;
        }

        FadeIn(clip);

        yield return null;
    }

    protected void FadeOut()
    {
        // Only the latest fade-out is kept in _fadeOutCor; starting another replaces the handle.
        if (bgTimeMode == AudioManagerBackgroundTimeMode.ON_TIME)
        {
            _fadeOutCor = StartCoroutine("_FadeOutCor");
        }
        else if (bgTimeMode == AudioManagerBackgroundTimeMode.ON_FRAMES)
        {
            _fadeOutCor = StartCoroutine("_FadeOutCorBasedOnFrames");
        }
    }

    protected void FadeIn(AudioClip clip)
    {
        // The clip goes on the current channel before the coroutine starts, which then plays it
        // from volume 0.
        backgroundAudioSource.clip = clip;

        if (bgTimeMode == AudioManagerBackgroundTimeMode.ON_TIME)
        {
            _fadeInCor = StartCoroutine("_FadeInCor");
        }
        else if (bgTimeMode == AudioManagerBackgroundTimeMode.ON_FRAMES)
        {
            _fadeInCor = StartCoroutine("_FadeInCorBasedOnFrames");
        }
    }

    protected IEnumerator _FadeOutCor()
    {
        _fadingOut = true;

        float _time = 0;
        AudioSource _current;

        // The channel is read once, so later swaps of backgroundAudioSource do not redirect this
        // fade.
        _current = backgroundAudioSource;

        float initVolume = _current.volume;
        float targetVolume = 0;

        _current.volume = initVolume;

        while (_time < backgroundMusicFadeTime)
        {
            _time += Time.unscaledDeltaTime;
            // Lerp clamps its fraction to 1, so a last step past the fade time still lands on the
            // target. Example: fade time 3.5 and start volume 1 give 0.5 after 1.75 unscaled
            // seconds; unscaled time keeps fades moving while Time.timeScale is 0.
            _current.volume = Mathf.Lerp(initVolume, targetVolume, _time / backgroundMusicFadeTime);

            yield return new WaitForEndOfFrame();
        }

        _current.volume = targetVolume;
        // Stopping after reaching 0 makes isBackgroundPlaying false for this channel.
        _current.Stop();

        _fadingOut = false;
    }

    protected IEnumerator _FadeOutCorBasedOnFrames()
    {
        _fadingOut = true;

        AudioSource _current;

        _current = backgroundAudioSource;

        float initVolume = _current.volume;
        float targetVolume = 0;

        int _frames = 0;
        // Example: start volume 1 over 60 frames gives a step of -1/60 per frame; the assignment
        // after the loop clears any float drift.
        float step = (targetVolume - initVolume) / backgroundMusicFadeFrames;

        while (_frames < backgroundMusicFadeFrames)
        {
            _frames += 1;
            _current.volume += step;

            yield return new WaitForEndOfFrame();
        }

        _current.volume = targetVolume;
        _current.Stop();

        _fadingOut = false;
    }

    protected IEnumerator _FadeInCor()
    {
        float _time = 0;
        AudioSource _current;

        _current = backgroundAudioSource;

        float initVolume = 0;
        // Captured once, so the channel ends at this value even if SetMasterVolume runs mid-fade.
        float targetVolume = masterVolume;

        _current.volume = initVolume;
        _current.Play();
        // Each new track takes the current mute flag, so a saved mute also holds for music started
        // later.
        _current.mute = _isMute;

        while (_time < backgroundMusicFadeTime)
        {
            _time += Time.unscaledDeltaTime;
            _current.volume = Mathf.Lerp(initVolume, targetVolume, _time / backgroundMusicFadeTime);
            yield return new WaitForEndOfFrame();
        }

        _current.volume = targetVolume;
    }

    protected IEnumerator _FadeInCorBasedOnFrames()
    {
        AudioSource _current;

        _current = backgroundAudioSource;

        float initVolume = 0;
        float targetVolume = masterVolume;
        _current.volume = initVolume;

        _current.Play();

        _current.mute = _isMute;

        int _frames = 0;
        // Example: masterVolume 0.8 over 60 frames adds about 0.0133 per frame.
        float step = (targetVolume - initVolume) / backgroundMusicFadeFrames;

        while (_frames < backgroundMusicFadeFrames)
        {
            _frames += 1;
            _current.volume += step;

            yield return new WaitForEndOfFrame();
        }

        _current.volume = targetVolume;
    }

    protected void SwapBackgroundChannels()
    {
        if (backgroundAudioSource == backgroundAudioSourceA)
        {
            backgroundAudioSource = backgroundAudioSourceB;
        }
        else
        {
            backgroundAudioSource = backgroundAudioSourceA;
        }
    }


    //VOICES
    public void PlayVoices(AudioClip clip, float volume, float pitch)
    {
        if (clip == null)
        {
            return;
        }

        // A new clip is dropped, not queued, while another voice plays or voices are inactive.
        // Example: masterVolume 0.5 and volume 0.8 give 0.4.
        if (isVoicesActive && !isVoicesPlaying)
        {
            voicesAudioSource.clip = clip;
            voicesAudioSource.volume = masterVolume * volume;
            voicesAudioSource.pitch = masterPitch * pitch;
            voicesAudioSource.Play();
            voicesAudioSource.mute = isMute;
        }
    }

    //voices target is updated
    public void ForceVoicesVolume(float volume)
    {
        // Sets only the source volume; a voice fade still running overwrites it on its next step.
        if (voicesAudioSource != null)
        {
            voicesAudioSource.volume = volume;
        }
    }

    public void SetVoicesVolume(float volume, float time)
    {
        _voicesTargetVolume = volume;

        if (time > 0)
        {
            // Stopped and restarted by name because it was started by name; the new fade lerps
            // from the current volume, so an interrupted fade carries on from where it got to.
            StopCoroutine("_SetVoicesVolumeCor");
            StartCoroutine("_SetVoicesVolumeCor", time);
        }
        else
        {
            ForceVoicesVolume(volume);
        }
    }

    protected IEnumerator _SetVoicesVolumeCor(float time)
    {
        _isVoicesFading = true;

        float _t = 0;
        // Example: from 1 toward 0.2 over 2 seconds, the volume is 0.6 after 1 second.
        float _v = voicesAudioSource.volume;

        while (_t < time)
        {
            _t += Time.unscaledDeltaTime;
            voicesAudioSource.volume = Mathf.Lerp(_v, _voicesTargetVolume, _t/time);

            yield return new WaitForEndOfFrame();
        }

        voicesAudioSource.volume = _voicesTargetVolume;

        yield return new WaitForEndOfFrame();

        _isVoicesFading = false;
    }

    public void PauseVoices()
    {
        if (voicesAudioSource != null)
        {
            if (isVoicesPlaying)
            {
                voicesAudioSource.Pause();
            }
        }
    }

    public void ResumeVoices()
    {
        if (voicesAudioSource != null)
        {
            voicesAudioSource.UnPause();
        }
    }

    public void StopVoices()
    {
        if (voicesAudioSource != null)
        {
            voicesAudioSource.Stop();
        }
    }

     public void MuteVoices()
    {
        if (voicesAudioSource != null)
        {
            voicesAudioSource.mute = true;
        }
    }

    public void UnMuteVoices()
    {
        if (voicesAudioSource != null)
        {
            voicesAudioSource.mute = false;
        }
    }

     public void FreeVoicesResources()
    {
        if (voicesAudioSource != null)
        {
            // Stops before clearing the clip so the source no longer holds a clip reference.
            StopVoices();

            voicesAudioSource.clip = null;
        }
    }

    //frees all resources
    public void FreeResourcesIgnore(params string[] ignoreIds)
    {
        //external groups
        for (int i = 0; i < audioGroups.Count; i++)
        {
            // Groups are matched by GameObject name, not config id, and voices are freed unless
            // AudioGroupConst.AUDIOGROUP_VOICES is listed; with no ids, everything is freed.
            if (!ignoreIds.Contains(audioGroups[i].name))
            {
                audioGroups[i].FreeResources();
            }
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            if (!ignoreIds.Contains(privateAudioGroups[i].name))
            {
                privateAudioGroups[i].FreeResources();
            }
        }

        if (!ignoreIds.Contains(AudioGroupConst.AUDIOGROUP_VOICES))
        {
            FreeVoicesResources();
        }
    }

    /// <summary>
    /// Inverse of FreeResourcesIgnore: only groups whose GameObject name is listed are freed, plus
    /// voices when AUDIOGROUP_VOICES is listed; with no ids, nothing is freed.
    /// </summary>
    public void FreeResources(params string[] groupIds)
    {
        for (int i = 0; i < audioGroups.Count; i++)
        {
            if (groupIds.Contains(audioGroups[i].name))
            {
                audioGroups[i].FreeResources();
            }
        }

        //internal groups
        for (int i = 0; i < privateAudioGroups.Count; i++)
        {
            if (groupIds.Contains(privateAudioGroups[i].name))
            {
                privateAudioGroups[i].FreeResources();
            }
        }

        if (groupIds.Contains(AudioGroupConst.AUDIOGROUP_VOICES))
        {
            FreeVoicesResources();
        }
    }

}
