/*
 * Base state for the kindergarten scene. On entry it enables the configured colliders and sprites,
 * rebuilds the scene scroll for scrollId, then disables the init-deactivation sprites. On every
 * update it moves the scene to nextState once all StateZones report isFinished. On exit it
 * disables the finish lists, and subclasses reuse these list helpers.
 */
using UnityEngine;

using System.Collections.Generic;

public class KidergartenBaseState : SceneStateBase
{

    public string scrollId;
	public List<ActionZone> StateZones = new List<ActionZone>();
    public List<BoxCollider2D> activateZonesOnInit = new List<BoxCollider2D>();
    public List<BoxCollider2D> deactivateZonesOnFinish = new List<BoxCollider2D>();
    public List<SpriteRenderer> deactivateSpritesOnInit = new List<SpriteRenderer>();
    public List<SpriteRenderer> activateSpritesOnInit = new List<SpriteRenderer>();
    public List<SpriteRenderer> deactivateSpritesOnFinish = new List<SpriteRenderer>();

    public override void InitState()
    {
        base.InitState();
        ActiveSprites();
        ActiveZones();

        // currentScene must be a KindergartenScene; otherwise the cast yields null and the next
        // call throws.
        KindergartenScene scene = currentScene as KindergartenScene;
        scene.RebuildScroll(scrollId);
        // This runs after the activation steps, so a sprite listed in both activateSpritesOnInit
        // and deactivateSpritesOnInit ends up disabled.
        DeactiveSpritesOnInit();
    }

    public override void UpdateState()
    {
        base.UpdateState();
         KindergartenScene scene = currentScene as KindergartenScene;
         // The flag is cleared on every update, before the zone check.
         scene.actionZoneFinish = false;
         if (checkZones())
         {
            scene.ChangeSceneState(nextState);
         }
    }

    public override void FinishState()
    {
        base.FinishState();
        DeactiveZones();
        DeactiveSprites();
    }

    public void ActiveZones()
    {
        for(int i =0; i < activateZonesOnInit.Count;++i)
        {
            activateZonesOnInit[i].enabled = true;
        }
    }

    public void ActiveSprites()
    {
        for (int i = 0; i < activateSpritesOnInit.Count; ++i)
        {
            activateSpritesOnInit[i].enabled = true;
        }
    }

    public void DeactiveZones()
    {
        for (int i = 0; i < deactivateZonesOnFinish.Count; ++i)
        {
            deactivateZonesOnFinish[i].enabled = false;
        }
    }

    public void DeactiveSprites()
    {
        for (int i = 0; i < deactivateSpritesOnFinish.Count; ++i)
        {
            deactivateSpritesOnFinish[i].enabled = false;
        }
    }
    public virtual void DeactiveSpritesOnInit()
    {
        for (int i = 0; i < deactivateSpritesOnInit.Count; ++i)
        {
            deactivateSpritesOnInit[i].enabled = false;
        }
    }

    /// <summary>
    /// Returns false at the first unfinished zone. An empty StateZones list returns true, so such a
    /// state advances on its first update.
    /// </summary>
    public bool checkZones()
    {
        for (int i = 0; i < StateZones.Count; ++i)
        {
            if (!StateZones[i].isFinished)
                return false;
        }

        return true;
    }
}
