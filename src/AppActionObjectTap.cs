/*
 * Decides whether a pointer press and release on an object counts as a tap. Depending on the mode,
 * the tap may be checked by press duration, by how far the object moved in the viewport, or by
 * both. An accepted tap is passed to the AppActionObjectController only if the controller allows
 * this object to be tapped. Movement is measured on the object itself, so a tap that also scrolled
 * its container can be rejected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.CYNORIX.GameManagerFramework;

public class AppActionObjectTap : ActionObjectTap 
{
	public enum Direction
	{
		HORIZONTAL,
		VERTICAL
	}

	public enum TypeOfBehavoir
	{
		NONE,
		TIME,
		PIXELS,
		MIX
	}
	
	public TypeOfBehavoir typeOfValidation;
	public Direction scrollDirection;

    /// <summary>
    /// A fraction of the viewport, because both positions are in viewport space (0 to 1).
    /// </summary>
    [Range(0, 1)]
    public float maxPercentagePixelsMove = 1;

    private Vector3 initTouchPosition;
    
	private GameObject _objectCamera;
	private Camera _camera;
	private float _ratioPercentageScreen;

	protected override void Start ()
	{
		base.Start ();
		// Needs a GameObject tagged as main camera with a Camera component; it is used for every
		// position check.
		_objectCamera = GameObject.FindGameObjectWithTag(Tags.MAINCAMERA);
		_camera = _objectCamera.GetComponent<Camera>();
	}

	protected override void DoTap ()
	{
		AppActionObjectController appManager = manager as AppActionObjectController;
		if(appManager.IsActionObjectAllowed2Tap(this))
		{
			appManager.DoTapWithActionObject(this);
		}
	}

	/// <summary>
	/// Skips press validation, but the controller's permission check in DoTap still applies.
	/// </summary>
	public virtual void ForceTap()
	{
		DoTap ();
	}

	#region overriden methods
	
	protected override void OnPointerDownHandler (PointerEventData eventData)
	{
		_time = Time.realtimeSinceStartup;
		state = ActionObjectTapState.POTENTIAL_TAP;
        // Records the object's own viewport position, not the pointer's, so later comparisons
        // measure how far the object was moved.
        initTouchPosition = _camera.WorldToViewportPoint(transform.position);
	}

	protected override void OnPointerUpHandler (PointerEventData eventData)
	{
        // The state is reset before validating, so it is IDLE whichever mode runs and even if no
        // tap fires.
        state = ActionObjectTapState.IDLE;
        switch (typeOfValidation)
		{
            case TypeOfBehavoir.NONE:
                DoTap();
                break;
            case TypeOfBehavoir.TIME:
                DoTapWithTime();
                break;
            case TypeOfBehavoir.PIXELS:
                DoTapWithPixels(eventData);
                break;
            case TypeOfBehavoir.MIX:
                DoTapMix(eventData);
                break;
        }
	}

    /// <summary>
    /// Returns the absolute viewport displacement along the scroll axis. As a side effect it sets
    /// the threshold: vertical multiplies by camera aspect, so 0.1 at 16:9 gives about 0.178.
    /// </summary>
    public float GetPositionDiference(PointerEventData eventData)
    {
        Vector3 positionDrop = _camera.WorldToViewportPoint(transform.position);
        float diference;
        if(scrollDirection == Direction.HORIZONTAL)
        {
            diference = initTouchPosition.x - positionDrop.x;
            _ratioPercentageScreen = maxPercentagePixelsMove;
        }
        else
        {
            diference = initTouchPosition.y - positionDrop.y;
            _ratioPercentageScreen = maxPercentagePixelsMove * _camera.aspect;
        }

        return Mathf.Abs(diference);
    }

	#endregion

	#region private methods

	private void DoTapWithTime()
	{
		if((Time.realtimeSinceStartup - _time) < maxDownTime)
		{
			DoTap();
		}
	}

	private void DoTapWithPixels(PointerEventData eventData)
	{
        // The left operand must run first because it sets _ratioPercentageScreen before the
        // comparison reads it.
        if (GetPositionDiference(eventData) < _ratioPercentageScreen)
		{
			DoTap();
		}
	}

	private void DoTapMix(PointerEventData eventData)
	{
        // Distance is checked first for the same reason, and both the distance and time limits
        // must pass.
        if (GetPositionDiference(eventData) < _ratioPercentageScreen && (Time.realtimeSinceStartup - _time) < maxDownTime)
		{
			DoTap();
		}
	}

	#endregion
}
