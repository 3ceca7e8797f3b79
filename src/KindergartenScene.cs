/*
 * A scene that advances its state when a task flag is raised and swaps the tool scroll between
 * states. RebuildScroll looks up the state's prefab group. A coroutine then plays the scroll's Out
 * animation to its end, rebuilds the list and switches the rooms animator for Bathroom or Room. It
 * plays EntryUp with the buttons disabled while the swap runs.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class KindergartenScene : AppScene
{
	[RedNull]
	public AppActionObjectController ScrollManager;
	
	private PrefabGroupConfig lista;

	public Animator scrollContent;

	public SceneSetup setupScene;

	public bool actionZoneFinish = false;

	public Animator rooms;
	
	void Update()
	{
		if(actionZoneFinish)
		{
			currentState.UpdateState();
			actionZoneFinish = false;
		}
	}


	public void RebuildScroll (string state)
	{
		lista = null;
		lista = setupScene.prefabGroupConfig.GetPrefabGroup (state);

		StartCoroutine ("_RebuildScroll", state);
		
	}

	public IEnumerator _RebuildScroll (string state)
	{
		DeactivateButtons();
		scrollContent.enabled = true;
		scrollContent.Play("Out", 0);
		yield return StartCoroutine(scrollContent.WhilePlaying("Out"));
		scrollContent.enabled = false;

		ScrollManager.RebuildScroll (lista.prefabList);
		scrollContent.enabled  = true;
		if(state == "Bathroom" || state == "Room"){
			rooms.Play(state);
		}
		scrollContent.Play("EntryUp", 0);
		ActivateButtons();

	}

	public override void WinGame()
	{
		// goingHome makes repeat calls return early.
		if (goingHome) {
			return;
		}
		SetupAudioOnSceneEnd();
		StartCoroutine(_GoHome(true));
	}
}
