using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps each zone id to its SpriteRenderer and dresses the puppet from girl, garment and wardrobe
/// configs. Every public setup entry point calls Initialize first, so they work even when called
/// before Start.
/// </summary>
public class PuppetSetup : MonoBehaviour
{
    [RedNull] public string      puppetId   = string.Empty;
    [RedNull] public Animator    puppetAnimator;
    
    //Must be filled with all sprites in the inspector
    // Also must NOT contain skinned zones and must contain all the posible clothing zones
    public List<PuppetZoneConfig>     puppetZoneList;

    //Must be filled with all sprites in the inspector
    // Also must NOT contain clothing zones and must contain all the skinned zones
    public List<PuppetZoneConfig>     puppetSkinZoneList;


    //*****************************************************************************************
    // PRIVATE ATTRIBUTES 
    //*****************************************************************************************

    // Dinamically Filled with sprites indexed by their puppetZone
    private Dictionary<string, SpriteRenderer> _puppetZones      = new Dictionary<string, SpriteRenderer>();
    // Dinamically Filled with sprites indexed by their puppetSkinZone
    private Dictionary<string, SpriteRenderer> _puppetSkinZones  = new Dictionary<string, SpriteRenderer>();

    /// <summary>
    /// _currentSkinMat is the material reapplied whenever a garment switches skin zones on.
    /// _initialized keeps the dictionaries from being filled twice.
    /// </summary>
    private Material _currentSkinMat; bool _initialized = false;

    //*****************************************************************************************
    //INITIALIZATION
    //*****************************************************************************************

    public void Start()
    {
        // Initialize runs at most once, so calling it again here is harmless if a setup call
        // already filled the maps.
        Initialize();
    }

    /// <summary>
    /// Initialize this instance. 
    /// Fills the _puppetZones and the _puppetSkinZones hash maps
    /// </summary>
    private void Initialize()
    {
        //Loading puppetZones
        if (!_initialized)
        {
            for (int i = 0; i < puppetZoneList.Count; i++)
            {
                // With duplicate ids the first entry wins; later entries are logged and ignored.
                if (_puppetZones.ContainsKey(puppetZoneList[i].zone))
                {
                    Debug.LogError(string.Format("[PuppetSetup] Duplicated puppetZone {0}", puppetZoneList[i].zone), gameObject);
                }
                else
                {
                    // A null renderer is still stored. IsPuppetZoneConfigured then reports the
                    // zone as not configured.
                    _puppetZones.Add(puppetZoneList[i].zone, puppetZoneList[i].zoneRenderer);
                }
            }

            //Loading puppetSkinZones
            for (int i = 0; i < puppetSkinZoneList.Count; i++)
            {
                if (_puppetSkinZones.ContainsKey(puppetSkinZoneList[i].zone))
                {
                    Debug.LogError(string.Format("[PuppetSetup] Duplicated puppetSkinZone {0}", puppetSkinZoneList[i].zone), gameObject);
                }
                else
                {
                    _puppetSkinZones.Add(puppetSkinZoneList[i].zone, puppetSkinZoneList[i].zoneRenderer);

                    // Search the first puppetSkinZone which has a material set to setup all skin zones
                    if (_currentSkinMat == null && puppetSkinZoneList[i].zoneRenderer != null && puppetSkinZoneList[i].zoneRenderer.enabled && puppetSkinZoneList[i].zoneRenderer.material != null )
                    {
                        _currentSkinMat = puppetSkinZoneList[i].zoneRenderer.material;
                    }
                }
            }

            _initialized = true;
        }
    }   

    //*****************************************************************************************
    // SKIN ZONES
    //*****************************************************************************************

    /// <summary>
    /// Setups a skin zone with a material
    /// </summary>
    public void SetupSkinZone(string zone, Material m, bool activate)
    {
        // An unknown zone or a null renderer only logs a warning and changes nothing.
        if (IsPuppetSkinZoneConfigured(zone))
        {
            // Activate or deactivate the puppetZone
            if (activate != _puppetSkinZones[zone].enabled)
            {
                SetRendererActive(_puppetSkinZones[zone], activate);
            }

            _puppetSkinZones[zone].material = m;
        }
    }

    /// <summary>
    /// Setups all the skin zones with the same material
    /// </summary>
    public void SetupAllSkinZones(Material m, bool activate)
    {
        // Safe to call before Start because Initialize is idempotent.
        Initialize();
        // A null or empty skin list leaves _currentSkinMat unchanged.
        if (puppetSkinZoneList != null && puppetSkinZoneList.Count > 0)
        {
            // Stored so that later garments with activateAllSkins or skinActivationList reuse this
            // material.
            _currentSkinMat = m;
            for (int i = 0; i < puppetSkinZoneList.Count; ++i)
            {
                SetupSkinZone(puppetSkinZoneList[i].zone, m, activate);
            }
        }
    }

    /// <summary>
    /// Determines whether the puppet skin zone is configured
    /// </summary>
    private bool IsPuppetSkinZoneConfigured(string _zone)
    {
        // A missing key and a destroyed or null renderer both count as not configured.
        if (!_puppetSkinZones.ContainsKey(_zone) || _puppetSkinZones[_zone] == null)
        {
            Debug.LogWarning(string.Format("[PuppetSetup] puppetSkinZone {0} is not configured", _zone), gameObject);
            return false;
        }
        return true;
    }

    //*****************************************************************************************
    // PUPPET ZONES
    //*****************************************************************************************


    /// <summary>
    /// Determines whether the puppet zone is configured
    /// </summary>
    private bool IsPuppetZoneConfigured(string _zone)
    {
        if (!_puppetZones.ContainsKey(_zone) || _puppetZones[_zone] == null)
        {
            Debug.LogWarning(string.Format("[PuppetSetup] puppetZone {0} is not configured", _zone), gameObject);
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Determines whether the puppet ZONES corresponding to the girl config are configured
    /// </summary>
    public bool ArePuppetAllGirlZonesConfigured(GirlConfigStatic girlConfig)
    {
        // Every referenced zone is checked before SetupGirl changes anything. If any zone is
        // missing, the whole girl is skipped.
        Initialize();
        bool res = true;
        for (int i = 0; i < girlConfig.zoneOverrideList.Count; ++i)
        {
            // Stops at the first missing zone, so only that one is logged.
            if (!res) break;
            res = res && IsPuppetZoneConfigured(girlConfig.zoneOverrideList[i].zone);
        }
        
        for (int i = 0; i < girlConfig.zoneDeactivateList.Count; ++i)
        {
            if (!res) break;
            res = res && IsPuppetZoneConfigured(girlConfig.zoneDeactivateList[i]);
        }
        
        // skinActivationList is not checked when activateAllSkins is set, because setup ignores it
        // in that case.
        if (!girlConfig.activateAllSkins)
        {
            for (int i = 0; i < girlConfig.skinActivationList.Count; ++i)
            {
                if (!res) break;
                res = res && IsPuppetSkinZoneConfigured(girlConfig.skinActivationList[i]);
            }
        }

        for (int i = 0; i < girlConfig.skinDeactivationList.Count; ++i)
        {
            if (!res) break;
            res = res && IsPuppetSkinZoneConfigured(girlConfig.skinDeactivationList[i]);
        }
        
        return res;
    }    
    
    /// <summary>
    /// Determines whether the puppet ZONES corresponding to the garment config are configured
    /// </summary>
    public bool ArePuppetAllZonesConfigured(GarmentConfigStatic garmentConfig)
    {
        // Every referenced zone is checked before SetupGarment changes anything. A single missing
        // zone makes the garment a no-op.
        Initialize();
        bool res = true;
        for (int i = 0; i < garmentConfig.zoneOverrideList.Count; ++i)
        {
            if (!res) break;
            res = res && IsPuppetZoneConfigured(garmentConfig.zoneOverrideList[i].zone);
        }

        for (int i = 0; i < garmentConfig.zoneActivationList.Count; ++i)
        {
            if (!res) break;
            res &= IsPuppetZoneConfigured(garmentConfig.zoneActivationList[i]);
        }
        
        for (int i = 0; i < garmentConfig.zoneDeactivateList.Count; ++i)
        {
            if (!res) break;
            res = res && IsPuppetZoneConfigured(garmentConfig.zoneDeactivateList[i]);
        }
        
        if (!garmentConfig.activateAllSkins)
        {
            for (int i = 0; i < garmentConfig.skinActivationList.Count; ++i)
            {
                if (!res) break;
                res = res && IsPuppetSkinZoneConfigured(garmentConfig.skinActivationList[i]);
            }
        }

        for (int i = 0; i < garmentConfig.skinDeactivationList.Count; ++i)
        {
            if (!res) break;
            res = res && IsPuppetSkinZoneConfigured(garmentConfig.skinDeactivationList[i]);
        }
        
        return res;
    }    
    
    /// <summary>
    /// Sets the sprite renderer active or not.
    /// </summary>
    private void SetRendererActive(SpriteRenderer s, bool active)
    {
        if (s != null)
        {
            // Turning on also activates the GameObject. Turning off only disables the renderer and
            // leaves the GameObject active. A null renderer is ignored.
            if (active && !s.gameObject.activeSelf)
            {
                s.gameObject.SetActive(true);
            }
            s.enabled = active;
        }
    }
    
    /// <summary>
    /// Determines whether the puppet zone is set
    /// </summary>
    public bool IsPuppetZoneSet(string zone)
    {
        if (!IsPuppetZoneConfigured(zone)) return false;
        // "Set" means the zone holds a sprite. The enabled state is not considered.
        return _puppetZones[zone].sprite != null;
    }


    /// <summary>
    /// Removes any sprite and material from the zone
    /// </summary>
    public void CleanPuppetZone(string zone)
    {
        // Only the sprite and material are cleared. The renderer's enabled state is left as it is.
        if (IsPuppetZoneConfigured(zone))
        {
            _puppetZones[zone].material = null;
            _puppetZones[zone].sprite = null;
        }
    }
    
    /// <summary>
    /// Removes any sprite and material from all zone
    /// </summary>
    public void CleanAllPuppetZones()
    {
        // This does not call Initialize. Before the maps are filled, every zone logs a warning and
        // stays untouched.
        for (int i = 0; i < puppetZoneList.Count; ++i)
        {
            CleanPuppetZone(puppetZoneList[i].zone);
        }
    }

    /// <summary>
    /// Setups the garment into the puppet. 
    /// </summary>
    public void SetupGarment(GarmentConfigStatic garmentConfig)
    {
        Initialize();

        if (ArePuppetAllZonesConfigured(garmentConfig))
        {
            SpriteRenderer zone = null;
            // The order matters: deactivate, then activate, then override. A zone listed in both
            // zoneDeactivateList and zoneOverrideList ends up enabled with the new sprite.
            for (int i = 0; i < garmentConfig.zoneDeactivateList.Count; ++i)
            {
                zone = _puppetZones[garmentConfig.zoneDeactivateList[i]];
                SetRendererActive(zone, false);
            }
            for (int i = 0; i < garmentConfig.zoneActivationList.Count; ++i)
            {
                zone = _puppetZones[garmentConfig.zoneActivationList[i]];
                // Only zones that already hold a sprite and a material are re-enabled. Empty zones
                // stay as they are.
                if (zone.sprite != null && zone.material != null)
                {
                    SetRendererActive(zone, true);
                }
            }
            for (int i = 0; i < garmentConfig.zoneOverrideList.Count; ++i)
            {
                zone = _puppetZones[garmentConfig.zoneOverrideList[i].zone];
                SetRendererActive(zone, true);
                zone.sprite = garmentConfig.zoneOverrideList[i].sprite;
                zone.material = garmentConfig.zoneOverrideList[i].material;
            }
            // Skin zones receive _currentSkinMat, normally the material stored by SetupGirl or
            // seeded during Initialize.
            if (garmentConfig.activateAllSkins)
            {
                SetupAllSkinZones(_currentSkinMat, true);
            }
            else
            {
                for (int i = 0; i < garmentConfig.skinActivationList.Count; ++i)
                {
                    SetupSkinZone(garmentConfig.skinActivationList[i], _currentSkinMat, true);
                }
            }
            // Deactivation runs after activation, so a skin zone in both lists ends up off.
            for (int i = 0; i < garmentConfig.skinDeactivationList.Count; ++i)
            {
                zone = _puppetSkinZones[garmentConfig.skinDeactivationList[i]];
                SetRendererActive(zone, false);
            }
            
            // The Change trigger fires only when the garment was actually applied.
            PlayAnimGarmentChange();
            zone = null;
        }
    }
    
    /// <summary>
    /// Setups the wardrobe. Pletes the puppetZones with the Garment sprites and materials
    /// </summary>
    public void SetupWardrobe(WardrobeConfigStatic wardrobeConfig)
    {
        Initialize();

        for (int g = 0; g < wardrobeConfig.garmentList.Count; ++g)
        {
            // Garments are applied in list order, so a later garment wins on shared zones, and
            // each one fires the Change trigger.
            SetupGarment(wardrobeConfig.garmentList[g]);
        }
       
    }

    /// <summary>
    /// Deactivates the puppet zone.
    /// </summary>
    /// <param name="puppetZone">Puppet zone.</param>
    public void DeactivatePuppetZone(string puppetZone)
    {
        if (IsPuppetZoneConfigured(puppetZone))
        {
            SpriteRenderer sr = _puppetZones[puppetZone];
            SetRendererActive(sr, false);
        }
    }
    
    /// <summary>
    /// Setups the girl. Plates the PUPPET_NAKED and all the PUPPET_SKINNED zones with the girl sprites and materials
    /// </summary>
    public void SetupGirl(GirlConfigStatic girlConfig)
    {
        Initialize();

        if (ArePuppetAllGirlZonesConfigured(girlConfig))
        {
            SpriteRenderer zone = null;
            
            for (int i = 0; i < girlConfig.zoneDeactivateList.Count; ++i)
            {
                zone = _puppetZones[girlConfig.zoneDeactivateList[i]];
                SetRendererActive(zone, false);
            }
            for (int i = 0; i < girlConfig.zoneOverrideList.Count; ++i)
            {
                zone = _puppetZones[girlConfig.zoneOverrideList[i].zone];
                SetRendererActive(zone, true);
                zone.sprite = girlConfig.zoneOverrideList[i].sprite;
                zone.material = girlConfig.zoneOverrideList[i].material;
            }

            // With a null skinMaterial, the skin materials and _currentSkinMat stay as they were.
            // The deactivation list below still runs.
            if(girlConfig.skinMaterial == null)
            {
                Debug.LogWarning(string.Format("[PuppetSetup] girlConfig {0} has skinMaterial == NULL", girlConfig.id));
            }
            else
            {
                _currentSkinMat = girlConfig.skinMaterial;
                if (girlConfig.activateAllSkins)
                {
                    SetupAllSkinZones(_currentSkinMat, true);
                }
                else
                {
                    // Deactivate all skins
                    SetupAllSkinZones(_currentSkinMat, false);
                    // Listed skin zones are enabled with the girl's skin material. Unlisted ones
                    // stay off.
                    for (int i = 0; i < girlConfig.skinActivationList.Count; ++i)
                    {
                        SetupSkinZone(girlConfig.skinActivationList[i], _currentSkinMat, true);
                    }
                }
            }
            for (int i = 0; i < girlConfig.skinDeactivationList.Count; ++i)
            {
                zone = _puppetSkinZones[girlConfig.skinDeactivationList[i]];
                SetRendererActive(zone, false);
            }
        }
    }

    /// <summary>
    /// Copies all the sprites from this instance to another instance
    /// </summary>
    public void CopyPuppetZones(PuppetSetup _p)
    {
        // _p must already be initialized. Otherwise every zone fails its lookup on _p and is
        // skipped with a warning.
        Initialize();
        for (int i = 0; i < puppetZoneList.Count; ++i)
		{
            if(puppetZoneList[i].zoneRenderer == null)
            {
                Debug.LogWarning(string.Format("[PuppetSetup] {0} is not configured", puppetZoneList[i].zone), gameObject);
                continue;
            }

            if (!_p.IsPuppetZoneConfigured(puppetZoneList[i].zone))
            {
                Debug.LogWarning(string.Format("[PuppetSetup] {0} is not configured", puppetZoneList[i].zone), _p.gameObject);
                continue;
            }

			string zone = puppetZoneList[i].zone;
            SpriteRenderer toChange = puppetZoneList[i].zoneRenderer;
			// This zone takes _p's sprite and material objects by assignment.
			toChange.sprite = _p._puppetZones[zone].sprite;
			toChange.material = _p._puppetZones[zone].material;

			// The enabled state mirrors _p, so zones hidden on _p are hidden here too.
			SetRendererActive(toChange, _p._puppetZones[zone].enabled);
		}
    }

    //*****************************************************************************************
    // ANIMATION
    //*****************************************************************************************
    
    /// <summary>
    /// Plays the touch animation
    /// </summary>
    public void PlayAnimTouch()
    {
        SetAnimatorTrigger("Touch");
    }
    /// <summary>
    /// Plays the secondary animation
    /// </summary>
    public void PlayAnimSecondary()
    {
        SetAnimatorTrigger("Secondary");
    }
    /// <summary>
    /// Plays the garment change animation
    /// </summary>
    public void PlayAnimGarmentChange()
    {
        SetAnimatorTrigger("Change");
    }

    /// <summary>
    /// Sets the animator trigger
    /// </summary>
    private void SetAnimatorTrigger(string trigger)
    {
        // Without an Animator, every trigger call only logs a warning.
        if (puppetAnimator == null)
        {
            Debug.LogWarning("[PuppetSetup] Animator == NULL");
            return;
        }
        if (!string.IsNullOrEmpty(trigger))
        {
            puppetAnimator.SetTrigger(trigger);
        }
    }
}
