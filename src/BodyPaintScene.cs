using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// Make-up scene: starts its action zone; the scene points are given once, when enough distinct
/// objectives (completed zones, photo) are reached; the threshold comes from the game config.
/// </summary>
public class BodyPaintScene : AppScene
{
	[RedNull]
	public BodyPaintActionZone actionZone;

	// Kept when there is no config manager or it returns a negative value.
	int actionCountForScenePoints = 5;
	bool addedScenePoints;

	public override void Init()
	{
		base.Init();
		GameConfigManager config = GameManager.Instance.GameConfigManager as GameConfigManager;
		int configCount = config != null ? config.GetNumberOfObjectsPerScene(sceneName) : -1;
		if (configCount >= 0)
			actionCountForScenePoints = configCount;
		actionZone.Initialize();
	}

	public void CheckObjectives(int uniqueObjectiveCount, int totalObjectiveCount)
	{
		if (!addedScenePoints && uniqueObjectiveCount >= actionCountForScenePoints)
		{
			GetUserDataController();
			userDataController.AddUserPendingPoints(sceneName);
			AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
			addedScenePoints = true;
		}
	}
}
