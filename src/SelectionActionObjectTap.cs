/*
 * A selectable tap target. The serialized flag sets the starting selection, and a tap goes to the
 * manager's selection controller if that controller allows it. Select and Deselect toggle the
 * selection image and raise OnSelect or OnDeselect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectionActionObjectTap : ActionObjectTap
{
    public bool selected;

    [RedNull]
    public Image selectionImage;
    public ParticlesController particles;

    public UnityEvent OnSelect;
    public UnityEvent OnDeselect;

    /// <summary>
    /// Calling Select or Deselect at start brings the image and events in line with the serialized
    /// flag.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if( selected )
        {
            Select();
        }
        else
        {
            Deselect();
        }
    }

    /// <summary>
    /// This sint a tap! Only detect a input.
    /// </summary>
    protected override void DoTap()
    {
        // The manager is expected to be a SelectionActionObjectController, and that controller
        // decides whether the tap selects.
        SelectionActionObjectController controller = manager as SelectionActionObjectController;
        if( controller.IsActionObjectAllowed2Tap( this ) )
        {
            controller.DoTapWithActionObject( this );
        }
    }

    public override void Select()
    {
        base.Select();
        selected = true;

        if( selectionImage != null )
        {
            selectionImage.gameObject.SetActive( true );
        }

        OnSelect.Invoke();
    }

    public override void Deselect()
    {
        base.Deselect();
        selected = false;

        if( selectionImage != null )
        {
            selectionImage.gameObject.SetActive( false );
        }

        OnDeselect.Invoke();
    }
}
