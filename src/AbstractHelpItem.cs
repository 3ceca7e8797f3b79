/*
 * Base for help elements carrying an id and group id; subclasses implement start, stop and playing
 * status.
 */
using UnityEngine;
using System;

using com.CYNORIX.GameManagerFramework;

[Serializable]
public abstract class AbstractHelpItem : ScenePlug, IHelpItem
{
	public string id;
	public string groupId;
		
	public abstract void Play();

	public abstract void Stop();

	public abstract bool IsPlaying();
}
