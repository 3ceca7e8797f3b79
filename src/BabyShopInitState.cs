/*
 * Initial step that skips the base init and immediately runs the base update check.
 */
using UnityEngine;


public class BabyShopInitState: BabyShopStateBase {
	// Use this for initialization
	public override void InitState () {
		UpdateState();
	}

	public override void UpdateState(){
		base.UpdateState();

	}
}
