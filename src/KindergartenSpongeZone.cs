/*
 * Drag zone that also reacts to trigger colliders. While the zone is active, an allowed
 * ActionObject entering a trigger runs DoActionWithActionObject, and the exit and stay events
 * reach hooks that subclasses can override. SetActive also toggles the collider cached in Start.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class KindergartenSpongeZone : ActionZoneDrag {
    [Debug] public ActionObjectCollision _currentActionObject;

    protected Collider2D _collider;

    public virtual void Start()
    {
        // The collider is cached here, so SetActive must not be called before Start has run, or
        // _collider is still null.
        _collider = GetComponent<Collider2D>();
    }
    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
    }
    public override void DoAction()
    {
        base.DoAction();
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
		_collider.enabled = active;
    }

    //Para casos de dos colliders con isTrigger = true
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Events are ignored while inactive, and for colliders without an allowed ActionObject.
        if (_active)
        {
            ActionObject actionObj = collider.gameObject.GetComponent<ActionObject>();
            if (actionObj != null && IsAllowedActionObject(actionObj))
            {
                OnCollisionEnterHandler(actionObj);
            }
        }
    }
    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        if (_active)
        {
            ActionObject actionObj = collider.gameObject.GetComponent<ActionObject>();
            if (actionObj != null && IsAllowedActionObject(actionObj))
            {
                OnCollisionExitHandler(actionObj);
            }
        }
    }
    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        if (_active)
        {
            ActionObject actionObj = collider.gameObject.GetComponent<ActionObject>();
            if (actionObj != null && IsAllowedActionObject(actionObj))
            {
                OnCollisionStayHandler(actionObj);
            }
        }
    }

    /// <summary>
    /// Entering a trigger acts immediately, with no timing or drag check.
    /// </summary>
    protected virtual void OnCollisionEnterHandler(ActionObject actionObject)
    {
        DoActionWithActionObject(actionObject);
    }

    /// <summary>
    /// Empty hooks for subclasses.
    /// </summary>
    protected virtual void OnCollisionExitHandler(ActionObject actionObject)
    {
    }

    protected virtual void OnCollisionStayHandler(ActionObject actionObject)
    {
    }
}
