/*
 * Fills one wardrobe item from its static config. It sets both images, copies the ids into the
 * data component, and sets the action object's type and selection materials.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Setup the item in the DressUpWardrobe
/// </summary>
public class WardrobePrefabSetup : CustomMono 
{
	//parameters
	[RedNull]
	public Image image;
	[RedNull]
	public Image imageSelection;
	[RedNull]
	public DataToolConfigStatic data;
	[RedNull]
	public ActionObject actionObject;
	
	public	void Setup(WardrobeConfigStatic config)
	{
		// All four references are checked before any assignment, so an item with a missing
		// reference is left untouched.
		if (image == null || imageSelection == null || data == null || actionObject == null)
		{
			Debug.LogWarning("[WardrobePrefabSetup] Wrong editor configuration!!");
			return;
		}
		
		image.sprite = config.sprite;
		imageSelection.sprite = config.spriteSelection;
		data.id = config.id;
		data.purchaseId = config.purchaseId;
		data.purchasePopupId = config.purchasePopupId;
		data.toolConfigStatic = config;
		// The type is read from the config just stored in data.toolConfigStatic.
		actionObject.type = data.toolConfigStatic.actionObjectType;
		DressupWardrobeActionObjectTap dressupWardrobe = actionObject as DressupWardrobeActionObjectTap;
		// The action object is cast to DressupWardrobeActionObjectTap to reach
		// SetSelectionMaterials.
		dressupWardrobe.SetSelectionMaterials(config.matSelected, config.matUnselected);
	}
	
}
