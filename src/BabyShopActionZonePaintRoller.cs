/*
 * Paint roller zone: entering enables the roller's animator, a drop stores the roller and current
 * scene and starts the roller audio sequence, and leaving disables the animator and stops the
 * audio.
 */
using UnityEngine;
using CYNORIX;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZonePaintRoller: ActionZoneCollisionTimedAction {
	private BabyShopActionObjectPaintRoller _actionObject;
	private BabyShopScene _scene;
	public PlayAudioGroupSequence paintRollerAudio;
	public override void DoActionWithActionObject(ActionObject actionObject){
		_actionObject = actionObject as BabyShopActionObjectPaintRoller;
		_scene = GameManager.Instance.currentScene as BabyShopScene;
		paintRollerAudio.PlayAudio ();
	}

	protected override void OnCollisionEnterHandler(ActionObject actionObject)
	{
		base.OnCollisionEnterHandler(actionObject);
		// Toggled on enter and off on exit, so the roller animates only while overlapping the
		// zone.
		actionObject.gameObject.GetComponent<BabyShopActionObjectPaintRoller>().animObject.enabled=true;
	}
	protected override void OnCollisionExitHandler(ActionObject actionObject)
	{
		base.OnCollisionExitHandler(actionObject);
		actionObject.gameObject.GetComponent<BabyShopActionObjectPaintRoller>().animObject.enabled=false;
		_scene = GameManager.Instance.currentScene as BabyShopScene;
		paintRollerAudio.StopAudio ();
	}
}
