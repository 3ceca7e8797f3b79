/*
 * Button zone paired with sibling button zones. Each drop restyles its buttons with the object's
 * sprite and material, shows extra sprites, plays "Drop", marks the zone finished and re-arms the
 * riveter zone. Once this zone and all listed siblings are finished, the riveter enters, and only
 * once. finishButtonZone closes the step by finishing the riveter zone, resetting the riveter tool
 * and flagging the scene.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZoneButton: ActionZoneCollision {
	public Animator riveter;
	public BoxCollider2D riveterBox;
	public Animator buttonsAnim;
	public BabyShopScene scene;
	public List<BabyShopActionZoneButton> otherButtons=new List<BabyShopActionZoneButton>();
	public List<SpriteRenderer> buttons=new List<SpriteRenderer>();
	public List<SpriteRenderer> spritesToActivate = new List<SpriteRenderer>();
	public bool isFirstTime=true;

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		PlayParticles();
		riveterBox.enabled = true;
		riveterBox.gameObject.GetComponent<BabyShopActionZoneButtonRiveter>().isFinished=false;
		for (int i=0; i<buttons.Count;i++){
			buttons[i].sprite=actionObject.GetComponent<DataMaterial>().sprite;
			buttons[i].material=actionObject.GetComponent<DataMaterial>().material;   
		}

		for(int i = 0; i < spritesToActivate.Count; i++) {
			spritesToActivate[i].enabled = true;
		}

		buttonsAnim.enabled=true;
		buttonsAnim.Play("Drop");
		isFinished=true;
		// checkZones only checks otherButtons; this zone was marked finished on the line above.
		if (checkZones()&&isFirstTime){
			isFirstTime=false;
			// Clearing the first listed sibling's flag stops that sibling from starting the
			// riveter entrance a second time.
			otherButtons[0].isFirstTime=false;
			// Started by name, so the method must keep the name riveterAppears.
			StartCoroutine ("riveterAppears");
		}
	}

	public bool checkZones(){
		// An empty list counts as all finished.
		for (int i=0; i<otherButtons.Count;i++){
			if (!otherButtons[i].isFinished) {
				return false;
			}	
		}
		return true;
	}
	
	public IEnumerator riveterAppears(){
		riveter.Play ("In", 0);
        var scene = GameManager.Instance.currentScene as AppScene;
        scene.PlayAudio("Riveter_Appears_Voice");
		yield return StartCoroutine (riveter.WhilePlaying ("In"));
		riveter.GetComponent<Animator>().enabled=false;
	}
		
	public void finishButtonZone(){
		PlayParticles();
		riveterBox.gameObject.GetComponent<BabyShopActionZoneButtonRiveter>().isFinished=true;
		riveter.gameObject.GetComponent<BabyShopActionObjectRiveter>().Reset();
		scene.actionZoneFinish=true;
	}
	
	public void PlayParticles(){
		GetComponent<ParticlesController>().Play();
	}
}
