/*
 * Helpers over Vector3 point arrays: convert points to screen space with a camera, and find their
 * per-axis bounding box.
 */
using UnityEngine;

internal static class RectTransformUtils
{
    public static void GetMinMaxCoordinates( Vector3[] _coords, ref Vector3 _maxCoords, ref Vector3 _minCoords )
    {

        // Starting from the infinities lets the first point set every axis; an empty array leaves
        // max at negative infinity and min at positive infinity.
        _maxCoords.x = _maxCoords.y = _maxCoords.z = float.NegativeInfinity;
        _minCoords.x = _minCoords.y = _minCoords.z = float.PositiveInfinity;

        // Example: the points (1,5,0) and (3,2,0) give min (1,2,0) and max (3,5,0).
        for( int j = 0; j < _coords.Length; j++)
        {
            if( _coords[j].x < _minCoords.x)  {_minCoords.x = _coords[j].x;}
            if( _coords[j].y < _minCoords.y)  {_minCoords.y = _coords[j].y;}
            if( _coords[j].z < _minCoords.z)  {_minCoords.z = _coords[j].z;}
        }

        for( int j = 0; j < _coords.Length; j++)
        {
            if( _coords[j].x > _maxCoords.x)  {_maxCoords.x = _coords[j].x;}
            if( _coords[j].y > _maxCoords.y)  {_maxCoords.y = _coords[j].y;}
            if( _coords[j].z > _maxCoords.z)  {_maxCoords.z = _coords[j].z;}
        }
    }

    public static void WorldToScreenCoordinates( Camera _camera, Vector3[] _coords )
    {
        if( _camera != null )
        {
            for (int i = 0; i < _coords.Length; i++)
            {
                // Overwrites the array in place; a null camera leaves it unchanged.
                _coords[i] = _camera.WorldToScreenPoint( _coords[i] );
            }
        }
    }

}
