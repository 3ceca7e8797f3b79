/*
 * On Start, collects into helpItems the GameObject of each active BasicHelpItem on searchingPlace
 * or its children, logging each name. Without searchingPlace it only logs a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManagerPerScene : CustomMono
{
	public GameObject searchingPlace;
	
	protected List<GameObject> helpItems = new List<GameObject>();

	protected override void Awake()
	{
		base.Awake();
	}

	void Start ()
	{
		if(searchingPlace != null)
		{
			BasicHelpItem[] items = searchingPlace.GetComponentsInChildren<BasicHelpItem>();
			if(items != null)
			{
				for(int i = 0; i < items.Length; i++)
				{
					if(items[i].GetComponent<BasicHelpItem>() != null)
					{
						helpItems.Add(items[i].gameObject);
						Debug.Log(items[i].name);
					}
				}
			}
		}
		else
		{
			Debug.LogWarning( string.Format("It needs Searching Place") );
		}
	}
}
