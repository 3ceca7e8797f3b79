/*
 * Pairs a PuppetSkinZone value with the SpriteRenderer that draws it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PuppetSkinZoneConfig
{
    public PuppetSkinZone zone;
    public SpriteRenderer zoneRenderer;
}
