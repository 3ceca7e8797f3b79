/*
 * Pairs a zone name string with the SpriteRenderer that draws it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PuppetZoneConfig
{
    [PuppetZone]
    public string zone;
    public SpriteRenderer zoneRenderer;
}
