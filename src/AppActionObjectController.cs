/*
 * Keeps a list of action objects shown in a scroll and coordinates dragging and tapping them. A
 * drag is allowed only while no object is current; OnBeginDrag then switches the controller and
 * its scrolls off, SetPairCloneSource records a clone and hides its source, and OnComeback
 * destroys the dragged object, may show the source again and switches everything back on. A tap is
 * passed by DoTapWithActionObject to receiverActionZone. RebuildScroll replaces the list by
 * creating prefabs under the scroll content, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// App action object controller.
/// A) 1 pair of action objects (common in drag'n drop)
/// B) 1 scroll group of action objects (common in tap selection)
/// Optional) event/action scope
/// </summary>
public class AppActionObjectController : ActionObjectManager
{

	/// <summary>
	/// When set, the object being dragged is moved under this transform for the length of the drag;
	/// when null it keeps its parent.
	/// </summary>
	[RedNull]public Transform dragPlaceholder;
	[RedNull][Tooltip("Action Zone for Tap")]public ActionZone receiverActionZone;

	/// <summary>
	/// While this is non-null, IsActionObjectAllowed2Instantiate refuses.
	/// </summary>
	protected ActionObjectDrag _cloneActionObject;
	protected ActionObjectDrag _sourceActionObject;
		
	[RedNull]public InfiniteScrollBase scroll;		// Scroll that will be disabled on drags
	public RectTransform _scrollContent;	// Scroll group content (this content children are action objects)

	/// <summary>
	/// True for as long as _RebuildScroll is running.
	/// </summary>
	public bool rebuilding;

	/// <summary>
	/// Initialize replaces actionObjects with a new empty list, so objects listed before that stop
	/// being tracked without being destroyed.
	/// </summary>
	public bool clearActionObjectsOnStart = true;	
	public bool showSourceOnComeBack = true;

	public bool isTapped;

	public virtual void Start()
	{
		Initialize();
	}

	/// <summary>
	/// Guarded by _initialized, so the call from Start and the one from _RebuildScroll only run the
	/// setup once.
	/// </summary>
	public virtual void Initialize()
	{
		if (!_initialized)
		{
			base.Initialize();
			if (scroll != null)
			{
				_scrollContent = scroll.content;
			}

			if (clearActionObjectsOnStart)
			{
				actionObjects = new List<ActionObject>();
			}

			_initialized = true;
		}
	}

	protected override void OnDestroy()
	{
		ClearActionObjects();
		 
		base.OnDestroy();
	}
		
	/// <summary>
	/// Also toggles the scroll and resets and toggles each SendEvent2ScrollRect child, so nothing
	/// scrolls while a drag is running; the default GetComponentsInChildren overload only finds
	/// components on active objects.
	/// </summary>
	public override void SetActive(bool active)
	{
		base.SetActive(active);

		if (scroll)
		{
			scroll.enabled = active;
		}
			
		var scrolls = GetComponentsInChildren<SendEvent2ScrollRect>();
		for (int i = 0; i < scrolls.Length; i++)
		{
			scrolls[i].Reset();
			scrolls[i].enabled = active;
		}
	}

	public override void SetActionObjectsActive(bool active)
	{
		for (int i = 0; i < actionObjects.Count; i++)
		{
			if (actionObjects[i] != null)
			{
				actionObjects[i].SetActive(active);
			}
		}
	}		

	public virtual bool IsActionObjectAllowed2Drag(ActionObject actionObject)
	{
		if (_currentActionObject == null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Deactivates first so the scrolls stop before the object is taken over and reparented.
	/// </summary>
	public virtual void OnBeginDrag(ActionObject actionObject)
	{
		SetActive(false);

		_currentActionObject = actionObject;

		// Reparent
		if (dragPlaceholder != null)
		{
			_currentActionObject.CachedTransform.SetParent(dragPlaceholder);
		}
	}

	public virtual bool IsActionObjectAllowed2Instantiate(ActionObject actionObject)
	{
		if (_active && (_cloneActionObject == null))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A plain object brings its source back only when showSourceOnComeBack is set; a collision
	/// object also does so when it never collided. With showSourceOnComeBack false and
	/// HasCollisioned true the source stays hidden. Needs _sourceActionObject from
	/// SetPairCloneSource.
	/// </summary>
	public virtual void OnComeback(ActionObject actionObject)
	{
		var co = actionObject as ActionObjectCollision;
		if (co == null)
		{
			if (showSourceOnComeBack)
			{
				_sourceActionObject.showObject(_sourceActionObject);
			}
		}
		else
		{
			if (!co.HasCollisioned || showSourceOnComeBack)
			{
				_sourceActionObject.showObject(_sourceActionObject);
			}
		}

		Destroy(actionObject.gameObject);
		co = null;
		// Clearing the current object lets the next drag through IsActionObjectAllowed2Drag.
		_currentActionObject = null;
		SetActive(true);
	}		
		
	public virtual void SetPairCloneSource(ActionObjectDrag clone, ActionObjectDrag source)
	{
		_cloneActionObject = clone;
		_sourceActionObject = source;
		_sourceActionObject.hideObject(_sourceActionObject);

		if (scroll != null)
		{
			scroll.enabled = false;
		}
	}

	public override void Reset()
	{
		base.Reset();
		if (_cloneActionObject != null)
		{
			_cloneActionObject.Reset();
		}
	}

	public virtual bool IsActionObjectAllowed2Tap(ActionObject actionObject)
	{
		return _active;
	}

	/// <summary>
	/// With no receiver it only warns, and isTapped keeps its old value.
	/// </summary>
	public virtual void DoTapWithActionObject(ActionObject actionObject)
	{
		if (receiverActionZone == null)
		{
			Debug.LogWarning("[AppActionObjectController] receiverActionZone == NULL");
			return;
		}

		this.isTapped = true;
		receiverActionZone.DoActionWithActionObject(actionObject);
	}

	public virtual void RebuildScroll(List<GameObject> prefabList)
	{
		// Started by name, which is what lets StopCoroutine("_RebuildScroll") end it.
		StartCoroutine("_RebuildScroll",prefabList);
	}

	// Don't call this while rebuilding....

	protected IEnumerator _RebuildScroll(List<GameObject> prefabList)
	{
		rebuilding = true;
		scroll.enabled = false;

		Initialize();

		// Old objects are destroyed and the list emptied, so actionObjects[i] below is always the
		// object added in the same pass.
		ClearActionObjects();
		
		int i = 0;
		while (i < prefabList.Count)
		{
			var ob = Instantiate(prefabList[i]) as GameObject;
			var ao = ob.GetComponent<ActionObject>();
			actionObjects.Add(ao);
			ao.SetManager(this);
			
			var _rectt = ob.transform as RectTransform;
			// SetParent keeps world scale by default, which would change localScale; the saved
			// value is put back so each item keeps its prefab scale.
			var _scale = _rectt.transform.localScale;
			_rectt.SetParent(_scrollContent);
			_rectt.transform.localScale = _scale;

			actionObjects[i].gameObject.SetActive(false);
			// Items stay hidden and one is built per frame, so five prefabs take five frames
			// before any appears.
			yield return new WaitForEndOfFrame();
			i++;
		}

		for (int j = 0; j < actionObjects.Count; j++)
		{
			actionObjects[j].gameObject.SetActive(true);
		}

		scroll.enabled = true;
		// With all children active again the scroll re-reads its child rects before placing them.
		scroll.InternalSetChildRectTransforms();
		scroll.RepositionScrollElements();

		rebuilding = false;
	}

	protected void ClearActionObjects()
	{
		if (actionObjects != null)
		{
			for (int i = 0; i < actionObjects.Count; i++)
			{
				if (actionObjects[i] != null)
				{
					Destroy(actionObjects[i].gameObject);
				}
			}
			actionObjects.Clear();
		}
	}

	//! FACILITATORS
	public void PlayAudio(string id)
	{
		// Does nothing when the current scene is not an AppScene.
		AppScene appScene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
		if (appScene != null)
		{
			appScene.PlayAudio(id);
		}
	}
}
