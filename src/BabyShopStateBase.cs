/*
 * Shared base for the shop steps. Init enables the listed colliders, rebuilds the scroll for
 * scrollId and plays IdVoice. Each update clears the scene's actionZoneFinish flag and moves to
 * nextState once every zone in StateZones is finished. Finishing disables the second collider
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using CYNORIX;

public class BabyShopStateBase: SceneStateBase {

	public ActionObjectManager scroll;
	public string scrollId;
    public string IdVoice;
    
	public List<ActionZone> StateZones = new List<ActionZone>();
	public List<BoxCollider2D> activateZonesOnInit=new List<BoxCollider2D>();
	public List<BoxCollider2D> deactivateZonesOnFinish=new List<BoxCollider2D>();

	public override void InitState () {
		base.InitState ();
		ActiveZones ();
		BabyShopScene scene = currentScene as BabyShopScene;
		scene.RebuildScroll(scrollId);
		scene.PlayAudio (IdVoice);

	}

	public override void UpdateState(){
		base.UpdateState ();
		BabyShopScene scene = currentScene as BabyShopScene;
		// Reset on every update, so a zone's actionZoneFinish signal lasts only until the next
		// update.
		scene.actionZoneFinish = false;
		if (checkZones ()) {
			scene.ChangeSceneState (nextState);
		}
	}

	public override void FinishState(){
		base.FinishState ();
		DeactiveZones ();

	}

	public void ActiveZones(){
		for (int i=0; i<activateZonesOnInit.Count;i++){
			activateZonesOnInit [i].enabled = true;
		}
	}

	public void DeactiveZones(){
		for (int i=0; i<deactivateZonesOnFinish.Count;i++){
			deactivateZonesOnFinish [i].enabled = false;
		}
	}
	public bool checkZones(){
		// An empty StateZones counts as finished, so such a state advances on its first update.
		for (int i = 0; i < StateZones.Count; i++) {
			if (!StateZones[i].isFinished) {
				return false;
			}
		}
		return true;
	}
}
