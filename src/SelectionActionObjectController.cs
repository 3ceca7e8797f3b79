/*
 * Manages a group of selectable action objects in which a tap selects one. Taps arrive through
 * DoTapWithActionObject, and subclasses can refuse them in IsActionObjectAllowed2Tap. Selecting
 * stores the object as current and deselects the others when exclusiveSelection is set. It can
 * also switch animator states, then raises OnSelectionChange and calls PersonConfirmed on the
 * confirmation control.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class SelectionActionObjectController : ActionObjectManager
{
    [Tooltip( "A selection automatically deselects all others" )]
    public bool exclusiveSelection = true;

    public bool animateObject;
    public string animatorStatePlay;
    public string animatorStateStop;

    public ConfirmationControl confirmationControl;

    /// <summary>
    /// Holds the animator found last, overwritten on every play or stop.
    /// </summary>
    private Animator animator;

    public bool selected;

    public UnityEvent OnSelectionChange;

    public virtual void Start() {}

    /// <summary>
    /// Override if some activity needs a special tap (only one tap example, see two tabs in PopupClientSelection).
    /// </summary>
    public virtual bool IsActionObjectAllowed2Tap( ActionObject actionObject )
    {
        return true;
    }

    public virtual void DoTapWithActionObject( ActionObject actionObject )
    {
        SelectActionObject( actionObject );
    }  

    /// <summary>
    /// Selects by position in actionObjects; an index out of range throws.
    /// </summary>
    public virtual void SelectActionObject( int index )
    {
        currentSelectedAO = actionObjects[index]; /* Obsolete - Need for PopupClientSelection */
        _currentActionObject = actionObjects[index];

        // Every object is deselected, including the one about to be selected, so it ends up the
        // only selected one. With animateObject, its stop state plays before its play state.
        if( exclusiveSelection )
        {
            for( int i = 0; i < actionObjects.Count; i++ )
            {
                actionObjects[i].Deselect();

                if( animateObject )
                {
                    DeactivateAnimation( actionObjects[i].gameObject );
                }
            }
        }

        actionObjects[index].Select();

        if( animateObject )
        {
            AnimatingObject( actionObjects[index].gameObject );
        }
        
        HandleOnChangeSelection();

        selected = true;
        confirmationControl.PersonConfirmed();
    }

    
    /// <summary>
    /// Searches the object and its parents for an Animator; objects without one are skipped without
    /// a message.
    /// </summary>
    public virtual void AnimatingObject( GameObject objectToAnimate )
    {
        animator = objectToAnimate.GetComponentInParent<Animator>();
        if( animator != null )
        {
            animator.Play(animatorStatePlay);
        }
    }
    
    public virtual void DeactivateAnimation( GameObject objectToDeactivateAnimation )
    {
        animator = objectToDeactivateAnimation.GetComponentInParent<Animator>();
        if( animator != null )
        {
            animator.Play(animatorStateStop);
        }
    }
    

    /// <summary>
    /// Same flow as the index overload; the object is selected even if it is not in actionObjects.
    /// </summary>
    public virtual void SelectActionObject( ActionObject actionObject )
    {
        currentSelectedAO = actionObject; /* Obsolete - Need for PopupClientSelection */
        _currentActionObject = actionObject;
        
        if( exclusiveSelection )
        {
            for( int i = 0; i < actionObjects.Count; i++ )
            {
                actionObjects[i].Deselect();  

                if( animateObject )
                {
                    DeactivateAnimation( actionObjects[i].gameObject );
                }
            }
        }

        actionObject.Select();  

        if( animateObject )
        {
            AnimatingObject( actionObject.gameObject);
        }
        
        HandleOnChangeSelection();
        selected = true;
        confirmationControl.PersonConfirmed();
    }

    public virtual SelectionActionObjectTap GetCurrentActionObject()
    {
        return _currentActionObject as SelectionActionObjectTap;
    }

    protected virtual void HandleOnChangeSelection()
    {
        OnSelectionChange.Invoke();
    }
}
