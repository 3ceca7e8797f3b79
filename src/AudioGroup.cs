using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A channel of the AudioManager. Its sounds play from a pool of sources under its object (or from sources handed to it), at
/// the volume and pitch asked for, scaled by the group's and then the manager's master values.
/// </summary>
public class AudioGroup : MonoBehaviour
{
	public AudioGroupConfig config;

	protected float volume = 1;
	protected float pitch = 1;
	protected bool isMute;

	protected AudioSourcePool pool;
	protected List<AudioSource> customSources = new List<AudioSource>();
	protected List<AudioSource> pausedSources = new List<AudioSource>();

	// volume and pitch each source was asked to play at, before the group and master scaling
	protected Dictionary<AudioSource, Vector2> sounds = new Dictionary<AudioSource, Vector2>();

	private Coroutine _fadeCor;
	private AudioManager _manager;

	protected AudioManager manager
	{
		get
		{
			if (_manager == null)
			{
				_manager = GetComponentInParent<AudioManager>();
			}
			if (_manager == null)
			{
				_manager = AudioManager.Instance;
			}
			return _manager;
		}
	}

	public void InitializeAudioGroup(AudioGroupConfig audioGroupConfig)
	{
		config = audioGroupConfig;
		volume = config.volume;
		pitch = config.pitch;
		pool = new AudioSourcePool(config.maxSounds, gameObject, true);
	}

	//PLAY
	/// <summary>
	/// The pool hands out an idle source, or cuts the oldest sound when all are busy.
	/// </summary>
	public AudioSource PlaySound(AudioClip clip, float vol, float pit, bool loop)
	{
		if (clip == null || pool == null)
		{
			return null;
		}
		return Play(pool.GetAudioSource(), clip, vol, pit, loop);
	}

	/// <summary>
	/// The source stays the caller's, but follows the group's volume, pitch, mute and pause until RemoveCustomSound.
	/// </summary>
	public AudioSource PlayCustomSound(AudioClip clip, float vol, float pit, bool loop, AudioSource audioSource)
	{
		if (clip == null || audioSource == null)
		{
			return null;
		}
		if (!customSources.Contains(audioSource))
		{
			customSources.Add(audioSource);
		}
		return Play(audioSource, clip, vol, pit, loop);
	}

	public void RemoveCustomSound(GameObject go)
	{
		for (int i = customSources.Count - 1; i >= 0; i--)
		{
			if (customSources[i] == null || customSources[i].gameObject == go)
			{
				customSources.RemoveAt(i);
			}
		}
	}

	AudioSource Play(AudioSource source, AudioClip clip, float vol, float pit, bool loop)
	{
		source.Stop();
		pausedSources.Remove(source);
		source.clip = clip;
		source.loop = loop;
		sounds[source] = new Vector2(vol, pit);
		Apply(source);
		// a mute saved from the last run is only on the manager
		source.mute = isMute || manager.isMute;
		source.Play();
		return source;
	}

	void Apply(AudioSource source)
	{
		Vector2 asked;
		if (sounds.TryGetValue(source, out asked))
		{
			source.volume = manager.masterVolume * volume * asked.x;
			source.pitch = manager.masterPitch * pitch * asked.y;
		}
	}

	protected List<AudioSource> Sources()
	{
		List<AudioSource> list = new List<AudioSource>(customSources);
		if (pool != null)
		{
			list.AddRange(pool.GetPool());
		}
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i] == null)
			{
				list.RemoveAt(i);
			}
		}
		return list;
	}

	//VOLUME / PITCH
	/// <summary>
	/// Fades the group volume over fadeTime seconds of unscaled time; a new call replaces a running fade, 0 sets it at once.
	/// </summary>
	public void SetVolume(float vol, float fadeTime)
	{
		if (_fadeCor != null)
		{
			StopCoroutine(_fadeCor);
			_fadeCor = null;
		}

		if (fadeTime > 0 && isActiveAndEnabled)
		{
			_fadeCor = StartCoroutine(_FadeCor(vol, fadeTime));
		}
		else
		{
			volume = vol;
			UpdateVolume();
		}
	}

	IEnumerator _FadeCor(float target, float fadeTime)
	{
		float from = volume;
		float t = 0;
		while (t < fadeTime)
		{
			yield return null;
			t += Time.unscaledDeltaTime;
			volume = Mathf.Lerp(from, target, t / fadeTime);
			UpdateVolume();
		}
		_fadeCor = null;
	}

	public void SetPitch(float pit)
	{
		pitch = pit;
		UpdatePitch();
	}

	//master or group values changed: every source is scaled again
	public void UpdateVolume()
	{
		foreach (AudioSource source in Sources())
		{
			Apply(source);
		}
	}

	public void UpdatePitch()
	{
		UpdateVolume();
	}

	//CONTROL
	public void Pause()
	{
		foreach (AudioSource source in Sources())
		{
			if (source.isPlaying)
			{
				source.Pause();
				pausedSources.Add(source);
			}
		}
	}

	//only what Pause stopped goes on; finished sounds stay quiet
	public void Resume()
	{
		foreach (AudioSource source in pausedSources)
		{
			if (source != null)
			{
				source.UnPause();
			}
		}
		pausedSources.Clear();
	}

	public void Stop()
	{
		foreach (AudioSource source in Sources())
		{
			source.Stop();
		}
		pausedSources.Clear();
	}

	public void Mute()
	{
		SetMute(true);
	}

	public void UnMute()
	{
		SetMute(false);
	}

	void SetMute(bool mute)
	{
		isMute = mute;
		foreach (AudioSource source in Sources())
		{
			source.mute = mute;
		}
	}

	/// <summary>
	/// Stops every sound and drops the clips, so they can be unloaded; the sources stay for later sounds.
	/// </summary>
	public void FreeResources()
	{
		Stop();
		foreach (AudioSource source in Sources())
		{
			source.clip = null;
		}
		sounds.Clear();
	}
}
