/*
 * Turns off the Button on its GameObject once the PaymentsManager reports that every payment has
 * been purchased. Update polls until the manager is ready. Configure then subscribes to its
 * transaction and restore callbacks and checks the status once. Each later callback re-runs the
 * same check, and OnDestroy removes both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class DisabledShopButton : MonoBehaviour {
	private bool configured = false;
	
	// Update is called once per frame
	void Update () {
		if (!configured) {
			Configure();
		}
	}

	protected void OnDestroy() {
		// Checks exists before reading Instance, so teardown with no manager present skips the
		// unsubscribe.
		if (SingletonGameObject<PaymentsManager>.exists) {
			SingletonGameObject<PaymentsManager>.Instance.OnTransactionCompleted -= OnPurchase;
			SingletonGameObject<PaymentsManager>.Instance.OnRestoreProductCompleted -= HandleRestoreProductCompleted;
		}
	}
	
	private void Configure() {
		//	Check first if payment manager is ready
		if (!SingletonGameObject<PaymentsManager>.Instance.ready) {
			// Returning leaves configured false, so Update tries again next frame until the
			// manager is ready.
			return;
		}

		//	Set payments callbacks
		SingletonGameObject<PaymentsManager>.Instance.OnTransactionCompleted += OnPurchase;
		SingletonGameObject<PaymentsManager>.Instance.OnRestoreProductCompleted += HandleRestoreProductCompleted;
		
		//	Initialize states of buttons
		CheckPaymentStatus();
		
		this.configured = true;
	}

	protected virtual void OnPurchase() {
		CheckPaymentStatus();
	}

	protected virtual void HandleRestoreProductCompleted(string productId) {
		CheckPaymentStatus();
	}

	private void CheckPaymentStatus() {
		if (SingletonGameObject<PaymentsManager>.Instance.AreAllPaymentsPurchased()) {
			DisableButton();
		}
	}
	
	private void DisableButton() {
		Button button = GetComponent<Button>();
		if (button != null) {
			button.interactable = false;
		}
	}
}
