/*
 * Decides whether a press and release on this object counts as a tap. A press records the real
 * time and this object's viewport position, then raises OnDown. A release, only while the
 * inherited _active flag is set, raises OnUp and then OnTap if the chosen validation passes: none,
 * a time limit, a movement limit, or both. Start must find the camera tagged as main before any
 * press, because both the press and the movement check use it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class TapReceiver : CustomMono, IPointerDownHandler, IPointerUpHandler
{
    #region Public Enums
    public enum TapState
    {
        IDLE = 0,
        POTENTIAL_TAP = 1,
        TAP = 2,
    };

    public enum TypeOfBehavoir
    {
        NONE = 0,
        TIME = 1,
        PIXELS = 2,
        MIX = 3
    }

    public enum Direction
    {
        HORIZONTAL = 0,
        VERTICAL = 1
    }
    #endregion

    #region Public Variables
    [Range(0, 5)]
    public float maxDownTime = 1.0f;
    [Range(0, 1)]
    public float maxPercentagePixelsMove = 1f;
    public bool useMaxDownTime;

    [Debug]
    public TapState state = TapState.IDLE;

    public TypeOfBehavoir typeOfValidation;

    public Direction scrollDirection;

    public UnityEngine.Events.UnityEvent OnDown;
    public UnityEngine.Events.UnityEvent OnTap;
    public UnityEngine.Events.UnityEvent OnUp;
    #endregion

    #region Private Variables
    private Vector3 initTouchPosition;
    private float _time;
    private GameObject _objectCamera;
    private Camera _camera;
    private float _ratioPercentageScreen;
    #endregion

    #region Awake Methods
    public void Start()
    {
        _objectCamera = GameObject.FindGameObjectWithTag(Tags.MAINCAMERA);
        _camera = _objectCamera.GetComponent<Camera>();
    }
    #endregion

    #region Public methods
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (_active)
        {
            OnPointerDownHandler(eventData);
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (_active)
        {
            OnPointerUpHandler(eventData);
        }
    }
    #endregion

    #region Update methods
    protected virtual void OnPointerDownHandler(PointerEventData eventData)
    {
        _time = Time.realtimeSinceStartup;
        state = TapState.POTENTIAL_TAP;
        // This is the object's own position, not the pointer's, so the movement check measures how
        // far the object itself moved while held, as inside a scroll view.
        initTouchPosition = _camera.WorldToViewportPoint(transform.position);
        OnDown.Invoke();
    }

    protected virtual void OnPointerUpHandler(PointerEventData eventData)
    {
        state = TapState.IDLE;
        OnUp.Invoke();
        switch(typeOfValidation)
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
    /// Returns the absolute shift, in viewport units, of this object along scrollDirection since
    /// the press. As a side effect it sets _ratioPercentageScreen, scaling the limit by the camera
    /// aspect for vertical scrolling, e.g. 0.2 × 1.5 = 0.3.
    /// </summary>
    public float GetPositionDiference()
    {
        var posDiff = 0.0f;
        Vector3 viewPosition = _camera.WorldToViewportPoint(transform.position);
        if(scrollDirection == Direction.HORIZONTAL)
        {
            posDiff = initTouchPosition.x - viewPosition.x;
            _ratioPercentageScreen = maxPercentagePixelsMove;
        }
        else
        {
            posDiff = initTouchPosition.y - viewPosition.y;
            _ratioPercentageScreen = maxPercentagePixelsMove * _camera.aspect;
        }
        return Mathf.Abs(posDiff);
    }

    private void DoTapWithTime()
    {
        // Example: with maxDownTime 1, a hold of 0.6 s of real time passes, while a hold of 1.2 s
        // gives no tap.
        if(Time.realtimeSinceStartup - _time < maxDownTime)
        {
            DoTap();
        }
    }

    private void DoTapWithPixels(PointerEventData eventData)
    {
        // GetPositionDiference is evaluated first in the comparison, so _ratioPercentageScreen is
        // refreshed before it is read. Example: horizontal, press at x 0.40, release at x 0.55,
        // difference 0.15 < 1, so the tap passes.
        if (GetPositionDiference() < _ratioPercentageScreen)
        {
            DoTap();
        }
    }

    private void DoTapMix(PointerEventData eventData)
    {
        if(GetPositionDiference() < _ratioPercentageScreen && Time.realtimeSinceStartup - _time < maxDownTime)
        {
            DoTap();
        }
    }

    protected virtual void DoTap()
    {
        OnTap.Invoke();
    }
    #endregion
}
