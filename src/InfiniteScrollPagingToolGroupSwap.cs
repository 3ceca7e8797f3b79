/*
 * Tracks which page of a paging scroll is visible, taking the page nearest the main camera in the
 * XY plane. OnPageChange fires when that page changes. Initialize runs once, collecting
 * AOPageSetup components from the child elements. It then picks the starting page without raising
 * the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InfiniteScrollPagingToolGroupSwap : InfiniteScrollPagingBase 
{
	public delegate void OnVisiblePageChange(AOPageSetup page);
	public event OnVisiblePageChange OnPageChange;

	private List<AOPageSetup> _aoPageSetupList;

	public int pageVisiblePivot;
	protected int _pageMinPivot;
	protected int _pageMaxPivot;
	private int _lastPageVisiblePivot;

	protected override void Initialize()
	{
		if(_initialized)
			return;

		base.Initialize();

		_aoPageSetupList = new List<AOPageSetup>();
		for(int i = 0; i < _childRectTransformList.Count; i++)
		{
			AOPageSetup aPageSetup = _childRectTransformList[i].GetComponent<AOPageSetup>();
			if(aPageSetup == null)
			{
				Debug.LogWarning("[InfiniteScrollPagingToolGroupSwap] Did you forgot some AOPageSetup??");
			}
			else
			{
				// Children without the component are skipped, so list indexes, and thus
				// pageVisiblePivot, can differ from child positions.
				_aoPageSetupList.Add(aPageSetup);
			}
		}

		UpdatePageVisiblePivot(false);
		_initialized = true;
	}

	private void UpdatePageVisiblePivot(bool checkOnPageChange)
	{
		_lastPageVisiblePivot = pageVisiblePivot;

		// Z is dropped, so only the XY offset from the camera counts toward distance.
		Vector2 origin = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);

		float closestRange = float.PositiveInfinity;

		if(_aoPageSetupList != null && _aoPageSetupList.Count > 0)
		{
			for(int i = 0; i < _aoPageSetupList.Count; i++)
			{
				RectTransform rtOther = _aoPageSetupList[i].transform as RectTransform;

				Vector2 dest = new Vector2(rtOther.transform.position.x, rtOther.transform.position.y);
				
				float range = Vector2.Distance(dest, origin);

				// Strict less-than keeps the earliest page on a tie; with no pages the pivot keeps
				// its previous value.
				if(range < closestRange)
				{
					pageVisiblePivot = i;
					closestRange = range;
				}
			}
		}

		if(checkOnPageChange && _lastPageVisiblePivot != pageVisiblePivot && OnPageChange != null)
		{
			OnPageChange(GetVisibleAOPageSetup());
		}
	}

	public AOPageSetup GetVisibleAOPageSetup()
	{
		// Returns null when the pivot falls outside the collected pages.
		if(pageVisiblePivot >= 0 && pageVisiblePivot < _aoPageSetupList.Count)
			return _aoPageSetupList[pageVisiblePivot];

		return null;
	}
}
