using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PuppetSetup.SetupWardrobe applies garmentList in order, so later garments win on shared zones.
/// The selection sprite and materials are not read there.
/// </summary>
public class WardrobeConfigStatic : ToolConfigStatic 
{
    // The sprite to be used on the selected AOPage
    [RedNull]
    public Sprite               spriteSelection;
    
    // The material to be used on the selected AOPage
    [RedNull]
    public Material             matSelected;
    
    // The material to be used on any not selected AOPage
    [RedNull]
    public Material             matUnselected;

    // A list of all the clothes index to be shown with the wardrobe
    public List<GarmentConfigStatic> garmentList = new List<GarmentConfigStatic > ();

}
