using System.Collections.Generic;
using UnityEngine;

// Scroll of pages: the children of content (this object when none is set), gathered once on start.
public class InfiniteScrollPagingBase : MonoBehaviour
{
	public RectTransform content;

	protected bool _initialized;
	protected List<RectTransform> _childRectTransformList = new List<RectTransform>();

	protected virtual void Start()
	{
		Initialize();
	}

	protected virtual void Initialize()
	{
		_childRectTransformList.Clear();
		foreach (Transform child in content != null ? content : transform)
		{
			if (child is RectTransform)
			{
				_childRectTransformList.Add((RectTransform)child);
			}
		}
	}
}
