using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SetupGirl applies this config. Its skinMaterial becomes the material later garments reuse for
/// skin zones. A null skinMaterial leaves the skin materials unchanged.
/// </summary>
[System.Serializable]
public class GirlConfigStatic : ToolConfigStatic
{
	// The mateial to be used on all the PUPPET_SKINNED zones
	public Material                             skinMaterial;

	// List of Zones that will be modified on the Puppet
	public List<PuppetZoneModificationConfig>   zoneOverrideList;

	// List of Zones that will be deactivated
    [PuppetZone]
	public List<string>                         zoneDeactivateList;
	
	// If true, the all the skin zones of the puppet will be activated
	public bool                                 activateAllSkins;

	// List of PuppetSkinZones that will be activated
    [PuppetZone]
	public List<string>                         skinActivationList = new List<string>();
	
	// List of PuppetSkinZones that will be deactivated
    [PuppetZone]
	public List<string>                         skinDeactivationList = new List<string>();
}
