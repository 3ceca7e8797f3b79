using UnityEngine;
using System;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

[Serializable]
public class PrefabGroupConfig
{
	public string id;
	public List<GameObject> prefabList;
	/// <summary>
	/// Count is 0 when prefabList is null.
	/// </summary>
	public int Count {get {if (prefabList != null){ return prefabList.Count;} return 0;}}
}

// An object with a store of groups, each group can be of a set number of prefabs
// Facilitators:
// - Try to find a group
[Serializable]
public class PrefabGroupConfigList
{
	public List<PrefabGroupConfig> prefabGroupConfigList;

	/// <summary>
	/// Returns the first group whose id matches exactly, or null. prefabGroupConfigList must be
	/// non-null.
	/// </summary>
	public PrefabGroupConfig GetPrefabGroup(string id)
	{
		for (int i = 0; i < prefabGroupConfigList.Count; i++)
		{
			if (prefabGroupConfigList[i].id == id)
			{
				return prefabGroupConfigList[i];
			}
		}
		return null;
	}
}

// One scene: A Store of prefabs (objects) we can show/use
public class SceneSetup : CustomMono
{
	public PrefabGroupConfigList prefabGroupConfig;
	/// <summary>
	/// Controller whose scroll can be rebuilt from a group's prefabList.
	/// </summary>
	public AppActionObjectController scroll;
}
