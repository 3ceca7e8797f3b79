/*
 * Fills a garment scroll item from its config with the sprite, ids, config reference and action
 * object type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarmentPrefabSetup : CustomMono
{
	[RedNull] public Image image;
	[RedNull] public DataToolConfigStatic data;
	[RedNull] public ActionObject actionObject;

	public void Setup(GarmentConfigStatic config)
	{
		if (image == null || data == null || actionObject == null)
		{
			Debug.LogWarning("[GarmentPrefabSetup] Wrong editor configuration!!");
			return;
		}

		image.sprite = config.sprite;

		data.id = config.id;
		data.purchaseId = config.purchaseId;
		data.purchasePopupId = config.purchasePopupId;
		data.toolConfigStatic = config;

		// Reads the type back from the config just assigned, so the item's action type always
		// matches that config.
		actionObject.type = data.toolConfigStatic.actionObjectType;
	}
}
