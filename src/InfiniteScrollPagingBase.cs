using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll of pages: the children of this object, gathered once on start.
/// </summary>
public class InfiniteScrollPagingBase : MonoBehaviour
{
	protected bool _initialized;
	protected List<RectTransform> _childRectTransformList = new List<RectTransform>();

	protected virtual void Start()
	{
		Initialize();
	}

	protected virtual void Initialize()
	{
		_childRectTransformList.Clear();
		foreach (Transform child in transform)
		{
			if (child is RectTransform)
			{
				_childRectTransformList.Add((RectTransform)child);
			}
		}
	}
}
