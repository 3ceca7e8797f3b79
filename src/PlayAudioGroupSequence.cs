using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its clips one after another in an AudioManager group, each when the one before has ended; with loop it starts over
/// from the first until StopAudio.
/// </summary>
public class PlayAudioGroupSequence : PlayAudioBase
{
	public AudioClip[] clips = new AudioClip[0];
	public string groupId = AudioGroupDefs.SFX.ToString();

	private AudioSource _source;
	private AudioClip _clip;
	private Coroutine _sequenceCor;

	void Start()
	{
		if (autoStart)
		{
			PlayAudio();
		}
	}

	public override void PlayAudio()
	{
		StopAudio();
		_sequenceCor = StartCoroutine(_Sequence());
	}

	public override void StopAudio()
	{
		if (_sequenceCor != null)
		{
			StopCoroutine(_sequenceCor);
			_sequenceCor = null;
		}

		if (_source != null && _source.clip == _clip)
		{
			_source.Stop();
		}
		_source = null;
	}

	IEnumerator _Sequence()
	{
		do
		{
			for (int i = 0; i < clips.Length; i++)
			{
				_clip = clips[i];
				_source = AudioManager.Instance.PlaySound(_clip, groupId, volume, pitch, false);

				// another sound may take the pooled source over before the clip ends
				while (_source != null && _source.clip == _clip && _source.isPlaying)
				{
					yield return null;
				}
			}
			yield return null;
		}
		while (loop);

		_sequenceCor = null;
	}
}
