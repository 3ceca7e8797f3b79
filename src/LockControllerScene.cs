/*
 * Shows a scene-wide lock overlay in the mode reported by the AppLockManager. In purchase mode it
 * is a purchase overlay. In video mode it is a rewarded-video overlay, built only after
 * PaymentsManager returns popup payment info and its image has been downloaded. Overlays are
 * created under a placeholder only when AmIPurchased is false and no popup is open. Otherwise a
 * flag defers creation to Update, which retries once popups close. An empty payment-info reply or
 * a texture download error falls back to the purchase overlay. Overlay buttons route back here and
 * then on to the lock manager or PaymentsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine.UI;
using PaymentsManagerPlugin;

public class LockControllerScene : LockController
{
    [Debug]
    public AppLockManager appLockManager;

    [RedNull]
    public LockScenePurchaseMode lockPurchasePrefab;

    [RedNull]
    public LockSceneVideoMode lockVideoPrefab;

    [RedNull]
    public Transform lockScenePlaceholder;

    [Debug]
    public LockScenePurchaseMode _lockScenePurchaseModeInstance;

    [Debug]
    public LockSceneVideoMode _lockSceneVideoModeInstance;

    public PurchasePopupDefs popupIdForRewardedVideo = PurchasePopupDefs.SUPER_ALL;

    /// <summary>
    /// Set when an overlay could not be created because a popup was open; Update consumes it.
    /// </summary>
    private bool _waitingForPopupManager = false;

    private Texture2D _texForPopup;

    private com.CYNORIX.PopUpsManager.PopUpsSource _popupManager;

    /// <summary>
    /// The mode chosen by the last lock request; Update uses it to decide which overlay to retry.
    /// </summary>
    private LockModeEnum _lockMode;

    /// <summary>
    /// The first entry of the last popup-info reply; it supplies the video overlay's price.
    /// </summary>
    private PaymentInfo _currentPaymentInfo;

    public LockModeEnum LockMode
    {
        get
        {
            return this._lockMode;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Cast of the inherited lockManager. It stays null if the manager is not an
        // AppLockManager, and Lock and the action methods retry the cast.
        this.appLockManager = this.lockManager as AppLockManager; 
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Unsubscribes only when the PaymentsManager singleton exists.
        if (SingletonGameObject<PaymentsManager>.exists)
        {
            SingletonGameObject<PaymentsManager>.Instance.OnRequestPopUpInfoFinished -= this.HandleRequestPopupInfo;
            SingletonGameObject<PaymentsManager>.Instance.OnTransactionFailed -= this.HandleOnTransactionFailed;
        }

        if(this._lockScenePurchaseModeInstance != null)
        {
            Destroy(this._lockScenePurchaseModeInstance.gameObject);
        }

        if(this._lockSceneVideoModeInstance != null)
        {
            Destroy(this._lockSceneVideoModeInstance.gameObject);
        }

        this.StopAllCoroutines();
        this.appLockManager = null;
        this._popupManager = null;
        this._texForPopup = null;
        this._currentPaymentInfo = null;
    }

    private void Update()
    {
        // Polled every frame. Once popups close, creation is re-run for the mode of the pending
        // request.
        if(this._waitingForPopupManager && !this.ArePopupsActive())
        {
            if(this._lockMode == LockModeEnum.PURCHASE_LOCK)
            {
                this.InstantiateLockPurchaseMode();
            }
            else if(this._lockMode == LockModeEnum.VIDEO_LOCK)
            {
                this.InstantiateLockRewardedVideo();
            }

            this._waitingForPopupManager = false;
        }
    }

    private bool ArePopupsActive()
    {
        if(this._popupManager == null)
        {
            // The popup source is looked up lazily from MainGUI and cached. A null source counts
            // as no popup active.
            this._popupManager = SingletonGameObject<MainGUI>.Instance.popupSource;
        }

        if(this._popupManager != null)
        {
            return this._popupManager.IsPopupActive;
        }

        return false;
    }

    public override void Lock()
    {
        if(this.appLockManager == null)
        {
            this.appLockManager = this.lockManager as AppLockManager;  
        }

        // Any other mode leaves the scene unlocked.
        if(this.appLockManager.LockMode == LockModeEnum.PURCHASE_LOCK)
        {
            this.LockPurchaseMode();
        }
        else if(this.appLockManager.LockMode == LockModeEnum.VIDEO_LOCK)
        {
            this.LockVideoMode();
        }
    }

    private void LockPurchaseMode()
    {
        this._lockMode = LockModeEnum.PURCHASE_LOCK;

        // Skips creation while already locked, so repeated Lock calls do not stack overlays.
        if(!this._locked)
        {
            this.InstantiateLockPurchaseMode();            
        }
    }

    private void InstantiateLockPurchaseMode()
    {
        if(this.ArePopupsActive())
        {
            this._waitingForPopupManager = true;
            return;
        }

        // When already purchased, nothing is shown and _locked stays false.
        if(!this.AmIPurchased())
        {
            if(this._lockScenePurchaseModeInstance != null)
            {
                // Any earlier overlay is destroyed before it is replaced.
                Destroy(this._lockScenePurchaseModeInstance.gameObject);
            }

            this._lockScenePurchaseModeInstance = Instantiate<LockScenePurchaseMode>(this.lockPurchasePrefab, Vector3.zero, Quaternion.identity);
            this._lockScenePurchaseModeInstance.lockController = this;

            // Like the video overlay, this keeps its local layout under the placeholder.
            this._lockScenePurchaseModeInstance.transform.SetParent(this.lockScenePlaceholder, false);
            // Forces unit scale whatever the prefab's own scale is.
            this._lockScenePurchaseModeInstance.transform.localScale = Vector3.one;

            this._locked = true;

            this.appLockManager.InvokeOnUpdateMainLock();
        }

        this._waitingForPopupManager = false;
    }

    public override void Unlock()
    {
        Debug.Log("[LockControllerScene] Unlock");

        // Only a real lock is torn down. The cached texture, payment info and any deferred request
        // are dropped, so a later Lock starts fresh.
        if(this._locked)
        {

            if(this._lockScenePurchaseModeInstance != null)
            {
                Destroy(this._lockScenePurchaseModeInstance.gameObject);
            }

            if(this._lockSceneVideoModeInstance != null)
            {
                Destroy(this._lockSceneVideoModeInstance.gameObject);
            }

            this._texForPopup= null;
            this._currentPaymentInfo = null;
            this._waitingForPopupManager = false;

            this._locked = false;
            this.appLockManager.InvokeOnUpdateMainLock();
        }
    }

    private void LockVideoMode()
    {
        this._lockMode = LockModeEnum.VIDEO_LOCK;

        // Removing before adding keeps a single subscription when Lock runs repeatedly.
        SingletonGameObject<PaymentsManager>.Instance.OnRequestPopUpInfoFinished -= this.HandleRequestPopupInfo;
        SingletonGameObject<PaymentsManager>.Instance.OnRequestPopUpInfoFinished += this.HandleRequestPopupInfo;

        SingletonGameObject<PaymentsManager>.Instance.RequestPopUpInfo(PurchaseUtils.GetPurchasePopupId(this.popupIdForRewardedVideo));
    }

    private void HandleRequestPopupInfo(List<PaymentInfo> popupInfoList)
    {
        // One-shot handler: it unsubscribes itself, so each request subscribes again.
        SingletonGameObject<PaymentsManager>.Instance.OnRequestPopUpInfoFinished -= this.HandleRequestPopupInfo;

        if(popupInfoList == null || popupInfoList.Count == 0)
        {
            Debug.LogWarning("[LockControllerScene] RequestPopupInfo response with 0 PopupInfo -> Using PurchaseMode");
            this.LockPurchaseMode();
            return;
        }

        this._currentPaymentInfo = popupInfoList[0];
        // Only the first entry is used. The overlay is built in the download callback, not here.
        StartCoroutine(FileDownloader.DownloadTexture(this._currentPaymentInfo.imagePath, this.HandleRemoteTextureDownload, true, true, true));
    }

    private void HandleRemoteTextureDownload(bool isError, string fileName, string response, Texture2D tex, bool readedFromServer)
    {
        if(isError)
        {
            Debug.LogWarning("[LockControllerScene] RemoteTexture Error -> Using PurchaseMode");
            this.LockPurchaseMode();
            return;
        }

        // The texture is cached so that creation deferred to Update can still use it.
        this._texForPopup= tex;
        
        this.InstantiateLockRewardedVideo();
    }

    private void InstantiateLockRewardedVideo()
    {
        if(this.ArePopupsActive())
        {
            this._waitingForPopupManager= true;
            return;
        }

        if(!this.AmIPurchased())
        {
            if(this._lockSceneVideoModeInstance != null)
            {
                Destroy(this._lockSceneVideoModeInstance.gameObject);
            }

            this._lockSceneVideoModeInstance = Instantiate<LockSceneVideoMode>(this.lockVideoPrefab, Vector3.zero, Quaternion.identity);
            this._lockSceneVideoModeInstance.lockController = this;

            this._lockSceneVideoModeInstance.transform.SetParent(this.lockScenePlaceholder, false);
            this._lockSceneVideoModeInstance.transform.localScale = Vector3.one;

            // Fills the overlay from the cached texture and the price of the first payment info,
            // then hides its loading indicator.
            this._lockSceneVideoModeInstance.SetImage(this._texForPopup);
            this._lockSceneVideoModeInstance.SetPrice(this._currentPaymentInfo.price);
            this._lockSceneVideoModeInstance.SetPurchaseBtnAnimationEnabled();
            this._lockSceneVideoModeInstance.SetLoadingEnabled(false);

            this._locked = true;

            this.appLockManager.InvokeOnUpdateMainLock();
        }

        this._waitingForPopupManager = false;
    }

    public void DoActionShowRewardedVideo()
    {
        if(this.appLockManager == null)
        {
            this.appLockManager = this.lockManager as AppLockManager;  
        }

        this.appLockManager.DoActionShowRewardedVideo(this);
    }

    public void DoActionShowStore()
    {
        if(this.appLockManager == null)
        {
            this.appLockManager = this.lockManager as AppLockManager;  
        }

        this.appLockManager.DoActionShowStore(this);
    }


    public void DoActionDoPurchase()
    {
        // Always buys the SUPER_ALL product, whatever popupIdForRewardedVideo is. The loading
        // indicator stays on until a failure callback turns it off.
        string purchaseId = PurchaseUtils.GetPurchaseId(PurchaseDefs.SUPER_ALL);
        SingletonGameObject<PaymentsManager>.Instance.PurchaseProduct(purchaseId);

        if(this._lockSceneVideoModeInstance != null)
        {
            this._lockSceneVideoModeInstance.SetLoadingEnabled(true);
        }

        SingletonGameObject<PaymentsManager>.Instance.OnTransactionFailed -= this.HandleOnTransactionFailed;
        SingletonGameObject<PaymentsManager>.Instance.OnTransactionFailed += this.HandleOnTransactionFailed;
    }

    private void HandleOnTransactionFailed()
    {
        // Also one-shot. The store error popup appears only while a video overlay exists.
        SingletonGameObject<PaymentsManager>.Instance.OnTransactionFailed -= this.HandleOnTransactionFailed;

        if(this._lockSceneVideoModeInstance != null)
        {
            this._lockSceneVideoModeInstance.SetLoadingEnabled(false);

            this.ShowStoreError();
        }
    }

    private void ShowStoreError()
    {
        SingletonGameObject<MainGUI>.Instance.OpenPopupInfo(InfoLocalizationDefs.SHOP_ERROR);
    }
}
