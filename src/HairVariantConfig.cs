/*
 * Pairs a hair variant value with a scene object, serializable for Unity to store.
 */
using UnityEngine;

[System.Serializable]
public class HairVariantConfig
{
    public HairVariant hairVariant;
    public GameObject gameObject;
}
