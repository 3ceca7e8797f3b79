/*
 * Randomizes each baby's look at start. Start draws one index per baby within the range of skins.
 * It uses that index for the skin material and to index every matching list of iris sprites, brow
 * materials, lash sprites, hair base, tails and messy hair, and for the baby's
 * KindergartenHairController. All these lists must therefore hold at least skins.Count entries for
 * every draw to work. Each Set method writes one entry to every renderer in a list.
 */
using UnityEngine;
using System.Collections.Generic;


public class KindergartenBabyController : MonoBehaviour
{

    public GameObject chineseMaskBoy;
    public GameObject chineseMaskGirl;
    public GameObject regularMaskBoy;
    public GameObject regularMaskGirl;

    public SpriteRenderer eyeLashBoy;
    public SpriteRenderer eyeLashGirl;

    public SpriteRenderer hairBaseBoy;
    public SpriteRenderer hairBaseGirl;

    public int _randomNumberBoy = 0;
    public int _randomNumberGirl = 0;

    public KindergartenHairController girlHair;
    public KindergartenHairController boyHair;

    public List<Material> skins = new List<Material>();
    public List<SpriteRenderer> boySkin = new List<SpriteRenderer>();
    public List<SpriteRenderer> girlSkin = new List<SpriteRenderer>();

    public List<Sprite> eyesIris = new List<Sprite>();
    public List<SpriteRenderer> eyesIrisBoy = new List<SpriteRenderer>();
    public List<SpriteRenderer> eyesIrisGirl = new List<SpriteRenderer>();

    public List<Material> eyesBrown = new List<Material>();
    public List<SpriteRenderer> eyesBrownBoy = new List<SpriteRenderer>();
    public List<SpriteRenderer> eyesBrownGirl = new List<SpriteRenderer>();

    public List<Sprite> eyeLash = new List<Sprite>();

    public List<SpriteRenderer> hairBaseGirlTails = new List<SpriteRenderer>();

    public List<Sprite> hairBasedOnSkin = new List<Sprite>();

    public List<Sprite> tailsBasedOnSkin = new List<Sprite>();

    public List<Sprite> messyHairBasedOnSkin = new List<Sprite>();
    public List<SpriteRenderer> messyHairBoy = new List<SpriteRenderer>();
    public List<SpriteRenderer> messyHairgirl = new List<SpriteRenderer>();
   	
	public void Start ()
    {
        // Random.Range with ints excludes the maximum, so with three skins each draw is 0, 1 or 2;
        // the two babies draw independently and may match.
        _randomNumberGirl = UnityEngine.Random.Range(0,skins.Count);
        _randomNumberBoy = UnityEngine.Random.Range(0, skins.Count);

        CheckEyesMask(_randomNumberGirl, chineseMaskGirl, regularMaskGirl);
        SetEyesIris(_randomNumberGirl, eyesIrisGirl);
        SetEyesBrown(_randomNumberGirl, eyesBrownGirl);
        SetEyesLash(_randomNumberGirl, eyeLashGirl);
        SetSkin(skins[_randomNumberGirl], girlSkin);
        SetHairBase(_randomNumberGirl ,hairBaseGirl);
        // Tails are set only for the girl, because hairBaseGirlTails is the only tail list.
        SetTailsHair(_randomNumberGirl);
        SetMessiHair(_randomNumberGirl, messyHairgirl);
        girlHair.SetHairForBaby(_randomNumberGirl);

        CheckEyesMask(_randomNumberBoy, chineseMaskBoy, regularMaskBoy);
        SetEyesIris(_randomNumberBoy, eyesIrisBoy);
        SetEyesBrown(_randomNumberBoy, eyesBrownBoy);
        SetEyesLash(_randomNumberBoy, eyeLashBoy);
        SetSkin(skins[_randomNumberBoy], boySkin);
        SetHairBase(_randomNumberBoy, hairBaseBoy);
        SetMessiHair(_randomNumberBoy, messyHairBoy);
        boyHair.SetHairForBaby(_randomNumberBoy);
    }


    /// <summary>
    /// Every renderer in the list gets the same material; an empty list changes nothing.
    /// </summary>
    public void SetSkin(Material skinMaterial, List<SpriteRenderer> skin)
    {
        for (int i = 0; i < skin.Count; i++)
        {
            skin[i].material = skinMaterial;
        }
    }


    /// <summary>
    /// Index 2 shows the first mask object and hides the second, and every other index does the
    /// reverse, so exactly one of the pair is active.
    /// </summary>
    public void CheckEyesMask(int index, GameObject chinesseEyes, GameObject regularEyes)
    {
        if (index == 2)
        {
            chinesseEyes.SetActive(true);
            regularEyes.SetActive(false);
        }
        else
        {
            chinesseEyes.SetActive(false);
            regularEyes.SetActive(true);
        }

    }


    public void SetEyesIris(int index, List<SpriteRenderer> eyes)
    {
        for (int i = 0; i < eyes.Count; i++)
        {
            // Iris sprites come from the shared eyesIris list at the baby's skin index.
            eyes[i].sprite = eyesIris[index];
        }
    }

    public void SetEyesBrown(int index, List<SpriteRenderer> eyesBrowns)
    {
        for (int i = 0; i < eyesBrowns.Count; i++)
        {
            eyesBrowns[i].material = eyesBrown[index] ; 
        }
    }

    public void SetEyesLash(int index, SpriteRenderer eyesLashSprite)
    {

        // The lash sprite indexes eyeLash directly, so an index past its end throws
        // ArgumentOutOfRangeException.
        eyesLashSprite.sprite = eyeLash[index];
    }

    public void SetHairBase(int baseHairSpriteIndex, SpriteRenderer baseHair)
    {

        baseHair.sprite = hairBasedOnSkin[baseHairSpriteIndex];
    }

    /// <summary>
    /// Takes no renderer list: it always writes to hairBaseGirlTails.
    /// </summary>
    public void SetTailsHair(int tailsSpriteIndex)
    {

        for (int i = 0; i < hairBaseGirlTails.Count; i++)
        {
            hairBaseGirlTails[i].sprite = tailsBasedOnSkin[tailsSpriteIndex];

        }

    }

    public void SetMessiHair(int index, List<SpriteRenderer> messyHair)
    {
        for (int i = 0; i < messyHair.Count; i++)
        {
            messyHair[i].sprite = messyHairBasedOnSkin[index];

        }
    }
}
