/*
 * Lays out the scroll's child RectTransforms in a row or column and finds the scroll viewport's
 * screen-space extent along the scroll axis. SetScrollRectScreenCo projects the viewport corners
 * to screen space and keeps the min and max on the active axis. RepositionScrollElements resets
 * the content offset, packs the elements from the content's start with padding between them, and
 * resets the pivot range to span the whole list. Both methods branch on vertical, using y and
 * heights, or x and widths.
 */
using UnityEngine;

public class KidergartenScroll : InfiniteScrollBase
{
	#region Overrides
	
	public override void SetScrollRectScreenCo()
	{
		// Corners come back in world space, so they are converted with the scroll's camera before
		// the extremes are taken; only y is kept for vertical scrolling and only x for horizontal.
		_scrollRectTransform.GetWorldCorners ( _coords );
		RectTransformUtils.WorldToScreenCoordinates ( _camera, _coords  );
		RectTransformUtils.GetMinMaxCoordinates( _coords, ref _maxCoords, ref _minCoords);
		if ( vertical )
		{
			_scrollMinScreenCo = _minCoords.y;
			_scrollMaxScreenCo = _maxCoords.y;        
		}
		else
		{
			_scrollMinScreenCo = _minCoords.x;
			_scrollMaxScreenCo = _maxCoords.x;           
		}
	}
	
	public override void RepositionScrollElements()
	{
		float totalRectSize = 0f;
		// Content is reset to zero first, so curPos below takes its cross-axis coordinate of 0
		// from it.
		content.anchoredPosition = Vector2.zero;
		// Reposition elements inside the content so they are evenly placed
		Vector2 firstCoord = Vector2.zero;
		Vector2 curPos;
		
		if ( vertical )
		{
			for(int i=0;i<_rectTransformList.Count; i++)
				totalRectSize += _rectTransformList[i].rect.height;
			
			totalRectSize += padding * (_rectTransformList.Count - 1);
			
			// Example: content height 1000, padding 10, element heights 100 then 200 give a first
			// centre of -500+10+50 = -440 and a next centre of -440+50+100+10 = -280. The list
			// needs at least one element because index 0 is read.
			firstCoord.y = -1 * content.rect.height / 2 + padding;
			curPos = new Vector2(content.anchoredPosition.x, firstCoord.y +_rectTransformList[0].rect.height / 2 );
			
			
			for(int i=0;i<_rectTransformList.Count-1; i++)
			{
				_rectTransformList[i].anchoredPosition = curPos;
				// Keeps the x and y just set but forces local z to 0.
				_rectTransformList[i].localPosition = new Vector3(_rectTransformList[i].localPosition.x, _rectTransformList[i].localPosition.y, 0);
				
				curPos = new Vector2(curPos.x, curPos.y + (_rectTransformList[i].rect.height / 2 + _rectTransformList[i+1].rect.height / 2) +  padding);
			}
			_rectTransformList[_rectTransformList.Count-1].anchoredPosition = curPos;
			_rectTransformList[_rectTransformList.Count-1].localPosition = new Vector3(_rectTransformList[_rectTransformList.Count-1].localPosition.x, _rectTransformList[_rectTransformList.Count-1].localPosition.y, 0);
			
		}
		else
		{
			for(int i=0;i<_rectTransformList.Count; i++)
				totalRectSize += _rectTransformList[i].rect.width;
			
			totalRectSize += padding * (_rectTransformList.Count - 1);
			
			
			firstCoord.x = -1 * content.rect.width / 2 + padding;
			curPos = new Vector2(firstCoord.x + _rectTransformList[0].rect.width / 2 , content.anchoredPosition.y);
			
			for(int i=0;i<_rectTransformList.Count-1; i++)
			{
				_rectTransformList[i].anchoredPosition = curPos;
				_rectTransformList[i].localPosition = new Vector3(_rectTransformList[i].localPosition.x, _rectTransformList[i].localPosition.y, 0);
				
				curPos = new Vector2( curPos.x + (_rectTransformList[i].rect.width / 2 + _rectTransformList[i+1].rect.width / 2) + padding, curPos.y);
			}
			
			_rectTransformList[_rectTransformList.Count-1].anchoredPosition = curPos;
			_rectTransformList[_rectTransformList.Count-1].localPosition = new Vector3(_rectTransformList[_rectTransformList.Count-1].localPosition.x, _rectTransformList[_rectTransformList.Count-1].localPosition.y, 0);
			
		}
		
		// The pivot range now covers indices 0 to Count-1 in list order.
		_minPivot = 0;
		_maxPivot = _rectTransformList.Count-1;
		
	}	
	

	#endregion
}
