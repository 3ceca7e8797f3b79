using UnityEngine;

/// <summary>
/// Marks an object scaled to the screen automatically; the photo session strips it from device captures.
/// </summary>
public class AutomaticWorldScaler : MonoBehaviour
{
}
