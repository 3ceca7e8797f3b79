/*
 * Gift box zone that handles two kinds of dropped object: gift paper or ribbon. Either one plays
 * particles and its own drop sound, shows the matching side sprites tinted with the object's
 * material and animated with "Drop", then re-enables every side swipe zone. Each of those zones is
 * reset to unfinished and first-time, with the status for that layer. A ribbon also tints the bow
 * and sets the decoration controller's state to 4. Any other type only gets the particles and the
 * controller reset to 0.
 */
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.UI;

public class BabyShopActionZoneBox : ActionZoneCollision {
	public SpriteRenderer giftBow;

	public BabyShopBoxDecorationController controllerZ;

	public string audioDropRibbon;
	public string audioDropGiftPaper;

	public List<GameObject> giftPaperSides = new List<GameObject>();
	public List<GameObject> zonesSides = new List<GameObject>();
	public List<GameObject> ribbonSides = new List<GameObject>();

	public override void DoActionWithActionObject(ActionObject actionObject){
		base.DoActionWithActionObject(actionObject);
		PlayParticles();
		// Reset for every drop; the ribbon branch overrides it with 4.
		controllerZ.state = 0;
		if (actionObject.type == ActionObjectType.GIFTPAPER) {
			PlayAudio(audioDropGiftPaper);
			for (int i=0; i<giftPaperSides.Count;i++){
				giftPaperSides[i].GetComponent<SpriteRenderer>().enabled=true;
				giftPaperSides[i].GetComponent<SpriteRenderer>().material=actionObject.GetComponent<DataMaterial>().material;
				giftPaperSides[i].GetComponent<Animator>().Play("Drop");
				// Keeps each side's x and y but forces local z to 0.
				giftPaperSides[i].transform.localPosition= new Vector3(giftPaperSides[i].transform.localPosition.x,giftPaperSides[i].transform.localPosition.y,0);
			}
			
			for (int i=0; i<zonesSides.Count;i++){
				zonesSides[i].GetComponent<BoxCollider2D>().enabled=true;
				zonesSides[i].GetComponent<BabyShopActionZoneSwipe>().status=BabyShopActionZoneSwipe.Type.GiftPaper;
				zonesSides[i].GetComponent<BabyShopActionZoneSwipe>().isFinished=false;
				// Resetting these lets the side zones be swiped again for the new layer, even if
				// an earlier layer finished them.
				zonesSides[i].GetComponent<BabyShopActionZoneSwipe>().isFirstTime=true;
			}
		}
		
		else if(actionObject.type == ActionObjectType.RIBBON){
			PlayAudio(audioDropRibbon);
			giftBow.material=actionObject.GetComponent<DataMaterial>().material;
			controllerZ.state=4;
			for (int i=0; i<ribbonSides.Count;i++){
				ribbonSides[i].GetComponent<SpriteRenderer>().enabled=true;
				ribbonSides[i].GetComponent<SpriteRenderer>().material=actionObject.GetComponent<DataMaterial>().material;
				ribbonSides[i].GetComponent<Animator>().Play("Drop");
				ribbonSides[i].transform.localPosition= new Vector3(ribbonSides[i].transform.localPosition.x,ribbonSides[i].transform.localPosition.y,0);
			}
			
			for (int i=0; i<zonesSides.Count;i++){
				zonesSides[i].GetComponent<BoxCollider2D>().enabled=true;
				zonesSides[i].GetComponent<BabyShopActionZoneSwipe>().status=BabyShopActionZoneSwipe.Type.Ribbon;
				zonesSides[i].GetComponent<BabyShopActionZoneSwipe>().isFinished=false;
				zonesSides[i].GetComponent<BabyShopActionZoneSwipe>().isFirstTime=true;
			}
		}
	}

	public void PlayAudio(string id){
		AppScene appScene = GameManager.Instance.currentScene as AppScene;
		// When the current scene is not an AppScene, the sound is skipped.
		if (appScene != null) {
			appScene.PlayAudio(id);
		}
	}

	public void PlayParticles(){
		GetComponent<ParticlesController>().Play();
	}
}
