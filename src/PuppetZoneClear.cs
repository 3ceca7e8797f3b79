using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;

/// <summary>
/// Attach to any GameObject with a collider to enable touch deactivation of one or more puppet zones
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class PuppetZoneClear : MonoBehaviour 
{
    [RedNull] public PuppetSetup    puppetSetup;
    public string                   audioId   = string.Empty;
    
    [PuppetZone]
    public List<string>             puppetZones;
    
    private DressupScene _scene;
    /// <summary>
    /// The scene is looked up lazily and cached. It stays null, and is retried on each access,
    /// while the current scene is not a DressupScene.
    /// </summary>
    private DressupScene Scene
    {
        get
        {
            if(_scene == null)
            {
                _scene = GameManager.Instance.currentScene as DressupScene;
            }
            return _scene;
        }
    }

    private void Start()
    {
        if (puppetSetup == null)
        {
            Debug.LogWarning("[PuppetZoneClear] puppetSetup == NULL");
        }
    }

    /// <summary>
    /// On Touch, the puppetZones are deactivated.
    /// The puppetZones will be deactivated only if the Scene has a garment in any of them.
    /// </summary>
    private void OnMouseUp()
    {
        // OnMouseUp needs a collider, which the RequireComponent attribute on this class
        // guarantees.
        DeactivateZones();
    }

    protected virtual void DeactivateZones()
    {
        // Zones are cleared and the sound played only if at least one listed zone has a sprite.
        // Tapping a bare area does nothing.
        if (puppetSetup != null && IsAnyZoneSet())
        {
            for (int i = 0; i < puppetZones.Count; ++i)
            {
                // Clearing removes the sprite and material but leaves the renderer enabled.
                puppetSetup.CleanPuppetZone(puppetZones[i]);
            }

            if(Scene != null)
            {
                Scene.PlayAudio(audioId);
            }
        }
    }

    private bool IsAnyZoneSet()
    {
        for (int i = 0; i < puppetZones.Count; ++i)
        {
            if (puppetSetup.IsPuppetZoneSet(puppetZones[i]))
            {
                return true;
            }
        }
        return false;
    }
}
