/*
 * Holds a string id on a game object; ActionObjectManager matches it when searching for action
 * objects.
 */
using UnityEngine;

public class DataBase : CustomMono
{
	public string id = string.Empty;
}
