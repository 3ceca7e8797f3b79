/*
 * Drives a store pop-up. Start gets the PaymentPopUpManager from the PaymentsManager singleton,
 * collects the child buttons and assigns one product to each. It closes the pop-up when the counts
 * don't match. Purchase and RestorePurchase hand off to that manager and hide the loading overlay
 * when it raises OnPurchseFinished. Until Start has run, both return without doing anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentsPopUpController : MonoBehaviour 
{
	public GameObject loading;

	public PaymentPopUpButton[] buttons;
	
	public PaymentPopUpRestoreButton restoreButton;

	private PaymentPopUpManager popupManager;


	// Use this for initialization
	void Start () 
	{
		popupManager = com.CYNORIX.GameManagerFramework.SingletonGameObject<PaymentsManager>.Instance.paymentPopUpManager;

		// Child buttons found here replace any assigned by hand, and their order sets which
		// product each one shows.
		buttons = GetComponentsInChildren<PaymentPopUpButton>();

		restoreButton = GetComponentInChildren<PaymentPopUpRestoreButton>();

		ConfigurePopUp();
		
	}

    void OnDestroy ()
    {
        // Frees assets that are no longer referenced once the pop-up is gone.
        Resources.UnloadUnusedAssets();
    }
	
	public void Purchase(string id)
	{
        if (popupManager == null || string.IsNullOrEmpty(id))
        {
            return;
        }

		if (loading != null)
        {
			loading.SetActive (true);
		}

		// The overlay turned on above is turned off by DeactivateLoading when the manager reports
		// the purchase finished.
		popupManager.OnPurchseFinished += DeactivateLoading;

        popupManager.Purchase(id);
	}
	
	public void RestorePurchase()
	{
        if (popupManager == null)
        {
            return;
        }

	    popupManager.OnPurchseFinished += DeactivateLoading;
        popupManager.RestorePurchase();
	}
	

	public void CloseStore()
	{
        com.CYNORIX.GameManagerFramework.SingletonGameObject<MainGUI>.Instance.CloseCurrentPopup();
    }

    void ConfigurePopUp ()
    {
        if (popupManager == null || buttons == null)
        {
            return;
        }
		
		List<PaymentInfo> currentProductList = popupManager.GetCurrentProductList();

        // The match must be exact; for example, three products and four buttons close the store.
        if (currentProductList == null || currentProductList.Count != buttons.Length)
        {
			//ERROR closing popup
			CloseStore();
			return;
		}
		
		ConfigurePopUpButtons(currentProductList);

		ConfigureRestoreButton();

		// Only the success path hides the loading overlay here.
		if (loading != null)
        {
			loading.SetActive (false);
		}
	}

	void DeactivateLoading()
	{
		if (loading != null) {
			loading.SetActive (false);
		}
	}

	void ConfigurePopUpButtons (List<PaymentInfo> currentProductList)
    {
        if (currentProductList == null)
        {
            return;
        }

		for (int i = 0; i < currentProductList.Count; i++)
        {
            // The index is safe because ConfigurePopUp already checked that both counts are equal.
            buttons[i].ConfigurePopUpButton(currentProductList[i]);
        }
	}

	void ConfigureRestoreButton ()
    {
        if (restoreButton == null)
        {
            return;
        }

		//ANDROID AND IOS
		restoreButton.gameObject.SetActive(false);
    }

}
