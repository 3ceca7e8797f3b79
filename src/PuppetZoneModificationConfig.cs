using System;
using UnityEngine;

/// <summary>
/// The zone must exist in the puppet's clothing list, or the whole girl or garment setup is
/// skipped.
/// </summary>
[System.Serializable]
public class PuppetZoneModificationConfig
{
    // The zone type to be modified
    [PuppetZone]
    public string zone;

    // The sprite to be used on the modified zone, if sprite is NULL the zone won't be modified
    public Sprite sprite;

    // The material to be used with the sprite  
    public Material material;
}
