// Stand-in for the Unity engine (no renderer): frustum planes and box-versus-planes tests.
using System;

namespace UnityEngine
{
    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);
        public static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
        {
            var planes = new Plane[6];
            CalculateFrustumPlanes(worldToProjectionMatrix, planes);
            return planes;
        }

        public static void CalculateFrustumPlanes(Matrix4x4 m, Plane[] planes)
        {
            if (planes == null) throw new ArgumentNullException(nameof(planes));
            if (planes.Length != 6) throw new ArgumentException("Planes array must be of length 6.", nameof(planes));
            Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
            planes[0] = Make(r3 + r0);
            planes[1] = Make(r3 - r0);
            planes[2] = Make(r3 + r1);
            planes[3] = Make(r3 - r1);
            planes[4] = Make(r3 + r2);
            planes[5] = Make(r3 - r2);
        }

        static Plane Make(Vector4 p)
        {
            float len = (float)Math.Sqrt(p.x * p.x + p.y * p.y + p.z * p.z);
            if (len == 0f) len = 1f;
            return new Plane { normal = new Vector3(p.x / len, p.y / len, p.z / len), distance = p.w / len };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (Vector3.Dot(n, c) + planes[i].distance + r < 0f) return false;
            }
            return true;
        }
    }
}
