/*
 * Lays out infinite-scroll elements in a row or a column, optionally resizing each one first to
 * match its sprite's aspect ratio. RepositionScrollElements drives the work: if rescaling is on,
 * it gathers each element's Image, derives sizes from the first element's rect and applies them.
 * It then places the elements centre to centre with padding between them. It uses
 * _rectTransformList, horizontal, content and padding from InfiniteScrollBase, and the list must
 * hold at least one element.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InfiniteScrollResizeBasedOnSprite : InfiniteScrollBase
{
    /// <summary>
    /// When true, each element's sizeDelta is overwritten with a sprite-derived size before layout.
    /// </summary>
    public bool rescaleRectBasedOnSprite;

    protected List<Vector2> _rectSizeList = new List<Vector2> ();
    protected List<Image> _imageList = new List<Image> ();

    /// <summary>
    /// Rebuilds _imageList in step with _rectTransformList; an element without an Image is logged
    /// and stored as null so indexes still line up.
    /// </summary>
    protected void UpdateInternalImageList ()
    {
        _imageList.Clear ();

        if (_rectTransformList != null && _rectTransformList.Count > 0) {

            for (int i = 0; i < _rectTransformList.Count; i++) {
                Image image = _rectTransformList[i].gameObject.GetComponent<Image> ();
                if (image == null) {
                    Debug.LogWarning ("[InfiniteScrollResizeBasedOnSprite] image == NULL");
                }
                _imageList.Add (image);
            }

        }
    }

    /// <summary>
    /// Every element keeps the first element's fixed side. In a horizontal list each takes its
    /// height, with width = height × sprite ratio; in a vertical list each takes its width, with
    /// height = width ÷ ratio. A 100×50 first element with sprites of 200×100 and 30×60 gives
    /// 100×50 and 25×50. An element with no Image or no sprite falls back to the first element's
    /// own ratio.
    /// </summary>
    protected void UpdateRectSizeListBasedOnSprite ()
    {
        _rectSizeList.Clear ();

        float ow = _rectTransformList[0].rect.width;
        float oh = _rectTransformList[0].rect.height;
        float originalRatio = ow / oh;

        float currentRatio = 0.0f;

        UpdateInternalImageList ();

        if (horizontal) {

            for (int i = 0; i < _imageList.Count; i++) {

                if (_imageList[i] != null && _imageList[i].sprite != null) {
                    currentRatio = _imageList[i].sprite.rect.width / _imageList[i].sprite.rect.height;
                } else {
                    currentRatio = originalRatio;
                }

                _rectSizeList.Add (new Vector2 (oh * currentRatio, oh));
            }
        } else {

            for (int i = 0; i < _imageList.Count; i++) {

                if (_imageList[i] != null && _imageList[i].sprite != null) {
                    currentRatio = _imageList[i].sprite.rect.width / _imageList[i].sprite.rect.height;
                } else {
                    currentRatio = originalRatio;
                }

                _rectSizeList.Add (new Vector2 (ow, ow / currentRatio));
            }
        }
    }

    /// <summary>
    /// Resets content to the origin, then steps each centre by half of each neighbour's size plus
    /// padding. With widths 100 and 25, padding 5 and content width 400, the first centre is
    /// -200+5+50 = -145 and the second is -145+50+12.5+5 = -77.5.
    /// </summary>
    public override void RepositionScrollElements ()
    {
        float total = 0.0f;

        content.anchoredPosition = Vector2.zero;

        Vector2 initialPos = Vector2.zero;
        Vector2 currentPos;

        if (rescaleRectBasedOnSprite) {
            UpdateRectSizeListBasedOnSprite ();

            for (int i = 0; i < _rectTransformList.Count; i++) {
                _rectTransformList[i].sizeDelta = _rectSizeList[i];
            }
        }

        if (horizontal) {
            for (int i = 0; i < _rectTransformList.Count; i++) {
                total += _rectTransformList[i].rect.width;
            }
            total += padding * (_rectTransformList.Count - 1);

            initialPos.x = -1.0f * content.rect.width / 2 + padding;

            currentPos = new Vector2 (initialPos.x + _rectTransformList[0].rect.width / 2, content.anchoredPosition.y);

            for (int i = 0; i < _rectTransformList.Count - 1; i++) {
                _rectTransformList[i].anchoredPosition = currentPos;
                // Zeroes only the local z so elements stay in the content's plane, keeping the x
                // and y just set through anchoredPosition.
                _rectTransformList[i].localPosition = new Vector3(_rectTransformList[i].localPosition.x, _rectTransformList[i].localPosition.y, 0.0f);
                currentPos = new Vector2 (currentPos.x + _rectTransformList[i].rect.width / 2 + _rectTransformList[i + 1].rect.width / 2 + padding, currentPos.y);
            }

            // The last element is placed after the loop because the loop body reads element i + 1.
            _rectTransformList[_rectTransformList.Count - 1].anchoredPosition = currentPos;
            _rectTransformList[_rectTransformList.Count - 1].localPosition = new Vector3(_rectTransformList[_rectTransformList.Count - 1].localPosition.x, _rectTransformList[_rectTransformList.Count - 1].localPosition.y, 0.0f);
        } else {
            for (int i = 0; i < _rectTransformList.Count; i++) {
                total += _rectTransformList[i].rect.height;
            }
            total += padding * (_rectTransformList.Count - 1);

            initialPos.y = -1.0f * content.rect.height / 2 + padding;

            currentPos = new Vector2 (content.anchoredPosition.x, initialPos.y + _rectTransformList[0].rect.height / 2);

            for (int i = 0; i < _rectTransformList.Count - 1; i++) {
                _rectTransformList[i].anchoredPosition = currentPos;
                _rectTransformList[i].localPosition = new Vector3(_rectTransformList[i].localPosition.x, _rectTransformList[i].localPosition.y, 0.0f);
                currentPos = new Vector2 (currentPos.x, currentPos.y + _rectTransformList[i].rect.height / 2 + _rectTransformList[i + 1].rect.height / 2 + padding);
            }

            _rectTransformList[_rectTransformList.Count - 1].anchoredPosition = currentPos;
            _rectTransformList[_rectTransformList.Count - 1].localPosition = new Vector3(_rectTransformList[_rectTransformList.Count - 1].localPosition.x, _rectTransformList[_rectTransformList.Count - 1].localPosition.y, 0.0f);
        }

        _minPivot = 0;
        _maxPivot = _rectTransformList.Count - 1;
    }
}
