/*
 * Describes a zone that accepts only listed action object types. It has methods to replace or
 * extend that list, plus empty action hooks that subclasses fill in.
 */
using UnityEngine;

public class ActionZone : CustomMono
{
	public ActionObjectType[] allowedActionObjects;

	public bool isFinished = false;

	/// <summary>
	/// actionObject must not be null, since its type is read directly.
	/// </summary>
	public virtual bool IsAllowedActionObject(ActionObject actionObject)
	{
		return allowedActionObjects.Contains(actionObject.type);
	}

	public virtual void SetAllowedActionObject(ActionObject ActionObjectType, bool reset)
	{
	}
	
	/// <summary>
	/// With reset, the list becomes just type. Otherwise the array grows by one and type goes into
	/// the new last slot, so duplicates are kept. The non-reset path needs allowedActionObjects to
	/// be non-null.
	/// </summary>
	public void SetAllowedActionObject(ActionObjectType type, bool reset)
	{
		if (reset)
		{
			allowedActionObjects = new ActionObjectType[1];
		}
		else
		{
			System.Array.Resize(ref allowedActionObjects, allowedActionObjects.Length + 1);
		}
		allowedActionObjects[allowedActionObjects.Length-1] = type;
	}
	
	/// <summary>
	/// With reset, the list becomes a copy of types; otherwise types are appended after the old
	/// entries. For example, 2 old entries plus 3 new ones gives 5, with the new ones at indices 2
	/// to 4.
	/// </summary>
	public void SetAllowedActionObjects(ActionObjectType[] types, bool reset)
	{
		int startIndex = 0;
		if (reset)
		{
			allowedActionObjects = new ActionObjectType[types.Length];
		}
		else
		{
			startIndex = allowedActionObjects.Length;
			System.Array.Resize(ref allowedActionObjects, allowedActionObjects.Length + types.Length);
		}
		for (int i=0; i<types.Length; i++)
		{
			allowedActionObjects[startIndex+i] = types[i];
		}
	}

	public virtual void SetActive(bool active)
	{
		_active = active;
	}

	public virtual void DoAction()
	{

	}

	public virtual void DoActionWithActionObject(ActionObject actionObject)
	{

	}
}
