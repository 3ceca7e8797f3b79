using UnityEngine;

/// <summary>
/// Plays its clip in an AudioManager group; audioId is the name AudioManagerPerScene knows it by.
/// </summary>
public class PlayAudioId : PlayAudioBase
{
	public AudioClip clip;
	public string groupId = AudioGroupDefs.SFX.ToString();

	protected AudioSource source;

	protected virtual void Start()
	{
		if (autoStart)
		{
			PlayAudio();
		}
	}

	public override void PlayAudio()
	{
		AudioManager manager = AudioManager.Instance;
		if (manager != null)
		{
			source = manager.PlaySound(clip, groupId, volume, pitch, loop);
		}
	}

	public override void StopAudio()
	{
		// the group's pool may have handed the source to another sound meanwhile
		if (source != null && source.clip == clip)
		{
			source.Stop();
		}
		source = null;
	}
}
