/*
 * Asset holding an id and a list of zone configurations like the database's.
 */
using System.Collections.Generic;
using UnityEngine;

public class MakeUpZonesToolConfig : ScriptableObject {
	public string id;
	public List<MakeUpZoneConfiguration> zonesConfiguration;
}
