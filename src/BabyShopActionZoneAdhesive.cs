/*
 * Drop zone for the adhesive: a dropped object triggers particles and a "Drop" animation, lends
 * its tool material to the zone's sprite, and marks both the zone and the scene as finished.
 */
using CYNORIX;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZoneAdhesive: ActionZoneCollision {
	public BabyShopScene scene;
	public SpriteRenderer sprite;

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		PlayParticles();
		GetComponent<Animator> ().Play ("Drop");
		sprite.material = actionObject.GetComponent<DataMaterial> ().materialTool;
		isFinished=true;
		scene.actionZoneFinish = true;
	}

	public void PlayParticles(){
		GetComponent<ParticlesController>().Play();
	}

}
