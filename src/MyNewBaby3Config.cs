/*
 * Config object that holds narration and music volumes.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

[System.Serializable]
public class VolumeControl
{
	/// <summary>
	/// Both volumes default to 1.
	/// </summary>
	public float narrationVolume = 1f;
	public float musicVolume = 1f;
}

public class MyNewBaby3Config : GameManagerObject
{
	public VolumeControl volumeData = new VolumeControl();
}
