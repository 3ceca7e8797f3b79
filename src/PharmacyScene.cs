/*
 * Drives the pharmacy scene. It reads its points threshold from the game config, awards pending
 * points once enough unique actions are reported, and rebuilds the item scroll with out and entry
 * animations. While actionZoneFinish is set, Update calls the current state's UpdateState, and the
 * pharmacy states clear that flag. GoHome passes whether points were awarded to the shared home
 * routine.
 */
using System.Collections;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class PharmacyScene : AppScene
{
    [RedNull]
    public AppActionObjectController ScrollManager;
    /// <summary>
    /// Prefab group chosen by RebuildScroll and read later by _RebuildScroll.
    /// </summary>
    private PrefabGroupConfig lista;
    public Animator scrollContent;

    public SceneSetup setupScene;

    public bool actionZoneFinish;

    // Configurable value from GameConfig
    public int actionCountForScenePoints = 5;    
    /// <summary>
    /// Keeps CheckObjectives from adding points more than once per scene.
    /// </summary>
    bool addedScenePoints = false;
    int lastTotalActionCount = 0;


    # region Unity methods override
    public override void Init()
    {
        base.Init();

        GetGameConfiguration();
    }

    private void Update()
    {
        if (actionZoneFinish)
        {
            currentState.UpdateState();
        }
    }
    
    #endregion

	/// <summary>
	/// A missing config or a negative count keeps the inspector default. Zero is accepted, so a
	/// configured 0 makes the first CheckObjectives call award points.
	/// </summary>
	private void GetGameConfiguration()
	{
		GameConfigManager config = (GameManager.Instance.GameConfigManager as GameConfigManager);
		if(null == config)
		{
			Debug.LogWarning(string.Format("[PharmacyScene] GameConfigManager == NULLs - Using {0} as ActionsPerScene", actionCountForScenePoints));
			return;
		}
		
		int configCount = config.GetNumberOfObjectsPerScene(sceneName);
		if(0 > configCount)
		{
			Debug.LogWarning(string.Format("[PharmacyScene] GameConfigManager return {0} as ActionsPerScene - Using {1}", configCount, actionCountForScenePoints));
			return;
		}
		
		actionCountForScenePoints = configCount;
	}
	
	public void CheckObjectives(int totalActionCount, int uniqueActionCount)
	{
		// Example: with a threshold of 5, counts 1 to 4 do nothing, and the fifth call awards
		// points and sets the guard.
		if(!addedScenePoints && uniqueActionCount >= actionCountForScenePoints)
		{
			GetUserDataController();
			userDataController.AddUserPendingPoints(sceneName);
			addedScenePoints = true;
			AnalyticsManager.GetInstance().TrackObjectiveCompleted(true);
		}
	}

    public void RebuildScroll(string state)
    {
        lista = null;
        lista = setupScene.prefabGroupConfig.GetPrefabGroup(state);
        StartCoroutine("_RebuildScroll");
    }

    public IEnumerator _RebuildScroll()
    {
        // Buttons stay off from here until scrollEntry reactivates them at the end of the entry
        // animations.
        DeactivateButtons();
        scrollContent.enabled = true;
        scrollContent.Play("Out", 0);
        yield return StartCoroutine(scrollContent.WhilePlaying("Out"));
        scrollContent.enabled = false;
        ScrollManager.RebuildScroll(lista.prefabList);
		StartCoroutine("scrollEntry");
    }

    public IEnumerator scrollEntry()
    {
        scrollContent.enabled = true;
        scrollContent.Play("EntryUp",0);
        yield return StartCoroutine(scrollContent.WhilePlaying("EntryUp"));
        scrollContent.Play("EntryDemo", 0);
        yield return StartCoroutine(scrollContent.WhilePlaying("EntryDemo"));
        yield return new WaitForSeconds(0.05f);
        scrollContent.enabled = false;
        ActivateButtons();
    }

    public override void GoHome()
    {
        // Returns early if a trip home is already under way, so repeated calls do not start it
        // again.
        if (goingHome)
            return;

        SetupAudioOnSceneEnd();
        SingletonGameObject<AdsManager>.Instance.OnSceneEvent(sceneName, (int)timeGoHome - 1, true);
        StartCoroutine(_GoHome(addedScenePoints));
    }
}
