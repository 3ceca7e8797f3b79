/*
 * Runs the dress-up scene's scoring and intro audio. Init reads from the game config how many
 * distinct objects the scene needs, then schedules an optional intro sound. CheckObjectives awards
 * the scene's pending points once, when the unique count reaches that threshold, and GoHome passes
 * whether points were earned.
 */
using System.Collections;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class DressupScene : AppScene
{
	[RedNull]
	public DressupSetup setup;

	public float timeBeforeInitAudio;
	public string initAudioId = string.Empty;

	bool addedScenePoints;
	/// <summary>
	/// Default threshold, kept when no config manager is found or it returns a negative value.
	/// </summary>
	int actionCountForScenePoints = 5;
	int lastTotalActionCount;

	public override void Init ()
	{
		base.Init();

		/** GET GAME CONFIG FOR POINTS **/
		GetGameConfiguration();

		PlayInitAudio();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		setup = null;
	}

	void GetGameConfiguration()
	{
		GameConfigManager gameConfigManager = SingletonGameObject<GameManager>.Instance.GameConfigManager as GameConfigManager;

		if (gameConfigManager == null)
		{
			Debug.LogWarning (string.Format("[DressUpScene] GameConfigManager == NULLs - Using {0} as ActionsPerScene", actionCountForScenePoints));
		}
		else 
		{
			int actionPerScene = gameConfigManager.GetNumberOfObjectsPerScene(sceneName);
			// Only negative values are rejected; a value of 0 means the first CheckObjectives call
			// awards points.
			if (actionPerScene < 0)
				Debug.LogWarning (string.Format("[DressUpScene] GameConfigManager return {0} as ActionsPerScene - Using {1}", actionPerScene, actionCountForScenePoints));
			else
				actionCountForScenePoints = actionPerScene;
		}
	}
	
	void PlayInitAudio()
	{
		if (!string.IsNullOrEmpty (initAudioId))
			StartCoroutine (_PlayInitAudioCor ());
	}

	IEnumerator _PlayInitAudioCor()
	{
		yield return new WaitForSeconds(timeBeforeInitAudio);
		PlayAudio(initAudioId);
	}

	/// <summary>
	/// Only uniqueActionCount is compared; with a threshold of 5, a unique count of 4 does nothing,
	/// 5 adds points, and later calls do nothing because addedScenePoints stays true.
	/// </summary>
	public void CheckObjectives(int totalActionCount, int uniqueActionCount)
	{
		if (!addedScenePoints)
		{
			if(uniqueActionCount >= actionCountForScenePoints)
			{
				GetUserDataController ();
				userDataController.AddUserPendingPoints (sceneName);

				AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);

				addedScenePoints = true;
			}
		}
	}

	public override void GoHome ()
	{
		// Ignores further home requests once one is under way.
		if (goingHome)
			return;

		// Passes timeGoHome cast to an int, minus one.
		SingletonGameObject<AdsManager>.Instance.OnSceneEvent(sceneName, (int)timeGoHome -1, true);
		StartCoroutine(_GoHome(addedScenePoints));
	}
}
