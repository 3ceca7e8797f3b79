/*
 * Fills the prefab's button components with the final button data. A coroutine waits frame by
 * frame until HomeCollectionManager has a non-empty final button list. It then copies url and
 * scheme into each button and starts its image load, plus a promotion image load when one is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class ConfigureHomeCollectionPrefab : MonoBehaviour
{
	public HomeCollectionPrefabTemplate template;
	public List<HCConfigButton> buttonsData = new List<HCConfigButton>();
	public List<HomeCollectionButton> buttons = new List<HomeCollectionButton>();

	void Start()
	{
		StartCoroutine("ConfigureButtons");
	}

	private IEnumerator ConfigureButtons()
	{
		while ( SingletonGameObject<HomeCollectionManager>.Instance.GetFinalButtons().Count == 0)
		{
			yield return null;
		}

		buttonsData = SingletonGameObject<HomeCollectionManager>.Instance.GetFinalButtons();

		for (int i = 0; i < buttonsData.Count; i++)
		{
			// buttons must have at least as many entries as buttonsData, matched by index.
			buttons[i].url = buttonsData[i].url;
            buttons[i].scheme = buttonsData[i].scheme;
			buttons[i].gameObject.GetComponent<HomeCollectionButton>().LoadButtonImage(SingletonGameObject<HomeCollectionManager>.Instance.GetImagePathForButtonType(buttons[i].type) + buttonsData[i].image);
		    // Only an empty string skips the promotion image load.
		    if (buttonsData[i].promotionImage != string.Empty) {
		        buttons[i].gameObject.GetComponent<HomeCollectionButton>().LoadPromotionImage(SingletonGameObject<HomeCollectionManager>.Instance.GetImagePathForPromotion() + buttonsData[i].promotionImage);
		    }
		}
	}
}
