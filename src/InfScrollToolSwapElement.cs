/*
 * Holds a scroll element's icon, action and selection highlight; SetSelected shows or hides the
 * highlight image when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfScrollToolSwapElement : MonoBehaviour 
{
	[RedNullAttribute]
	public Image iconImage;
	public Image selectionImage;

	[RedNullAttribute]
	public ActionObject actionObject;

	private bool isSelected;

	public void SetSelected(bool selected)
	{
		isSelected = selected;
		if(selectionImage != null)
			selectionImage.enabled = isSelected;
	}
}
