/*
 * Static fields holding tag name strings for shared use.
 */
using UnityEngine;

public class Tags
{
    public static string POINT_PAINTER = "PointPainter";
    public static string POINT_ERASER = "PointEraser";
    public static string MAINCAMERA = "MainCamera";
}
