/*
 * Maps scene states to help group ids. Whenever the scene's current state changes, it stops the
 * help group of the old state and plays the group of the new one. The map is built once in Awake
 * from the serialized list, and Update compares state references every frame. Help is sent through
 * the HelpManager of the GameManager's current scene, so nothing plays or stops when that
 * singleton or scene is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

[System.Serializable]
public class GroupByStatusHelpConfiguration
{
	public string stateId;
	public string helpGroupId;
}

public class OnStatusChangeHelpTrigger : MonoBehaviour 
{
	public List<GroupByStatusHelpConfiguration> statusConfiguration; 
		
	private Scene scene;
	private SceneStateBase currentState; 
	
	private Dictionary<string, string> groupIdByStateIdDict = new Dictionary<string, string>();

	//-------------------------------------------------------------
	#region mono

	private void Awake()
	{
		scene = GetComponent<Scene>();

		if (statusConfiguration != null)
		{
			for (int i = 0; i < statusConfiguration.Count; i++)
			{
				GroupByStatusHelpConfiguration config = statusConfiguration[i];
				
				// Entries missing either id are skipped.
				if (!string.IsNullOrEmpty(config.stateId) && !string.IsNullOrEmpty(config.helpGroupId))
				{
					// If a stateId repeats, the first entry's group is kept and the later ones are
					// ignored.
					if (!groupIdByStateIdDict.ContainsKey(config.stateId))
					{
						groupIdByStateIdDict.Add(config.stateId, config.helpGroupId);
					}
				}
			}
		}
	}
	
	private void Update () 
	{
		// the scene has change his state
		if (currentState != scene.currentState)
		{
			// we stop the previous help
			if (currentState != null)
			{
				// The first change, from null, has no previous group to stop.
				StopHelpItemsByStateId(currentState.id);
			}
			
			// we play the new help
			PlayHelpItemsByStateId(scene.currentState.id);
			
			// Stored after the calls, so the next frame compares against the state just handled;
			// for example, a change from A to B stops A's group and plays B's, once.
			currentState = scene.currentState;
		}
	}

	#endregion
	//-------------------------------------------------------------
	
	protected void PlayHelpItemsByStateId(string stateId)
	{
		string gId = GetGroupId(stateId);
		
		if (!string.IsNullOrEmpty(gId))
		{
			PlayHelpItemsByGroupId(gId);
		}
	}
	
	protected void StopHelpItemsByStateId(string stateId)
	{
		string gId = GetGroupId(stateId);
		
		if (!string.IsNullOrEmpty(gId))
		{
			StopHelpItemsByGroupId(gId);
		}
	}

	protected void PlayHelpItemsByGroupId (string groupId)
	{
		if(string.IsNullOrEmpty(groupId)) return;

		HelpManager helpManager = GetHelpManager ();

		if (helpManager != null)
		{
			helpManager.PlayHelpGroup (groupId);
		}
	}
	
	protected void StopHelpItemsByGroupId (string groupId)
	{
		if(string.IsNullOrEmpty(groupId)) return;

		HelpManager helpManager = GetHelpManager ();

		if (helpManager != null)
		{
			helpManager.StopHelpGroup (groupId);
		}
	}

	protected virtual HelpManager GetHelpManager ()
	{
		if (SingletonGameObject<GameManager>.exists)
		{
			// This uses the GameManager's current scene, not the Scene component fetched in Awake.
			Scene scene = SingletonGameObject<GameManager>.Instance.currentScene as Scene;

			if (scene != null)
			{
				return scene.helpManager;
			}
		}

		return null;
	}

	private string GetGroupId(string stateId)
	{		
		string grId = null;
		
		// A null or empty id yields null, which the callers treat as having no group.
		if (string.IsNullOrEmpty(stateId)) return grId;
		
		// we get the associated group id
		groupIdByStateIdDict.TryGetValue(stateId, out grId);
		
		return grId;
	}
}
