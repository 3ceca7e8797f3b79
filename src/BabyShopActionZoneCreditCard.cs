/*
 * Credit card slot: a dropped card is reset, its collider is disabled, and it is parented and
 * snapped to the placeholder at unit scale, with its start position moved there. Then the drop
 * sound plays and the manager runs its sequence with this card.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class BabyShopActionZoneCreditCard: ActionZoneCollision {
	public BabyShopCreditCardController manager;
	public GameObject creditCardPlaceHolder;
	public string audioIdDrop;
	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		ActionObjectCollision temp = actionObject as ActionObjectCollision;
		temp.Reset();
		temp.GetComponent<BoxCollider2D>().enabled=false;
		temp.transform.SetParent(creditCardPlaceHolder.transform);
		temp.transform.localPosition=new Vector3(0,0,0);
		temp.transform.localScale=new Vector3(1,1,1);
		temp.InitPosition = creditCardPlaceHolder.transform.position;
		AppScene appScene = GameManager.Instance.currentScene as AppScene;
		appScene.PlayAudio(audioIdDrop);
		manager.currentCreditCard= actionObject.gameObject;
		manager.StartSequence();
		isFinished=true;
	}

}
