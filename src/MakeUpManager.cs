using System;
using UnityEngine;

/// <summary>
/// Holds the make-up zones under it and the database of choosable make-ups; applying one shows it on
/// its zone and makes that zone the one the tool works on.
/// </summary>
public class MakeUpManager : MonoBehaviour
{
	public MakeUpDatabase makeUpDatabase;

	// Raised with the zone's id (its GameObject name) when a zone is completed.
	public event Action<string> OnCompleted;

	void Awake()
	{
		foreach (MakeUpZone zone in GetComponentsInChildren<MakeUpZone>(true))
		{
			zone.OnCompleted += ZoneCompleted;
		}
	}

	void ZoneCompleted(MakeUpZone zone)
	{
		if (OnCompleted != null)
			OnCompleted(zone.name);
	}

	public MakeUpZone ApplyComponentConfiguration(string id)
	{
		return ApplyComponentConfiguration(id, null);
	}

	// Applies the configuration with this id to its zone, with the given material instead of the
	// assets' own when one is given. Returns the zone, or null when the id is in no zone.
	public MakeUpZone ApplyComponentConfiguration(string id, Material material)
	{
		if (makeUpDatabase == null || makeUpDatabase.zonesConfiguration == null)
			return null;
		foreach (MakeUpZoneConfiguration zoneConfig in makeUpDatabase.zonesConfiguration)
		{
			if (zoneConfig.zoneComponentsConfig == null)
				continue;
			MakeUpComponentsConfiguration config = null;
			foreach (MakeUpComponentsConfiguration componentsConfig in zoneConfig.zoneComponentsConfig)
			{
				if (componentsConfig.componetConfigId == id)
				{
					config = componentsConfig;
					break;
				}
			}
			if (config == null)
				continue;
			MakeUpZone zone = GetMakeUpZone(zoneConfig.zoneId);
			if (zone == null)
				break;
			if (config.componentsConfig != null)
			{
				foreach (MakeUpComponentToolConfig component in config.componentsConfig)
				{
					zone.Apply(component, material);
				}
			}
			foreach (MakeUpZone other in GetComponentsInChildren<MakeUpZone>(true))
			{
				if (other != zone)
					other.Stop();
			}
			zone.Run();
			return zone;
		}
		Debug.LogWarning("[MakeUpManager] No make-up configuration " + id);
		return null;
	}

	public MakeUpZone GetMakeUpZone(string zoneId)
	{
		foreach (MakeUpZone zone in GetComponentsInChildren<MakeUpZone>(true))
		{
			if (zone.name == zoneId)
				return zone;
		}
		return null;
	}

	// Removes all make-up: every zone is cleaned and stopped.
	public void Reset()
	{
		foreach (MakeUpZone zone in GetComponentsInChildren<MakeUpZone>(true))
		{
			zone.Clean();
			zone.Stop();
		}
	}
}
