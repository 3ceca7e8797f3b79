/*
 * Makes an infinite scroll show sprites from a wrapping list on each element's Image. Initialize
 * and ReBuild assign sprites in element order, starting from sprite index zero. When the base
 * class swaps an element to the opposite end, both sprite pivots step one index with wraparound.
 * The moved element then gets the sprite for its new end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InfiniteScrollImageSwap : InfiniteScrollBase 
{
	public List<Sprite> spriteList;

	protected List<Image> _imageList;
	/// <summary>
	/// Sprite indices tracked for the min and max ends of the scroll, kept in step with the base
	/// class's element pivots.
	/// </summary>
	protected int _spriteMinPivot;
	protected int _spriteMaxPivot;

	protected override void Initialize()
	{
		base.Initialize();
		_spriteMinPivot = 0;
		_spriteMaxPivot = 0;
		_imageList = new List<Image>();
		for(int i = 0; i < _rectTransformList.Count; i++)
		{
			Image image = _rectTransformList[i].GetComponent<Image>();
			if(image != null)
			{
				_imageList.Add(image);
			}
		}

		if(_imageList.Count != _rectTransformList.Count)
		{
			Debug.LogWarning("[InfiniteScrollImageSwap] Did you forgot any Image in any Scroll element??");
		}

		if(spriteList == null)
		{
			Debug.LogWarning("[InfiniteScrollImageSwap] spriteList is NULL");
			return;
		}

		// Each element needs its own starting index, so a shorter list aborts before any sprite is
		// assigned and leaves both pivots at zero.
		if(spriteList.Count < _rectTransformList.Count)
		{
			Debug.LogWarning("[InfiniteScrollImageSwap] spriteList has less Images than RectTransform in Scroll");
			return;
		}

		for(int i = 0; i < _imageList.Count; i++)
		{
			_imageList[i].overrideSprite = spriteList[_spriteMaxPivot];
			_spriteMaxPivot++;
		}
		// The loop leaves the pivot one past the last assigned sprite; with three images it ends
		// at 3 and steps back to 2, the index on the last image.
		_spriteMaxPivot--;
	}

	public virtual void ReBuild()
	{
		if(spriteList == null)
		{
			Debug.LogWarning("[InfiniteScrollImageSwap] spriteList is NULL");
			return;
		}

		if(spriteList.Count < _imageList.Count)
		{
			Debug.LogWarning("[InfiniteScrollImageSwap] spriteList has less Sprites than Images in Scroll");
			return;
		}

		_spriteMinPivot = 0;
		_spriteMaxPivot = 0;
		for(int i = 0; i < _imageList.Count; i++)
		{
			_imageList[i].overrideSprite = spriteList[_spriteMaxPivot];
			_spriteMaxPivot++;
		}
		_spriteMaxPivot--;
	}

	protected virtual void _ReBuild()
	{

	}

	// INF SCROLL SWAP SYSTEM

	protected override void SwapMaxMin()
	{
		base.SwapMaxMin();

		// Both pivots move back one and wrap from -1 to the last index, so with five sprites 0
		// becomes 4.
		_spriteMaxPivot--;
		if(_spriteMaxPivot < 0)
		{
			_spriteMaxPivot = spriteList.Count-1;
		}
		_spriteMinPivot--;
		if(_spriteMinPivot < 0)
		{
			_spriteMinPivot = spriteList.Count-1;
		}
		_imageList[_minPivot].overrideSprite = spriteList[_spriteMinPivot];
	}
	
	protected override void SwapMinMax()
	{
		base.SwapMinMax();

		_spriteMaxPivot++;
		if(_spriteMaxPivot >= spriteList.Count)
		{
			_spriteMaxPivot = 0;
		}
		_spriteMinPivot++;
		if(_spriteMinPivot >= spriteList.Count)
		{
			_spriteMinPivot = 0;
		}
		// Only the element now at the max end is repainted; the other elements keep their sprites.
		_imageList[_maxPivot].overrideSprite = spriteList[_spriteMaxPivot];
	}
}
