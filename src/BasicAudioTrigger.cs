/*
 * Base for scene plugs that play or stop every id in audioIdList through the current scene. The
 * public Throw methods can be wired to events, and subclasses call the protected ones directly.
 * Both do nothing when the list is null or the plug's scene is not a Scene, and both skip null or
 * empty ids, so an entry left blank is ignored.
 */
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Basic audio trigger.
/// Used to play or stop all audioIds received.
/// </summary>
public abstract class BasicAudioTrigger : ScenePlug
{
	public string id;
	public string[] audioIdList;

	public void ThrowPlayAudio()
	{
		PlayAudioTrigger();
	}

	public void ThrowStopAudio()
	{
		StopAudioTrigger();
	}

	protected void PlayAudioTrigger()
	{
		if (audioIdList == null)
		{
			return;
		}

		Scene myScene = currentScene as Scene;
		if (myScene == null)
		{
			return;
		}

		string audioId = null;
		for (int i = 0; i < audioIdList.Length; i++)
		{
			audioId = audioIdList[i];

			if (!string.IsNullOrEmpty(audioId))
			{
				myScene.PlayAudio(audioId);
			}
		}
	}

	protected void StopAudioTrigger()
	{
		if (audioIdList == null)
		{
			return;
		}

		Scene myScene = currentScene as Scene;
		if (myScene == null)
		{
			return;
		}
		
		string audioId = null;
		for (int i = 0; i < audioIdList.Length; i++)
		{
			audioId = audioIdList[i];
			
			if (!string.IsNullOrEmpty(audioId))
			{
				myScene.StopAudio(audioId);
			}
		}
	}
}
