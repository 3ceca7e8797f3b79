/*
 * Shows a selection halo behind a tappable UI image. On first selection it clones its own
 * GameObject as a plain child copy and then grows its own rect by haloSize on each side. Its own
 * Image, optionally with a selected material, becomes the visible halo around the copy. Select and
 * Deselect then only toggle that Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppActionObjectTapSelectableHalo : AppActionObjectTap 
{
	/// <summary>
	/// Added on every side: a 100×50 rect with 15 becomes 130×80.
	/// </summary>
	public int haloSize = 15;
	
	public Material selectedMaterial;
	
	private Image selectImage;
	private RectTransform rectTransform;
	private GameObject child;

	private bool initialized = false;
	
    protected override void Awake()
    {
        base.Awake();
        rectTransform = transform as RectTransform;
        if (selectImage == null)
        {
		    selectImage = GetComponent<Image>();
        }
    }

	protected override void OnDestroy ()
	{
		if(child != null)
		{
			// The copy is a child, but it is destroyed explicitly so it never outlives this
			// component.
			Destroy(child);
		}
	}

	#region overriden methods

	public override void Select ()
	{
		base.Select ();
		if(!initialized)
		{
			// Setup is lazy, so the halo copy exists only after the first Select.
			Initialize();
		}
		if(selectImage!=null)
		{
			selectImage.enabled = true;
		}
	}

	public override void Deselect ()
	{
		base.Deselect ();
		// Before the first Select, the Image is left in whatever state the scene gave it.
		if(!initialized)
		{
			return;
		}
		if(selectImage!=null)
		{
			selectImage.enabled = false;
		}
	}
	
	#endregion
	
	#region private methods
	
	private void Initialize()
	{
		child = (GameObject) Instantiate(gameObject);
		AppActionObjectTapSelectableHalo selectHaloAosm = child.GetComponent<AppActionObjectTapSelectableHalo>();
		// The copy must not run halo logic, data or scroll forwarding itself. These Destroy calls
		// take effect at the end of the frame.
		Destroy(selectHaloAosm);
		AppDataBase ddb = child.GetComponent<AppDataBase>();
		if (ddb != null)
		{
			Destroy(ddb);
		}
		SendEvent2ScrollRect seScr = child.GetComponent<SendEvent2ScrollRect>();
		if (seScr != null)
		{
			Destroy(seScr);
		}
		// With worldPositionStays false the copy keeps its local layout. The copy is drawn after
		// its parent in the UI, so it sits on top of the enlarged image.
		child.transform.SetParent(transform,false);
		child.transform.position = transform.position;
		rectTransform.sizeDelta = new Vector2(rectTransform.rect.width + haloSize * 2, rectTransform.rect.height + haloSize * 2);
		if(selectedMaterial!=null)
		{
			selectImage.material = selectedMaterial;
		}
		initialized = true ;
	}
	
	#endregion
}
