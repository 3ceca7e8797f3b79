/*
 * Marks a Collider2D as a painter or eraser point. Awake caches the collider and sets the
 * GameObject tag from type. Activate and Dectivate switch the collider on or off and raise the
 * matching event with this instance as the argument.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class PointPainter : MonoBehaviour
{
    public delegate void OnActivateDelegate(PointPainter pointPainter);

    public event OnActivateDelegate OnActivate;

    public delegate void OnDectivateDelegate(PointPainter pointPainter);

    public event OnDectivateDelegate OnDeactivate;

    public PointPainterType type;

    private Collider2D collider;

    void Awake()
    {
        collider = GetComponent<Collider2D>();

        // Any other type value keeps the existing tag.
        if (type == PointPainterType.PAITER)
        {
            tag = Tags.POINT_PAINTER;
        }
        else if (type == PointPainterType.ERASER)
        {
            tag = Tags.POINT_ERASER;
        }
    }

    public void Activate()
    {
        // The collider is switched before subscribers are notified, so they already see the new
        // state.
        collider.enabled = true;

        if (OnActivate != null)
        {
            OnActivate.Invoke(this);
        }
    }

    public void Dectivate()
    {
        collider.enabled = false;

        if (OnDeactivate != null)
        {
           OnDeactivate.Invoke(this);
        }
    }
}
