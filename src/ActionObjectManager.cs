/*
 * Keeps a list of action objects and makes one of them the selected object while deselecting the
 * rest. It can also find an object by the id on its DataBase component, and it forwards Reset to a
 * current object when one is held. Subclasses fill in Initialize and SetActionObjectsActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionObjectManager : CustomMono
{
	public ActionObject currentSelectedAO;

	[Debug]
	public List<ActionObject> actionObjects = new List<ActionObject>();
	protected ActionObject _currentActionObject = null;

	protected bool _initialized = false;

	protected virtual void Initialize()
	{

	}

	protected virtual void OnDestroy()
	{
		actionObjects.Clear();
		_currentActionObject = null;
	}

	/// <summary>
	/// Does nothing unless ob is in the list; otherwise one pass over the list selects ob and calls
	/// Deselect on every other entry.
	/// </summary>
	public virtual void Select(ActionObject ob)
	{
		if (actionObjects != null && actionObjects.Contains(ob))
		{
			for (int i=0; i<actionObjects.Count; i++)
			{
				if (actionObjects[i] == ob)
				{
					actionObjects[i].Select();
					currentSelectedAO = ob;
				}
				else
				{
					actionObjects[i].Deselect();
				}
			}
		}
	}

	public virtual void SetActive(bool active)
	{
		_active = active;
	}

	public virtual void SetActionObjectsActive(bool active)
	{

	}

	/// <summary>
	/// Returns the first entry whose DataBase id equals id. It returns null when no entry matches
	/// or the list is null; entries without a DataBase component are skipped.
	/// </summary>
	public ActionObject FindActioObject(string id)
	{
		ActionObject ao = null;

		if (actionObjects != null)
		{
			for (int i=0; i<actionObjects.Count; i++)
			{
				DataBase db = actionObjects[i].GetComponent<DataBase>();

				if (db != null && db.id == id)
				{
					ao = actionObjects[i];
					break;
				}
			}
		}

		return ao;
	}

	public virtual void Reset()
	{
		if (_currentActionObject != null)
		{
			_currentActionObject.Reset();
		}
	}
}
