using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SetupGarment applies these lists in the order deactivate, activate, override, skins on, skins
/// off. Every listed zone must be configured, or nothing is applied.
/// </summary>
[System.Serializable]
public class GarmentConfigStatic : ToolConfigStatic
{
	// If true, the all the skin zones of the puppet will be activated
	public bool activateAllSkins;

	// List of Zones that will be modified on the Puppet
	public List<PuppetZoneModificationConfig>   zoneOverrideList    = new List<PuppetZoneModificationConfig>();
    
	// List of Zones that will be activated
    [PuppetZone]
	public List<string>                         zoneActivationList  = new List<string>();
    
	// List of Zones that will be deactivated
    [PuppetZone]
	public List<string>                         zoneDeactivateList  = new List<string>();
	
	// List of PuppetSkinZones that will be activated
    [PuppetZone]
	public List<string>                         skinActivationList  = new List<string>();
	
	// List of PuppetSkinZones that will be deactivated
    [PuppetZone]
	public List<string>                         skinDeactivationList= new List<string>();

}
