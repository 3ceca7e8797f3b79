/*
 * Draws the attached camera's view volume as a scene-view gizmo in the chosen color, in the
 * camera's local space. Orthographic cameras get a wire box and perspective cameras a frustum. The
 * Gizmos color and matrix are saved first and restored at the end.
 */
using UnityEngine;
[RequireComponent(typeof (Camera))]
public class CameraFrustumGizmo : MonoBehaviour 
{
    public Color color;
 
    public virtual void OnDrawGizmos()
    {
        Color oldGizmosColor = Gizmos.color;
        Matrix4x4 oldGizmosTransform = Gizmos.matrix;

        Gizmos.color = color;
        // Scale is forced to one, so only the camera object's position and rotation affect the
        // drawn volume.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        if (GetComponent<Camera>().orthographic)
        {
            float size = GetComponent<Camera>().farClipPlane - GetComponent<Camera>().nearClipPlane;
            float center = (GetComponent<Camera>().farClipPlane + GetComponent<Camera>().nearClipPlane) * 0.5f;
            // The box spans the clip range along local z and the visible area across it. For
            // example, orthographicSize 5, aspect 1.6, near 1 and far 101 give a 16 x 10 x 100 box
            // centered at z 51.
            Gizmos.DrawWireCube(new Vector3(0, 0, center), new Vector3(GetComponent<Camera>().orthographicSize * 2 * GetComponent<Camera>().aspect, GetComponent<Camera>().orthographicSize * 2, size));
        }
        else
        {
            Gizmos.DrawFrustum(Vector3.zero, GetComponent<Camera>().fieldOfView, GetComponent<Camera>().farClipPlane, GetComponent<Camera>().nearClipPlane, GetComponent<Camera>().aspect);
        }

        Gizmos.matrix = oldGizmosTransform;
        Gizmos.color = oldGizmosColor;
    }
}
