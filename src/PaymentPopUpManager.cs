/*
 * Runs the store pop-up flow on top of MainGUI and PaymentsManager. ShowPopUpStore keeps at most
 * four products, picks the pop-up that fits that count and listens for it to close. Purchase and
 * RestorePurchase subscribe result handlers before starting the store operation. Each handler
 * unsubscribes its pair, raises OnPurchseFinished or OnRestoreFinished, and opens an info pop-up.
 * When that info pop-up closes, OnPurchaseProcessFinished reports true or false; closing the store
 * pop-up with no result reports false at once. currentProductList is shared between
 * ShowPopUpStore, GetCurrentProductList and the purchase handlers, which clear it.
 */
using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class PaymentPopUpManager : MonoBehaviour
{
	private const string PURCHASE_ERROR_AUDIO_ID = "Purchase_Error";
	private const int MAX_BUTTONS_FOR_STORE = 4;

	public delegate void OnPurchseFinishedDelegate();
	public event OnPurchseFinishedDelegate OnPurchseFinished;

	public delegate void OnRestoreFinishedDelegate();
	public event OnRestoreFinishedDelegate OnRestoreFinished;

	public delegate void OnPurchaseProcessFinishedDelegate(bool purchaseDone);
	public event OnPurchaseProcessFinishedDelegate OnPurchaseProcessFinished;

	private List<PaymentInfo> currentProductList = null;

	/// <summary>
	/// The check stops the unsubscribes from reaching for a PaymentsManager that no longer exists,
	/// for example during teardown.
	/// </summary>
	private void OnDestroy()
	{
		if (SingletonGameObject<PaymentsManager>.exists)
		{
			PaymentsManager.Instance.OnTransactionCompleted -= ShowPopUpPurchaseOk;
			PaymentsManager.Instance.OnTransactionFailed -= ShowPopUpPurchaseError;
			PaymentsManager.Instance.OnRestoreProductCompleted -= ShowPopUpRestoreCompleted;
			PaymentsManager.Instance.OnRestoreFailed -= ShowPopUpRestoreError;
		}
	}

	public void ShowPopUpStore(List<PaymentInfo> productList)
	{
		if (productList == null)
		{
			ShowPopUpError();
			return;
		}
		
		string popupId = string.Empty;
		// Six products give max 4, so GetRange(0, 4) keeps the first four. An empty list gives 0,
		// which shows the error pop-up and leaves popupId empty, so no store pop-up opens.
		int max = Mathf.Min(productList.Count, MAX_BUTTONS_FOR_STORE);
		currentProductList = productList.GetRange(0, max);
		
		switch (currentProductList.Count)
		{
			case 0:
				if (DebugSettings.log) Debug.LogWarning("[PaymentPopUpManager] STORE ERROR. Product list empty when pop up showing.");
				ShowPopUpError();
				break;
			case 1:
				popupId = PopupDefs.POPUP_PURCHASE_X1;
				break;
			case 2:
				popupId = PopupDefs.POPUP_PURCHASE_X2;
				break;
			case 3:
				popupId = PopupDefs.POPUP_PURCHASE_X3;
				break;
			case 4:
				popupId = PopupDefs.POPUP_PURCHASE_X4;
				break;
		}

		if (!string.IsNullOrEmpty(popupId))
		{
			// Removing before adding leaves exactly one registration, even when the store pop-up
			// is shown again before it was closed.
			SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);
			SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.AddListener(HandlePopupPurchaseClosed);
			SingletonGameObject<MainGUI>.Instance.OpenPopup(popupId);
		}
	}

	public void ShowPopUpError()
	{
		PlayAudioError();
		// The close listener is dropped so the close path cannot report a second result on top of
		// the one sent when this info pop-up closes.
		SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.AddListener(HandlePopUpInfoUnloaded_PurchaseNotDone);
		SingletonGameObject<MainGUI>.Instance.OpenPopupInfo(InfoLocalizationDefs.SHOP_ERROR);
	}

	public void Purchase(string id)
	{
		// Subscriptions last for one transaction, because whichever result handler runs removes
		// both of them.
		PaymentsManager.Instance.OnTransactionCompleted += ShowPopUpPurchaseOk;
		PaymentsManager.Instance.OnTransactionFailed += ShowPopUpPurchaseError;
		PaymentsManager.Instance.PurchaseProduct(id);
	}

	public void RestorePurchase()
	{
		PaymentsManager.Instance.OnRestoreProductCompleted += ShowPopUpRestoreCompleted;
		PaymentsManager.Instance.OnRestoreFailed += ShowPopUpRestoreError;
		PaymentsManager.Instance.RestorePurchases();
	}

	public List<PaymentInfo> GetCurrentProductList()
	{
		return currentProductList;
	}

	private void HandlePopupPurchaseClosed()
	{
		SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);
		HandlePopUpInfoUnloaded_PurchaseNotDone();
	}

	/// <summary>
	/// On success the outcome is not reported yet. OnPurchaseProcessFinished(true) fires only when
	/// the confirmation info pop-up is closed.
	/// </summary>
	private void ShowPopUpPurchaseOk()
	{
		PaymentsManager.Instance.OnTransactionCompleted -= ShowPopUpPurchaseOk;
		PaymentsManager.Instance.OnTransactionFailed -= ShowPopUpPurchaseError;

		if (OnPurchseFinished != null)
		{
			OnPurchseFinished();
		}
		// Once the transaction ends, GetCurrentProductList returns null until ShowPopUpStore is
		// called again.
		currentProductList = null;
		// The store close listener is swapped for the info close listener, so closing the store
		// pop-up can no longer report false as well.
		SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.AddListener(HandlePopUpInfoUnloaded_PurchaseDone);
		SingletonGameObject<MainGUI>.Instance.OpenPopupInfo(InfoLocalizationDefs.PURCHASE_OK);
	}

	private void ShowPopUpPurchaseError()
	{
		PaymentsManager.Instance.OnTransactionCompleted -= ShowPopUpPurchaseOk;
		PaymentsManager.Instance.OnTransactionFailed -= ShowPopUpPurchaseError;

		SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);

		if (DebugSettings.log) Debug.LogWarning("[PaymentPopUpManager] STORE ERROR. Purchase error from iOS/Android store.");

		if (OnPurchseFinished != null)
		{
			OnPurchseFinished();
		}
		currentProductList = null;
		PlayAudioError();
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.AddListener(HandlePopUpInfoUnloaded_PurchaseNotDone);
		SingletonGameObject<MainGUI>.Instance.OpenPopupInfo(InfoLocalizationDefs.PURCHASE_ERROR);
	}

	/// <summary>
	/// A completed restore ends through the same true-reporting close handler as a purchase, but it
	/// leaves currentProductList as it is.
	/// </summary>
	private void ShowPopUpRestoreCompleted(string productId)
	{
		PaymentsManager.Instance.OnRestoreProductCompleted -= ShowPopUpRestoreCompleted;
		PaymentsManager.Instance.OnRestoreFailed -= ShowPopUpRestoreError;

		if (OnRestoreFinished != null)
		{
			OnRestoreFinished();
		}
		SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.AddListener(HandlePopUpInfoUnloaded_PurchaseDone);
		SingletonGameObject<MainGUI>.Instance.OpenPopupInfo(InfoLocalizationDefs.RESTORE_OK);
	}

	private void ShowPopUpRestoreError(string error)
	{
		PaymentsManager.Instance.OnRestoreProductCompleted -= ShowPopUpRestoreCompleted;
		PaymentsManager.Instance.OnRestoreFailed -= ShowPopUpRestoreError;

		if (DebugSettings.log) Debug.LogWarning("[PaymentPopUpManager] STORE ERROR. Restore error from iOS/Android store. Possibly timeout");

		if (OnRestoreFinished != null)
		{
			OnRestoreFinished();
		}
		PlayAudioError();
		SingletonGameObject<MainGUI>.Instance.OnPopupPaymentsClosed.RemoveListener (HandlePopupPurchaseClosed);
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.AddListener(HandlePopUpInfoUnloaded_PurchaseNotDone);
		SingletonGameObject<MainGUI>.Instance.OpenPopupInfo(InfoLocalizationDefs.RESTORE_ERROR);
	}

	private void PlayAudioError()
	{
		// The error sound plays only when the current scene is a Scene. Otherwise nothing is
		// played.
		Scene scene = GameManager.Instance.currentScene as Scene;
		if (scene != null)
		{
			scene.PlayAudio(PURCHASE_ERROR_AUDIO_ID);
		}
	}

	private void HandlePopUpInfoUnloaded_PurchaseDone()
	{
		// The handler removes itself, so each info pop-up produces one report.
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.RemoveListener(HandlePopUpInfoUnloaded_PurchaseDone);

		if (OnPurchaseProcessFinished != null)
		{
			OnPurchaseProcessFinished(true);
		}
	}

	private void HandlePopUpInfoUnloaded_PurchaseNotDone()
	{
		SingletonGameObject<MainGUI>.Instance.OnPopupInfoClosed.RemoveListener(HandlePopUpInfoUnloaded_PurchaseNotDone);

		if (OnPurchaseProcessFinished != null)
		{
			OnPurchaseProcessFinished(false);
		}
	}
}
