using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list whose elements, children of content, are recycled: once the first element has left the view and the last one
/// shows its far edge, the first moves after the last (and the other way round), so the list never ends.
/// </summary>
public class InfiniteScrollBase : MonoBehaviour
{
	public RectTransform content;
	public bool horizontal = true;
	public bool vertical;
	public float padding;

	protected List<RectTransform> _rectTransformList = new List<RectTransform>();
	protected int _minPivot;
	protected int _maxPivot;
	protected Vector3[] _coords = new Vector3[4];
	protected RectTransform _scrollRectTransform;
	protected Camera _camera;
	protected Vector3 _maxCoords;
	protected Vector3 _minCoords;
	protected float _scrollMinScreenCo;
	protected float _scrollMaxScreenCo;

	protected virtual void Start()
	{
		_scrollRectTransform = transform as RectTransform;
		Canvas canvas = GetComponentInParent<Canvas>();
		// Overlay canvases are in screen pixels already: no camera converts them.
		_camera = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
		InternalSetChildRectTransforms();
		if (_rectTransformList.Count > 0)
		{
			RepositionScrollElements();
		}
		Initialize();
	}

	protected virtual void Initialize()
	{
	}

	// The active children of content, in order, are the elements.
	public void InternalSetChildRectTransforms()
	{
		_rectTransformList.Clear();
		foreach (Transform child in content)
		{
			if (child.gameObject.activeSelf && child is RectTransform)
			{
				_rectTransformList.Add((RectTransform)child);
			}
		}
	}

	public void ClearInternalChildRectTransforms()
	{
		_rectTransformList.Clear();
	}

	// Lays the elements end to end from the content's lower edge (left, or bottom when vertical), padding apart.
	public virtual void RepositionScrollElements()
	{
		content.anchoredPosition = Vector2.zero;
		float pos = -Size(content) / 2 + padding;
		for (int i = 0; i < _rectTransformList.Count; i++)
		{
			RectTransform rt = _rectTransformList[i];
			float half = Size(rt) / 2;
			rt.anchoredPosition = vertical ? new Vector2(0f, pos + half) : new Vector2(pos + half, 0f);
			rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y, 0f);
			pos += 2 * half + padding;
		}
		_minPivot = 0;
		_maxPivot = _rectTransformList.Count - 1;
	}

	// The view's lower and upper edges on screen along the scroll axis.
	public virtual void SetScrollRectScreenCo()
	{
		ScreenRange(_scrollRectTransform, out _scrollMinScreenCo, out _scrollMaxScreenCo);
	}

	protected virtual void LateUpdate()
	{
		if (_rectTransformList.Count < 2 || _scrollRectTransform == null)
		{
			return;
		}
		SetScrollRectScreenCo();
		float minLow, minHigh, maxLow, maxHigh;
		ScreenRange(_rectTransformList[_minPivot], out minLow, out minHigh);
		ScreenRange(_rectTransformList[_maxPivot], out maxLow, out maxHigh);
		if (minHigh < _scrollMinScreenCo && maxHigh <= _scrollMaxScreenCo)
		{
			SwapMinMax();
		}
		else if (maxLow > _scrollMaxScreenCo && minLow >= _scrollMinScreenCo)
		{
			SwapMaxMin();
		}
	}

	// The first element moves after the last one and becomes the last.
	protected virtual void SwapMinMax()
	{
		RectTransform first = _rectTransformList[_minPivot];
		RectTransform last = _rectTransformList[_maxPivot];
		Place(first, last, Size(last) / 2 + padding + Size(first) / 2);
		_maxPivot = _minPivot;
		_minPivot = (_minPivot + 1) % _rectTransformList.Count;
	}

	// The last element moves before the first one and becomes the first.
	protected virtual void SwapMaxMin()
	{
		RectTransform first = _rectTransformList[_minPivot];
		RectTransform last = _rectTransformList[_maxPivot];
		Place(last, first, -(Size(first) / 2 + padding + Size(last) / 2));
		_minPivot = _maxPivot;
		_maxPivot = (_maxPivot - 1 + _rectTransformList.Count) % _rectTransformList.Count;
	}

	private void Place(RectTransform moved, RectTransform next, float step)
	{
		Vector2 p = next.anchoredPosition;
		moved.anchoredPosition = vertical ? new Vector2(p.x, p.y + step) : new Vector2(p.x + step, p.y);
	}

	private float Size(RectTransform rt)
	{
		return vertical ? rt.rect.height : rt.rect.width;
	}

	private void ScreenRange(RectTransform rt, out float min, out float max)
	{
		rt.GetWorldCorners(_coords);
		RectTransformUtils.WorldToScreenCoordinates(_camera, _coords);
		RectTransformUtils.GetMinMaxCoordinates(_coords, ref _maxCoords, ref _minCoords);
		min = vertical ? _minCoords.y : _minCoords.x;
		max = vertical ? _maxCoords.y : _maxCoords.x;
	}
}
