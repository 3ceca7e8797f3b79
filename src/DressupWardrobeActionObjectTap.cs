/*
 * Makes a wardrobe button show whether it is selected by swapping the material on its selection
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressupWardrobeActionObjectTap : AppActionObjectTap
{
	public Image selection;

	[Debug]
	public Material matSelected;

	[Debug]
	public Material matUnselected;

	protected override void DoTap()
	{
		base.DoTap();
	}

	public void SetSelectionMaterials(Material matSelected, Material matUnselected)
	{
		this.matSelected = matSelected;
		this.matUnselected = matUnselected;
	}

	public void SetSelectionActive(bool active)
	{
		// All three references must be set; otherwise it logs a warning and changes nothing. The
		// image is enabled before its material is set.
		if (selection == null || matSelected == null || matUnselected == null)
		{
			Debug.LogWarning("[DressupWardrobeActionObjectTap] Wrong configuration");
			return;
		}

		if (!selection.enabled)
			selection.enabled = true;
		
		selection.material = active ? matSelected : matUnselected;
	}
}
