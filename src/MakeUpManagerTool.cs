/*
 * Editor-side helper that sits on the same object as MakeUpManager and edits that manager's
 * database. It makes zone and component names and ids unique, seeds one configuration per zone,
 * and adds, updates or removes component configurations. It can also snapshot or swap the whole
 * zone list and switch debug and erase modes on the zones. MakeUpZoneTool calls CreateStructure
 * before CreateZonesConfiguration, so zone names are already unique when they become zoneIds.
 * Configurations are matched to scene zones by GameObject name when adding, and through the
 * manager's GetMakeUpZone when updating, removing or switching modes.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(MakeUpManager))]
public class MakeUpManagerTool : MonoBehaviour 
{

	/// <summary>
	/// GenerateMakeUpZone finds this name with GameObject.Find across the whole scene, so any
	/// active object with this name is reused as the parent for new zones.
	/// </summary>
	public const string MAKE_UP_ZONES_NAME = "Zones";

	public string configurationId;
	/// <summary>
	/// Read by MakeUpZoneTool.GetScriptablePath.
	/// </summary>
	public string scriptableObjectsPath;
	public string backupName;

	public MakeUpZonesToolConfig loadZonesConfig;

	/// <summary>
	/// Name given to the next zone from GenerateMakeUpZone; when empty, "MakeUpZone" is used.
	/// </summary>
	public string makeUpZoneName;

	private MakeUpManager makeUpManager;
	private GameObject zonesPlaceholder;

	/// <summary>
	/// Last value applied by SetDebugMode or SetEraseMode. A call that passes the value already
	/// stored returns at once, and Awake resets both flags to false.
	/// </summary>
	public bool currentDebugModeActivated;
	public bool currentEraseModeActivated;

	void Awake()
	{
		makeUpManager = GetComponent<MakeUpManager>();
		currentDebugModeActivated = false;
		currentEraseModeActivated = false;
	}

	/// <summary>
	/// Makes sibling names unique first, then gives painter and setter ids inside each zone. An
	/// empty or repeated id becomes "zoneName_objectName", with a number appended to a setter's id
	/// when that is already taken. Painters and setters share one id list
	/// per zone, so a setter whose id matches a painter's is renamed.
	/// </summary>
	public void CreateStructure()
	{
		// Only active objects are collected, because includeInactive defaults to false; this
		// object itself is included if it has a MakeUpZone.
		MakeUpZone[] makeUpZones = GetComponentsInChildren<MakeUpZone>();
		if (makeUpZones != null)
		{
			// Zone names must be distinct before this loop because they become the id prefix below
			// and later the zoneId that configurations are matched on.
			ConfigureNames(makeUpZones);

			for(int i = 0; i < makeUpZones.Length; i++)
			{
				MakeUpZone currentMakeUpZone = makeUpZones[i];

				// Check names in Zone's components
				MonoBehaviour[] componets = currentMakeUpZone.GetAllComponents();
				ConfigureNames(componets);
				// Check ids in Zone's components
				List<string> ids = new List<string>();

				// Check TexturePainter
				TexturePainter[] painters = currentMakeUpZone.GetPainterComponets();
				// The id list is created anew for each zone, so the same id may appear in two
				// different zones.
				if (painters != null)
				{
					for(int h = 0; h < painters.Length; h++)
					{
						TexturePainter painter = painters[h];
                        // Example: in zone "Lips", a painter on object "Brush" with an empty id
                        // becomes "Lips_Brush".
                        if (string.IsNullOrEmpty(painter.id) || ids.Contains(painter.id)) {
                            painter.id = currentMakeUpZone.gameObject.name + "_" + painter.gameObject.name;
						}
						ids.Add(painter.id);
					}
				}
				// Check TextureSetters
				TextureSetter[] setters = currentMakeUpZone.GetSetterComponets();
				if (setters != null)
				{
					for(int j = 0; j < setters.Length; j++)
					{
						TextureSetter setter = setters[j];
                        if (string.IsNullOrEmpty(setter.id) || ids.Contains(setter.id)) {
                            setter.id = currentMakeUpZone.gameObject.name + "_" + setter.gameObject.name;
                            string baseId = setter.id;
                            // Example: if "Lips_Brush" is taken, the loop tries "Lips_Brush1",
                            // then "Lips_Brush2", and so on until it finds an id not in the list.
                            for (int n = 1; ids.Contains(setter.id); n++) {
                                setter.id = baseId + n.ToString();
                            }
						}
						ids.Add(setter.id);
					}
				}
			}
		}
	}

	/// <summary>
	/// Seeds one empty configuration per active zone, using the zone name as zoneId. It does
	/// nothing when the database already holds any zone entry, so existing data is neither replaced
	/// nor added to.
	/// </summary>
	public void CreateZonesConfiguration()
	{
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		if (makeUpManager == null || makeUpManager.makeUpDatabase == null)
			return;

		// If there is a configutation avobbe the configuration didn't load
		if (makeUpManager.makeUpDatabase.zonesConfiguration != null && makeUpManager.makeUpDatabase.zonesConfiguration.Count > 0)
			return;

		MakeUpZone[] makeUpZones = GetComponentsInChildren<MakeUpZone>();
		if (makeUpZones != null)
		{
			for(int i = 0; i < makeUpZones.Length; i++)
			{
				MakeUpZone currentMakeUpZone = makeUpZones[i];

				MakeUpZoneConfiguration zoneConfig = new MakeUpZoneConfiguration();
				zoneConfig.zoneId = currentMakeUpZone.name;

				// The list is created only when at least one zone exists, so with no zones a null
				// list stays null.
				if (makeUpManager.makeUpDatabase.zonesConfiguration == null) {
					makeUpManager.makeUpDatabase.zonesConfiguration = new List<MakeUpZoneConfiguration>();
				}
				makeUpManager.makeUpDatabase.zonesConfiguration.Add(zoneConfig);
			}
		}
	}

	/// <summary>
	/// Returns true only when the entry was appended. The given object itself is stored, not a
	/// copy. Ids are checked against every zone, not only the target zone. A zone without a
	/// configuration gets a new one named after its GameObject.
	/// </summary>
	public bool AddConfigurationComponent(MakeUpZone zoneToApply, MakeUpComponentsConfiguration componentsConfiguration) {

		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();

		if (zoneToApply == null || makeUpManager == null || makeUpManager.makeUpDatabase == null || makeUpManager.makeUpDatabase.zonesConfiguration == null) {
			return false;
		}
		// An empty or null id is never reported as existing, so such an entry passes this check.
		if (ExistComponentsConfigurationId(componentsConfiguration.componetConfigId))
			return false;

		MakeUpZoneConfiguration zoneConfig = FindZoneConfigurationForMakeUpZone(zoneToApply);
		// If zone configutation didn't exist
		if (zoneConfig == null) {
			zoneConfig = new MakeUpZoneConfiguration();
			zoneConfig.zoneId = zoneToApply.name;
			makeUpManager.makeUpDatabase.zonesConfiguration.Add(zoneConfig);
		}
		if (zoneConfig.zoneComponentsConfig == null) {
			zoneConfig.zoneComponentsConfig = new List<MakeUpComponentsConfiguration>();
		}
		zoneConfig.zoneComponentsConfig.Add(componentsConfiguration);

		return true;
	}

	/// <summary>
	/// Finds the first zone configuration whose zoneId resolves to zoneToApply. It then gives the
	/// entry with the same id the caller's component list by reference, and the entry stays at its
	/// place in the list. Returns false when no zone or no entry matches.
	/// </summary>
	public bool UpdateConfigurationComponent(MakeUpZone zoneToApply, MakeUpComponentsConfiguration componentsConfiguration) {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();

		if (makeUpManager == null || makeUpManager.makeUpDatabase == null || makeUpManager.makeUpDatabase.zonesConfiguration == null) {
			return false;
		}

		bool done = false;
		for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
			MakeUpZoneConfiguration zoneConfig = makeUpManager.makeUpDatabase.zonesConfiguration [i];
			if (makeUpManager.GetMakeUpZone(zoneConfig.zoneId) == zoneToApply) {
				MakeUpComponentsConfiguration componentConfigId = FindComponentConfigurationIdInZoneConfiguration(zoneConfig, componentsConfiguration.componetConfigId);
				// Update the configuration component
				if (componentConfigId != null) {
					componentConfigId.componetConfigId = componentsConfiguration.componetConfigId;
					componentConfigId.componentsConfig = componentsConfiguration.componentsConfig;
                    done = true;
					break;
				}
				// The search ends at the first zone that resolves to zoneToApply, even when that
				// zone lacks the id.
				break;
			}
		}

		return done;
	}

	/// <summary>
	/// Same lookup as UpdateConfigurationComponent; the matching entry is removed by reference from
	/// that zone's list only.
	/// </summary>
	public bool RemoveConfigurationComponent(MakeUpZone zoneToApply, string componetConfigId) {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();

		if (makeUpManager == null || makeUpManager.makeUpDatabase == null || makeUpManager.makeUpDatabase.zonesConfiguration == null) {
			return false;
		}

		bool done = false;
		for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
			MakeUpZoneConfiguration zoneConfig = makeUpManager.makeUpDatabase.zonesConfiguration [i];
			if (makeUpManager.GetMakeUpZone(zoneConfig.zoneId) == zoneToApply) {
				MakeUpComponentsConfiguration componentConfigId = FindComponentConfigurationIdInZoneConfiguration(zoneConfig, componetConfigId);
				if (componentConfigId != null) {
					zoneConfig.zoneComponentsConfig.Remove(componentConfigId);
                    done = true;
					break;
				}
				break;
			}
		}

		return done;
	}

	/// <summary>
	/// Turns debug mode on for all configured zones, then asks the manager to apply the named
	/// configuration with null as its second argument.
	/// </summary>
	public void RunConfiguration(string configurationId) {
		SetDebugMode (true);
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		if (makeUpManager != null) {
			makeUpManager.ApplyComponentConfiguration (configurationId, null);
		}
	}

	/// <summary>
	/// True when any zone holds an entry with exactly this id. A null or empty id, or a missing
	/// zone list, gives false.
	/// </summary>
	public bool ExistComponentsConfigurationId(string componentsConfigurationId) {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		if (makeUpManager == null || makeUpManager.makeUpDatabase == null) {
			return false;
		}

		if (makeUpManager.makeUpDatabase.zonesConfiguration != null) {
			for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
				MakeUpZoneConfiguration zoneConfig = makeUpManager.makeUpDatabase.zonesConfiguration [i];
				if (ExistComponentConfigurationIdInZoneConfiguration (zoneConfig, componentsConfigurationId)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Empties the list in place, so the database keeps the same list object and anything holding
	/// that reference sees it empty.
	/// </summary>
	public void ClearZonesConguration() {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		if (makeUpManager == null || makeUpManager.makeUpDatabase == null){
			return;
		}
		if (makeUpManager.makeUpDatabase.zonesConfiguration != null) {
			makeUpManager.makeUpDatabase.zonesConfiguration.Clear ();
		}
	}

	/// <summary>
	/// Deep copy through Clone, so later edits to the database do not reach the copy. Returns null
	/// when there is no list, which differs from an empty copy.
	/// </summary>
	public List<MakeUpZoneConfiguration> CloneZonesConfiguration()
	{
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		if (makeUpManager == null || makeUpManager.makeUpDatabase == null || makeUpManager.makeUpDatabase.zonesConfiguration == null) {
			return null;
		}

		List<MakeUpZoneConfiguration> newConfig = new List<MakeUpZoneConfiguration> ();
		for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
			newConfig.Add (makeUpManager.makeUpDatabase.zonesConfiguration [i].Clone ());
		}

		return newConfig;
	}

	/// <summary>
	/// Stores the caller's list itself, so later changes to that list show up in the database. A
	/// list from CloneZonesConfiguration brings back that earlier state.
	/// </summary>
	public bool ChangeZonesConfiguration(List<MakeUpZoneConfiguration> zonesConfiguration)
	{
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		if (zonesConfiguration == null || makeUpManager == null || makeUpManager.makeUpDatabase == null) {
			return false;
		}

		makeUpManager.makeUpDatabase.zonesConfiguration = zonesConfiguration;

		return true;
	}

	/// <summary>
	/// Finds or creates the "Zones" parent under this object, then adds a new zone object to it.
	/// Adding MakeUpZoneTool also adds MakeUpZone through RequireComponent. The zone keeps the
	/// parent's x and y and is placed 5 units in front on z. Example: with this object at z 0, the
	/// zone ends up at z -5.
	/// </summary>
	public void GenerateMakeUpZone() {
		string name = "MakeUpZone";

		if (!string.IsNullOrEmpty (makeUpZoneName)) {
			name = makeUpZoneName;
		}

		zonesPlaceholder = GameObject.Find (MAKE_UP_ZONES_NAME);

		if (zonesPlaceholder == null) {
			zonesPlaceholder = new GameObject (MAKE_UP_ZONES_NAME);
			// A parent found by name is not moved under this object; only a newly created one is.
			zonesPlaceholder.transform.SetParent (transform);
		}

		{
			GameObject go = new GameObject (name);
			MakeUpZoneTool makeUpZoneTool = go.AddComponent<MakeUpZoneTool> ();
			// Passing false puts the zone at the parent's origin, so the x and y read on the next
			// line are the parent's world x and y.
			go.transform.SetParent (zonesPlaceholder.transform, false);
			go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y, this.transform.position.z - 5);
		}
	}

	/// <summary>
	/// Walks the configured zones, not the scene zones, and skips entries whose zoneId is null.
	/// </summary>
	public void SetDebugMode(bool debugMode) {
		if (currentDebugModeActivated == debugMode) {
			return;
		}

		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();

		if (makeUpManager == null) {
			return;
		}

		if (makeUpManager == null || makeUpManager.makeUpDatabase == null || makeUpManager.makeUpDatabase.zonesConfiguration == null) {
			return;
		}

		for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
			MakeUpZoneConfiguration zoneConfig = makeUpManager.makeUpDatabase.zonesConfiguration [i];
            if (zoneConfig.zoneId == null) {
                continue;
            }
			MakeUpZone makeUpZone = makeUpManager.GetMakeUpZone (zoneConfig.zoneId);

			makeUpZone.SetDebugMode (debugMode);
		}

		// The flag is stored only after the loop. If a guard above returns early, the old value
		// stays, and a later call with the same value tries again.
		currentDebugModeActivated = debugMode;
	}

	/// <summary>
	/// Same pattern as SetDebugMode, applied to erase mode.
	/// </summary>
	public void SetEraseMode(bool eraseMode) {
		if (currentEraseModeActivated == eraseMode) {
			return;
		}

		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();

		if (makeUpManager == null) {
			return;
		}

		if (makeUpManager == null || makeUpManager.makeUpDatabase == null || makeUpManager.makeUpDatabase.zonesConfiguration == null) {
			return;
		}

		for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
			MakeUpZoneConfiguration zoneConfig = makeUpManager.makeUpDatabase.zonesConfiguration [i];
            if (zoneConfig.zoneId == null) {
                continue;
            }
			MakeUpZone makeUpZone = makeUpManager.GetMakeUpZone (zoneConfig.zoneId);

			makeUpZone.SetEraseMode (eraseMode);
		}

		currentEraseModeActivated = eraseMode;
	}

	/// <summary>
	/// Relies on the MakeUpManager that RequireComponent keeps on this object.
	/// </summary>
	public MakeUpDatabase GetMakeUpDatabase() {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		return makeUpManager.makeUpDatabase;
	}

	public void SetMakeUpDatabase(MakeUpDatabase database) {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();
		makeUpManager.makeUpDatabase = database;
	}

	#region Privates

	/// <summary>
	/// Compares every pair of objects. Each duplicate of an earlier name gets its own array index
	/// appended, and because a component's name is its GameObject's name, the GameObject is
	/// renamed. Example: "Eye", "Eye", "Eye" become "Eye", "Eye1", "Eye2".
	/// </summary>
	void ConfigureNames(MonoBehaviour[] objects)
	{
		if (objects == null)
			return;

		for(int i = 0; i < objects.Length; i++)
		{
			MonoBehaviour mainObj = objects[i];
			for(int j = 0; j < objects.Length; j++)
			{
				MonoBehaviour compObj = objects[j];
				if (compObj == mainObj)
					continue;

				if (compObj.name == mainObj.name)
				{
					compObj.name = compObj.name + j.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Exact, case-sensitive match. Empty ids on either side never match.
	/// </summary>
	bool ExistComponentConfigurationIdInZoneConfiguration(MakeUpZoneConfiguration zoneConfig, string componetConfigId) {
		if (zoneConfig == null || zoneConfig.zoneComponentsConfig == null || string.IsNullOrEmpty(componetConfigId)) {
			return false;
		}
		for (int i = 0; i < zoneConfig.zoneComponentsConfig.Count; i++) {
			MakeUpComponentsConfiguration zoneComponent = zoneConfig.zoneComponentsConfig [i];
			if (!string.IsNullOrEmpty(zoneComponent.componetConfigId) && zoneComponent.componetConfigId == componetConfigId) {
				return true;
			}
		}
		return false;
	}

	MakeUpZoneConfiguration FindZoneConfigurationForMakeUpZone(MakeUpZone zoneToApply) {
		MakeUpManager makeUpManager = GetComponent<MakeUpManager>();

		if (makeUpManager == null || makeUpManager.makeUpDatabase == null || zoneToApply == null) {
			return null;
		}

		MakeUpZoneConfiguration zoneConfiguration = null;
		{
			for (int i = 0; i < makeUpManager.makeUpDatabase.zonesConfiguration.Count; i++) {
				MakeUpZoneConfiguration currentZoneConfiguration = makeUpManager.makeUpDatabase.zonesConfiguration [i];
				// Matches on the zone's GameObject name, and the first match wins. Callers must
				// check first that zonesConfiguration is not null, as AddConfigurationComponent
				// does.
				if (currentZoneConfiguration.zoneId == zoneToApply.name) {
					zoneConfiguration = currentZoneConfiguration;
					break;
				}
			}
		}
		return zoneConfiguration;
	}

	/// <summary>
	/// Same matching rule as ExistComponentConfigurationIdInZoneConfiguration, but it returns the
	/// entry itself.
	/// </summary>
	MakeUpComponentsConfiguration FindComponentConfigurationIdInZoneConfiguration(MakeUpZoneConfiguration zoneConfig, string componetConfigId) {
		if (zoneConfig == null || zoneConfig.zoneComponentsConfig == null || string.IsNullOrEmpty(componetConfigId)) {
			return null;
		}
		for (int i = 0; i < zoneConfig.zoneComponentsConfig.Count; i++) {
			MakeUpComponentsConfiguration zoneComponent = zoneConfig.zoneComponentsConfig [i];
			if (!string.IsNullOrEmpty(zoneComponent.componetConfigId) && zoneComponent.componetConfigId == componetConfigId) {
				return zoneComponent;
			}
		}
		return null;
	}

	#endregion

}
