using UnityEngine;

/// <summary>
/// Draws the RectTransform outline as a gizmo, including in edit mode where Start may not have run.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class RectTransformVisible : MonoBehaviour
{
    private RectTransform _rectTransform;

    public Color color = Color.white;

    private Vector3[] _coords = new Vector3[4];

	Vector3 _minCoords;
	Vector3 _maxCoords;

    void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    void OnDrawGizmos()
    {
        if (_rectTransform == null)
        {
            // Lazy fetch because OnDrawGizmos can be called before Start in the editor.
            _rectTransform = GetComponent<RectTransform>();            
        }

        // remember color
        Color oldColor = Gizmos.color;

        // set our custom color
        Gizmos.color = color;

        // ask RectTransform for its corners in world space
        _rectTransform.GetWorldCorners(_coords);

        // get min/max coords out of 4 corners
		RectTransformUtils.GetMinMaxCoordinates(_coords, ref _maxCoords, ref _minCoords);
	
        // calculate width, height, and center position
        var center = (_minCoords + _maxCoords) / 2.0f;
        // Z size is zero, so the wire cube is a flat rectangle in the XY plane.
        var size = new Vector2((_maxCoords.x - _minCoords.x), (_maxCoords.y - _minCoords.y));

        // finally draw the rect
        Gizmos.DrawWireCube(center, size);

        // restore old color
        Gizmos.color = oldColor;
    }
}
