/*
 * Shows selection by swapping the Image's material: the selected material on Select, and none on
 * Deselect, so the default UI material is used again. Without an Image, nothing is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppActionObjectTapSelectableMaterial : AppActionObjectTap
{
	public Material selectedMaterial;
	
	private Image image;
	
	#region overriden methods
	
    protected override void Awake()
    {
        base.Awake();
		image = GetComponent<Image>();
    }
    
    public override void Select ()
	{
		base.Select ();
		if(image!=null)
		{
			image.material = selectedMaterial;	
		}
	}
	
	public override void Deselect ()
	{
		base.Deselect ();
		if(image!=null)
		{
			image.material = null;
		}
	}
	
	#endregion
}
