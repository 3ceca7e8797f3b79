/*
 * Draws the world-space bounding box of the attached 2D collider as a wire gizmo in a chosen
 * color, only while the component is enabled and _active is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Collider2D))]
public class Collider2DVisible : CustomMono
{
    Collider2D collider;
    public Color color = Color.white;

    void Start()
    {
        collider = GetComponent<Collider2D>();
        if (collider == null)
        {
            Debug.LogWarning("[Collider2DVisible] collider == NULL");
            enabled = false;
        }
    }

    void OnDrawGizmos()
    {
        // The collider is fetched again here in case gizmos are drawn before Start has cached it.
        if (collider == null)
        {
            collider = GetComponent<Collider2D>();
        }

        if (_active && enabled && collider != null)
        {
            Color prevColor = Gizmos.color;
            Gizmos.color = color;
            Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);
            Gizmos.color = prevColor;
        }
    }
}
