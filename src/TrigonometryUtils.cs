/*
 * Angle tests of 2D vectors against direction flags, and a per-axis approximate comparison of 3D
 * vectors.
 */
using UnityEngine;

public static class TrigonometryUtils
{
    /// <summary>
    /// ALL short-circuits to true. Otherwise each flag set in dir is tested, and the method returns
    /// true if the unsigned angle in degrees between vec and that axis is within angleRange. For
    /// example, vec (1,1) with UP|RIGHT passes at 45 but fails at 30, since both angles are 45.
    /// </summary>
    public static bool IsV2InDirection2D(Vector2 vec, Direction2D dir, float angleRange)
    {
        if (dir == Direction2D.ALL)
        {
            return true;
        }
        if ((dir & Direction2D.UP) == Direction2D.UP && Vector2.Angle(Vector2.up, vec) <= angleRange)
        {
            return true;
        }
        if ((dir & Direction2D.DOWN) == Direction2D.DOWN && Vector2.Angle(-1 * Vector2.up, vec) <= angleRange)
        {
            return true;
        }
        if ((dir & Direction2D.LEFT) == Direction2D.LEFT && Vector2.Angle(-1 * Vector2.right, vec) <= angleRange)
        {
            return true;
        }
        if ((dir & Direction2D.RIGHT) == Direction2D.RIGHT && Vector2.Angle(Vector2.right, vec) <= angleRange)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Compares each axis separately with a strict less-than. So (0,0,0) and (0.09,0.09,0.09) match
    /// at the default 0.1 even though their distance is about 0.156, while a difference of exactly
    /// 0.1 on one axis does not.
    /// </summary>
    public static bool IsV3AproxV3(Vector3 vec1, Vector3 vec2, float threshold = 0.1f)
    {
        if (Mathf.Abs(vec1.x - vec2.x) < threshold && Mathf.Abs(vec1.y - vec2.y) < threshold && Mathf.Abs(vec1.z - vec2.z) < threshold)
        {
            return true;
        }
        return false;
    }
}
