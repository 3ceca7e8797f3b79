using UnityEngine;

/// <summary>
/// Marks an object scaled to the world view; the photo session strips it from device captures.
/// </summary>
public class WorldScaler : MonoBehaviour
{
}
