using UnityEngine;

/// <summary>
/// Marks the root of a home collection template prefab (a layout with a given number of buttons).
/// </summary>
public class HomeCollectionPrefabTemplate : MonoBehaviour
{
}
