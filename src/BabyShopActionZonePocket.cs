/*
 * Pocket zone. A drop plays particles and "Drop", tints the pocket with the object's material, and
 * fills the pocket mask painter with the tool material. The painter is then activated, and its
 * sprite and collider are enabled. On the first drop only, the iron is brought in with a scene
 * event and a voice line, and its animator is turned off once "In" ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZonePocket: ActionZoneCollision {
	public Animator iron;
	public GameObject pocketMask;
	public bool isFirstTime = true;
	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		PlayParticles();
		GetComponent<Animator>().Play("Drop");
		base.DoActionWithActionObject(actionObject);
		GetComponent<SpriteRenderer>().material=actionObject.GetComponent<DataMaterial>().material;
		isFinished=true;
		// Set before PaintAll so the fill uses the newly dropped material.
		pocketMask.GetComponent<TexturePainter>().colorizeMaterial=actionObject.GetComponent<DataMaterial>().materialTool;
		pocketMask.GetComponent<TexturePainter>().PaintAll();
		pocketMask.GetComponent<TexturePainter>().Activate();
		pocketMask.GetComponent<SpriteRenderer>().enabled=true;
		pocketMask.GetComponent<BoxCollider2D>().enabled=true;
		if (isFirstTime) {
			isFirstTime=false;
			// Started by name, so the method must keep the name ironAppears.
			StartCoroutine("ironAppears");
		}

	}

	public IEnumerator ironAppears(){
		var scene = GameManager.Instance.currentScene as AppScene;
		scene.HandleSceneEvent (new SceneEventDataSlot(SceneEventDefs.EVENT_BODYSHOP_3));
		iron.Play("In",0);
		scene.PlayAudio("Iron_Appears_Voice");
		yield return StartCoroutine (iron.WhilePlaying ("In"));
		iron.GetComponent<Animator>().enabled=false;
	}

	public void PlayParticles(){
		GetComponent<ParticlesController>().Play();
	}

}
