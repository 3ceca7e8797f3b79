/*
 * Adds app behaviour to draggable objects that collide with action zones. It plays drag and drop
 * sounds through the owning AppActionObjectController and tells the controller when dragging
 * starts or the object returns. On mouse release it can cancel the return to the start position.
 * It hides or shows the object together with its child images, and records analytics when an
 * action fires. Every method here assumes the manager is an AppActionObjectController, because
 * each `as` cast is used without a null check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;
using UnityEngine.UI;

public class AppActionObjectCollision : ActionObjectCollision
{
	public string audioIdDrag;
	public string audioIdDrop;
	public bool isInstantiateObject = false;
	public bool hasToComeback = true;
	/// <summary>
	/// When false, an object released over a zone stays where it was dropped instead of returning.
	/// </summary>
	public bool hasToComebackWhenCollide = true;
	public bool trackAnalyticsUsage = true;

	protected override void Start ()
	{
		base.Start ();
		// Clones from AppActionObjectInstantiate are put straight into the DRAG state and never
		// receive OnBeginDragHandler, so their drag sound is played here instead.
		if(isInstantiateObject)
		{
			PlayAudioDrag();
		}
	}

	#region overriden methods

	protected override void OnBeginDragHandler (PointerEventData eventData)
	{
		AppActionObjectController appManager = manager as AppActionObjectController;
		// The controller can veto the drag. The base handler may also leave the state other than
		// DRAG, and only a real DRAG notifies the controller and plays the sound.
		if(appManager.IsActionObjectAllowed2Drag(this))
		{
			base.OnBeginDragHandler (eventData);
			if(state == ActionObjectDrag.ActionObjectDragState.DRAG)
			{
				appManager.OnBeginDrag(this);
				PlayAudioDrag();
			}
		}
	}

	public override void OnMouseUp ()
	{
		base.OnMouseUp ();
		AppActionObjectController appManager = manager as AppActionObjectController;
		// Return is cancelled when returning is off entirely, or when returning after collision is
		// off and a zone was hit. Follow is stopped too, and the controller is told at once.
		if(!hasToComeback || (!hasToComebackWhenCollide && _lastActionZone!=null))
		{
			comeback = false;
			follow = false;
			appManager.OnComeback(this);
		}
		else if(_lastActionZone == null && state == ActionObjectDragState.END_DRAG)
		{
			PlayAudioDrop();
		}
	}

	public override void Reset ()
	{
		base.Reset ();
		AppActionObjectController appManager = manager as AppActionObjectController;
		appManager.OnComeback(this);
	}
	
	#endregion

	#region public methods

	public override void hideObject(ActionObjectDrag a)
	{
		base.hideObject (a);
		a.GetComponent<Image>().enabled = false;
		a.GetComponent<BoxCollider2D>().enabled = false;
		// GetComponentsInChildren also returns the object's own Image, so that Image is disabled
		// twice, which is harmless.
		Image[] images = a.GetComponentsInChildren<Image>();
		for(int i=0;i<images.Length;i++)
		{
			images[i].enabled = false;
		}
	}

	public override void showObject(ActionObjectDrag a)
	{
		base.showObject (a);
		a.GetComponent<Image>().enabled = true;
		a.GetComponent<BoxCollider2D>().enabled = true;
		Image[] images = a.GetComponentsInChildren<Image>();
		for(int i=0;i<images.Length;i++)
		{
			images[i].enabled = true;
		}
	}

	public void PlayAudioDrag()
	{
		AppActionObjectController appManager = manager as AppActionObjectController;
		appManager.PlayAudio(audioIdDrag);
	}

	public void PlayAudioDrop()
	{
		AppActionObjectController appManager = manager as AppActionObjectController;
		appManager.PlayAudio(audioIdDrop);
	}

	#endregion

	#region overriden methdos

	override protected void DoAction()
	{
		base.DoAction ();
		ManageAnalytics();
	}
	
	#endregion
	
	#region private methods
	
	private void ManageAnalytics()
	{
		if(!trackAnalyticsUsage)
		{
			return;
		}
		// The GameObject name is the default id, replaced by the AppDataBase id when that
		// component exists and has a non-empty id.
		string itemId = name;
		AppDataBase ddb = GetComponent<AppDataBase>();
		if(ddb != null && !string.IsNullOrEmpty(ddb.id))
		{
			itemId = ddb.id;
		}
		AnalyticsManager.GetInstance().TrackItemUsage(itemId);
	}
	
	#endregion
}
