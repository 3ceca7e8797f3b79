/*
 * Infinite scroll that can compute element sizes from the sprites in spriteList. Start runs the
 * base setup and then Initialize, which is empty here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteScrollToolSwap : InfiniteScrollBase
{
    public List<Sprite> spriteList;
    public bool rescaleRectBasedOnSprite;

    protected List<Image> _imageList;
    protected List<Material> _materialList;
    public List<ActionObject> _actionObjectList;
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
    /// Builds one size per sprite, keeping the first element's height (horizontal) or width
    /// (vertical) and scaling the other side by the sprite's width/height ratio. For example, a
    /// 40×20 sprite with a 60-high first element gives 120×60.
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
}
