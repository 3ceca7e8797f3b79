/*
 * Drags an object after the mouse and returns it home on release. Starting a drag from
 * POTENTIAL_DRAG records the start position and the grab offset. While follow is set, FixedUpdate
 * eases the object toward the mouse world point plus that offset. Release through OnMouseUp or the
 * end of the drag switches to comeback, and LateUpdate eases the object back until it is within
 * tolerance, then Reset snaps it home and clears the flags. Events report drag start, release,
 * target reached, end of comeback and reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObjectDragFollow : ActionObjectDrag {
	public delegate void OnTargetReachedDelegate(ActionObjectDragFollow actionObject);
	public delegate void OnBeginDragDelegate(ActionObjectDragFollow actionObject);
	public delegate void OnReleaseDelegate(ActionObjectDragFollow actionObject);
	public delegate void OnFinishComebackDelegate(ActionObjectDragFollow actionObject);
	public delegate void OnResetDelegate(ActionObjectDragFollow actionObject);

    public Vector3 Offset {
        get
        {
            return _offset;
        }
        set
        {
            // z is dropped so the offset never changes the object's depth.
            _offset = new Vector3(value.x, value.y, 0);
        }
    }

    public Vector3 InitPosition {
        get
        {
            return _initPosition;
        }
        set
        {
            _initPosition = value;
        }
    }

    public event ActionObjectDragFollow.OnTargetReachedDelegate OnTargetReached;
	public event ActionObjectDragFollow.OnBeginDragDelegate OnBeginDrag;
	public event ActionObjectDragFollow.OnReleaseDelegate OnRelease;
	public event ActionObjectDragFollow.OnFinishComebackDelegate OnFinishComeback;
	public event ActionObjectDragFollow.OnResetDelegate OnReset;

	[Debug]
	public bool follow;
	public Transform fixedOffsetPoint;
	private Vector3 _offset;
	private Vector3 target;
	
	/// <summary>
	/// Home position for the comeback, set at drag start or from outside through InitPosition.
	/// </summary>
	public Vector3 _initPosition;
	
	[Debug]
	public bool comeback;
	
	[Range(1,99)]
	public float damping = 15;
		
	/// <summary>
	/// Distance within which the target or the home position counts as reached.
	/// </summary>
	public float dragReachTargetTolerance = 2;


	protected override void Start() {
		base.Start();
		target = Vector3.zero;
		// An object whose follow flag is set before Start computes its offset and announces the
		// drag here.
		if (follow) {
			_offset = CalculateOffset();

			if (OnBeginDrag != null) {
				OnBeginDrag(this);
			}
		}		
	}

    protected override void OnBeginDragHandler(PointerEventData eventData)
    {
        if (state == ActionObjectDrag.ActionObjectDragState.POTENTIAL_DRAG)
        {
            follow = true;
            _initPosition = _transform.position;
            _offset = CalculateOffset();

            state = ActionObjectDrag.ActionObjectDragState.DRAG;


            if (OnBeginDrag != null)
            {
                OnBeginDrag(this);
            }
        }
    }

    public virtual void OnMouseUp() {
		if (state == ActionObjectDrag.ActionObjectDragState.DRAG) {
			state = ActionObjectDrag.ActionObjectDragState.END_DRAG;
			follow = false;
			comeback = true;
			
			if (OnRelease != null) {
				OnRelease(this);
			}
		}
	}

    protected override void OnEndDragHandler(PointerEventData eventData)
    {
        if (state == ActionObjectDrag.ActionObjectDragState.DRAG)
        {
            state = ActionObjectDrag.ActionObjectDragState.END_DRAG;
            follow = false;
            comeback = true;

            if (OnRelease != null)
            {
                OnRelease(this);
            }
        }
    }

    protected virtual void FixedUpdate() {
		if (_active && follow) {
			// Adding the offset keeps the grab point under the cursor; at drag start this target
			// equals the current position, so the object does not jump.
			target = Camera.main.ScreenToWorldPoint(Input.mousePosition) + _offset;
			target.z = _transform.position.z;
			           
            // Each step closes a fraction deltaTime × damping of the gap; with a 0.02 s step and
            // damping 15, that is 30% of the remaining distance.
            _transform.position = Vector3.Lerp(_transform.position, target, Time.deltaTime * damping);

			
			// OnTargetReached fires on every step the object stays within tolerance, not just
			// once.
			if (TrigonometryUtils.IsV3AproxV3(_transform.position, target, dragReachTargetTolerance)) {
				if (OnTargetReached != null) {
					OnTargetReached(this);
				}
			}
			
		}
	}	
	
	protected virtual void LateUpdate() {
		if (_active && comeback) {
			_transform.position = Vector3.Lerp(_transform.position, _initPosition, Time.deltaTime * damping);
			if (TrigonometryUtils.IsV3AproxV3(_transform.position, _initPosition, dragReachTargetTolerance)) {
				ComebackFinished();
				if (OnFinishComeback !=null) {
					OnFinishComeback(this);
				}
			}
		}
	}
	
	public virtual void ComebackFinished() {
		Reset();
	}

	public override void Reset () {
		// The object snaps to the start position only if a drag, follow or comeback was in
		// progress; otherwise only the flags are cleared, and OnReset fires either way.
		if (dragging || follow || comeback) {
			base.Reset();
			_transform.position = _initPosition;
		}
		comeback = false;
		follow = false;
		if (OnReset != null) {
			OnReset(this);
		}
	}
	
	private Vector3 CalculateOffset() {
		Vector3 offset;
		if (fixedOffsetPoint != null) {
			offset = _transform.position - fixedOffsetPoint.position;
		}else{
			// Without a fixed point, the offset is measured from the mouse's world position, with
			// z zeroed afterwards.
			offset = _transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		}
		offset.z = 0;
		return offset;
	}
}
