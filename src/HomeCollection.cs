/*
 * Once HomeCollectionManager reports a non-empty final button list, this scene instantiates the
 * chosen template under prefabParentTransform and resets its anchored position and scale.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;

public class HomeCollection : AppScene
{
	public GameObject templatePrefab;
	public Transform prefabParentTransform;

	void Start()
	{
		StartCoroutine("ConfigurePrefab");
	}

	private IEnumerator ConfigurePrefab()
	{
		while ( SingletonGameObject<HomeCollectionManager>.Instance.GetFinalButtons().Count == 0)
		{
			yield return null;
		}

		templatePrefab = Instantiate(SingletonGameObject<HomeCollectionManager>.Instance.GetFinalTemplate()) as GameObject;
		// SetParent keeps the world position by default, so position and scale are reset after it.
		templatePrefab.transform.SetParent(prefabParentTransform);
		templatePrefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
		templatePrefab.transform.localScale = new Vector3(1,1,1);
	}
}
