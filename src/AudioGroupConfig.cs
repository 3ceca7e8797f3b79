using System;
using UnityEngine;

/// <summary>
/// Setup of one AudioManager group: its id (also the name of the group's object), start volume and pitch, and how many sounds
/// it plays at once.
/// </summary>
[Serializable]
public class AudioGroupConfig
{
	public string id;

	[Range(0, 1)]
	public float volume = 1;

	[Range(0, 5)]
	public float pitch = 1;

	public int maxSounds = 8;

	public AudioGroupConfig(string id)
	{
		this.id = id;
	}
}
