/*
 * Fills a scroll with action objects built from defaultPrefab, either one per wardrobe config or
 * one per garment of a wardrobe, and passes taps on them to receiverActionZone. A tap acts only
 * while the garment scroll is idle, and only when it selects a different object or one whose type
 * is in ignoreForChangeAOTypeList; it then marks that wardrobe as selected. A drag may start only
 * when no object is current and the object's vertical span reaches inside the mask. Each rebuild
 * clears the old objects, parents the new ones under _scrollContent and then refreshes the
 * scroll's child list and positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DressupActionObjectController : AppActionObjectController
{

	/// <summary>
	/// Objects of these types reach the receiver even when they are tapped again while already
	/// selected.
	/// </summary>
	public List<ActionObjectType> ignoreForChangeAOTypeList;
	[RedNull] public GameObject defaultPrefab;
	public RectTransform mask;
	Vector3[] maskRectTransformWorldPosition;
	/// <summary>
	/// Refilled with the mask's four world corners on each isInsideYAxisOfMask call.
	/// </summary>
	Vector3[] maskCornersWorldoPosition;

	public bool IsIdle() { return _currentActionObject == null; }

	public override bool IsActionObjectAllowed2Drag(ActionObject actionObject)
	{
		if (_currentActionObject == null)
		{   
			// Only the vertical extent is checked, so an item scrolled fully above or below the
			// mask cannot be dragged.
			if(isInsideYAxisOfMask(actionObject.transform))
			return true;
		}
		
		
		return false;
	}
	
	public override void DoTapWithActionObject(ActionObject actionObject)
	{	
		if (receiverActionZone == null)
		{
			Debug.LogWarning("[AppActionObjectController] receiverActionZone == NULL");
			return;
		}

		DressupScene dressupScene = com.CYNORIX.GameManagerFramework.GameManager.Instance.currentScene as DressupScene;
		if(!dressupScene.setup.IsGarmentScrollIdle())
			return; 
		
		// Tapping the already selected object does nothing unless its type is listed in
		// ignoreForChangeAOTypeList.
		if(currentSelectedAO != actionObject || ignoreForChangeAOTypeList.Contains(actionObject.type))
		{
			currentSelectedAO = actionObject;
			SelectActiveWardrobe(actionObject);
			receiverActionZone.DoActionWithActionObject(actionObject);	
		}
		
	}

	public override void OnComeback(ActionObject actionObject)
	{
		_currentActionObject = null;
		if (dragPlaceholder != null)
		{
			// A returned object goes back under the scroll content only when a drag placeholder is
			// in use.
			actionObject.CachedTransform.SetParent(_scrollContent);
		}
		SetActive(true);
	}

	public virtual void RebuildWardrobesScroll(List<WardrobeConfigStatic> wardrobesConfig, int selected = 0)
	{
		Initialize();
		scroll.ClearInternalChildRectTransforms();
		ClearActionObjects();
		
		
		for (int i = 0; i < wardrobesConfig.Count; i++)
		{
			GameObject actionObjectSetup = Instantiate (defaultPrefab);
			
			ActionObject actionObject = actionObjectSetup.GetComponent<ActionObject> ();
			
			WardrobePrefabSetup wardrobeSetup = actionObjectSetup.GetComponent<WardrobePrefabSetup> ();
			
			wardrobeSetup.Setup (wardrobesConfig [i]);
			actionObjects.Add (actionObject);

			actionObject.SetManager(this);
			
			
			RectTransform t = actionObjectSetup.transform as RectTransform;
			
			// SetParent keeps the world transform by default and can therefore change localScale,
			// so the prefab's local scale is saved and put back afterwards.
			Vector3 auxScale = t.transform.localScale;
			t.SetParent (_scrollContent);
			t.transform.localScale = auxScale;
		}
		
		scroll.InternalSetChildRectTransforms();
		scroll.RepositionScrollElements();
		
		// selected must be a valid index, so an empty config list throws here.
		currentSelectedAO = actionObjects[selected];
	}

	public virtual void RebuildGarmentsScroll(WardrobeConfigStatic wardrobeConfig)
	{
		StartCoroutine("_RebuildGarmentsScroll", wardrobeConfig);
	}

	IEnumerator _RebuildGarmentsScroll(WardrobeConfigStatic wardrobeConfig)
	{
		Initialize();

		// The scroll stays disabled while its children are replaced and is enabled again before
		// its child list is rebuilt.
		scroll.enabled = false;

		ClearActionObjects();
		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < wardrobeConfig.garmentList.Count; i++)
		{
			GameObject actionObjectSetup = Instantiate (defaultPrefab);
			
			ActionObject actionObject = actionObjectSetup.GetComponent<ActionObject> ();
			
			GarmentPrefabSetup garmentSetup = actionObjectSetup.GetComponent<GarmentPrefabSetup> ();
			
			garmentSetup.Setup (wardrobeConfig.garmentList[i]);
			actionObjects.Add (actionObject);
			
			actionObject.SetManager(this);

			RectTransform t = actionObjectSetup.transform as RectTransform;
			
			Vector3 auxScale = t.transform.localScale;
			t.SetParent (_scrollContent);
			t.transform.localScale = auxScale;

			// New items stay inactive until every garment has been created, and the loop below
			// then activates them all together.
			actionObject.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < actionObjects.Count; i++)
		{
			actionObjects[i].gameObject.SetActive( true );
		}

		scroll.enabled = true;

		scroll.InternalSetChildRectTransforms();
		scroll.RepositionScrollElements();
	}

	public void SelectActiveWardrobe(ActionObject wardrobe)
	{
		DressupWardrobeActionObjectTap wardrobeTap = null;

		for (int i = 0; i < actionObjects.Count; i++)
		{
			wardrobeTap = actionObjects[i] as DressupWardrobeActionObjectTap;
			
			if (wardrobeTap != null)
			{
				wardrobeTap.SetSelectionActive(false);
			}
		}

		wardrobeTap = wardrobe as DressupWardrobeActionObjectTap;
		if (wardrobeTap != null)
		{
			wardrobeTap.SetSelectionActive(true);
		}
	}

	public void SelectActiveWardrobe(int index)
	{
		DressupWardrobeActionObjectTap wardrobeTap = null;
		
		for (int i = 0; i < actionObjects.Count; i++)
		{
			wardrobeTap = actionObjects[i] as DressupWardrobeActionObjectTap;
			
			if (wardrobeTap != null)
			{
				wardrobeTap.SetSelectionActive(false);
			}
		}
		// index must be a valid position in actionObjects.
		wardrobeTap = actionObjects[index] as DressupWardrobeActionObjectTap;
		if (wardrobeTap != null)
		{
			wardrobeTap.SetSelectionActive(true);
		}

	}

	public bool isInsideYAxisOfMask(Transform actionObject)
	{
		RectTransform actionRT = actionObject.gameObject.GetComponent<RectTransform>();
		
		Vector3[] actionWorldPosition = new Vector3[4];
		actionRT.GetWorldCorners(actionWorldPosition);
		
		maskCornersWorldoPosition = new Vector3[4];
		mask.GetWorldCorners(maskCornersWorldoPosition);

		float minYMask = GetMinYAsixsInWorldPosition(maskCornersWorldoPosition);
		float maxYMask =GetMaxYAsixsInWorldPosition(maskCornersWorldoPosition);
		
		float maxYAction = GetMaxYAsixsInWorldPosition(actionWorldPosition);
		float minYAction = GetMinYAsixsInWorldPosition(actionWorldPosition);


		return checkIfIsInsideBorders(maxYMask,minYMask,maxYAction, minYAction);
		
	}

	/// <summary>
	/// Returns true when either edge of the object lies strictly inside the border. With a border
	/// of 0..100, an object at 90..130 passes on its min of 90. An object at -50..150 covers the
	/// whole border but has neither edge inside, so it fails, and an object matching the border
	/// exactly also fails.
	/// </summary>
	public bool checkIfIsInsideBorders(float maxBorderY, float minBorderY, float maxObject, float minObject)
	{
		if(minObject > minBorderY && minObject < maxBorderY)
			return true;
		
		if(maxObject > minBorderY && maxObject < maxBorderY)
			return true;
		return false;
	}
	
	/// <summary>
	/// Needs at least one element; starts from the first y and keeps the largest.
	/// </summary>
	public float GetMaxYAsixsInWorldPosition(Vector3[] worldCordinates)
	{
		float maxYAsixs = worldCordinates[0].y;
		for(int i=0; i<worldCordinates.Length;i++)
		{
			if(worldCordinates[i].y > maxYAsixs)
				maxYAsixs = worldCordinates[i].y;
		}
		return maxYAsixs;
	}
	
	public float GetMinYAsixsInWorldPosition(Vector3[] worldCordinates)
	{
		float minYAsixs = worldCordinates[0].y;
		for(int i=0; i<worldCordinates.Length;i++)
		{
			if(worldCordinates[i].y < minYAsixs)
				minYAsixs = worldCordinates[i].y;
		}
		return minYAsixs;
	}
}
