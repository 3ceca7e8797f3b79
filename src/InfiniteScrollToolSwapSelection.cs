/*
 * Infinite scroll with the same sprite-ratio sizing as InfiniteScrollToolSwap that also marks one
 * element of _infScrollElements as selected. Start runs the base setup and then an empty
 * Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollToolSwapSelection : InfiniteScrollBase
{
    public List<Sprite> spriteList;
    public bool rescaleRectBasedOnSprite;

    [Debug]
    public List<InfScrollToolSwapElement> _infScrollElements;

    protected int _toolMinPivot;
    protected int _toolMaxPivot;
    public bool initializeOnStart = true;

    protected List<Vector2> _overrideRectSizeList = new List<Vector2>();

    public bool repositionOnRebuild = true;

    protected override void Start()
    {
        base.Start();
        Initialize();
    }

    protected override void Initialize()
    {
    }

    /// <summary>
    /// The sizes follow spriteList, not the element count, so this list can be longer or shorter
    /// than _rectTransformList.
    /// </summary>
    private void UpdateRectSizeListBasedOnSprite()
    {
        _overrideRectSizeList.Clear();

        float ow = _rectTransformList[0].rect.width;
        float oh = _rectTransformList[0].rect.height;

        float ratio = 0.0f;

        if (horizontal)
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                ratio = spriteList[i].rect.width / spriteList[i].rect.height;

                _overrideRectSizeList.Add(new Vector2(oh * ratio, oh));
            }
        }
        else
        {
            for (int i = 0; i < spriteList.Count; i++)
            {
                ratio = spriteList[i].rect.width / spriteList[i].rect.height;

                _overrideRectSizeList.Add(new Vector2(ow, ow / ratio));
            }
        }
    }

    /// <summary>
    /// Calls SetSelected on every element, passing true only for the one at index selected; an
    /// out-of-range index deselects all of them.
    /// </summary>
    public void SetSelected(int selected)
    {
        for (int i = 0; i < _infScrollElements.Count; i++)
        {
            _infScrollElements[i].SetSelected(i == selected);
        }
    }

    /// <summary>
    /// Matches by GameObject reference instead of index, so a GameObject that is not in the list
    /// deselects every element.
    /// </summary>
    public void SetSelected(GameObject _gameObject)
    {
        for (int i = 0; i < _infScrollElements.Count; i++)
        {
            _infScrollElements[i].SetSelected(_infScrollElements[i].gameObject == _gameObject);
        }
    }
}
