/*
 * Runs in-app purchases: it builds a payment catalog from a merged common-plus-device config,
 * loads store products through Prime31 IAP, stores purchases in PersistenceManager, and shows or
 * describes store popups. UpdateConfig starts four coroutines that act as a chain through shared
 * flags. They download and apply the JSON config, fill the lookup dictionaries, request store
 * products, and finally raise OnUpdateConfigFinished with an error code. An error set by any step,
 * or by the Update timeout, ends the remaining waits early. Purchases and restores share one lock.
 * On success, RegisterPurchase marks the bought id, all its descendants in the payment hierarchy,
 * and each ancestor whose descendants are all owned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using com.CYNORIX.Common;
using com.CYNORIX.Common.Collections;
using Prime31;

/// <summary>
/// Used as a singleton through its base class. The payment, hierarchy, popup and product
/// dictionaries stay empty until FillDatabase and the product request have run, so most queries
/// give default answers before the first update ends.
/// </summary>
public class PaymentsManager : SingletonGameObject<PaymentsManager>
{
    /// <summary>
    /// Callback signatures for the events below. The config-finished callback gets one of the
    /// ERROR_UPDATING_* codes, where the empty string means success. The popup-info callback gets
    /// null when the database failed to load.
    /// </summary>
    public delegate void OnUpdateConfigFinishedDelegate(string error);
    public delegate void OnRestoreProductCompletedDelegate(string productId);
    public delegate void OnRestoreFailedDelegate (string error);
    public delegate void OnTransactionCompletedDelegate();
    public delegate void OnTransactionFailedDelegate();
    public delegate void OnRequestPopUpInfoFinishedDelegate(List<PaymentInfo> popupInfoList);
    public delegate void OnPurchaseProcessFinishedDelegate(bool purchaseDone);
    public delegate void OnRemoveAllPaymentsDelegate(bool purchaseRemoved);

    /// <summary>
    /// Every event is raised only after a null check, so having no subscribers is allowed.
    /// </summary>
    public event OnUpdateConfigFinishedDelegate OnUpdateConfigFinished;
    public event OnRestoreProductCompletedDelegate OnRestoreProductCompleted;
    public event OnRestoreFailedDelegate OnRestoreFailed;
    public event OnTransactionCompletedDelegate OnTransactionCompleted;
    public event OnTransactionFailedDelegate OnTransactionFailed;
    public event OnRequestPopUpInfoFinishedDelegate OnRequestPopUpInfoFinished;
    public event OnPurchaseProcessFinishedDelegate OnPurchaseProcessFinished;
    public event OnRemoveAllPaymentsDelegate OnRemoveAllPayments;

    /// <summary>
    /// Passed to OnRestoreFailed when a restore gets no result within TIME_OUT seconds.
    /// </summary>
    public const string RESTORE_ERROR_TIMEOUT = "TIMEOUT";

    private const string CONFIG_ANDROID = "Android";
    private const string CONFIG_IPAD = "Ipad";
    private const string CONFIG_IPHONE = "Iphone";

    /// <summary>
    /// Payment id checked by AreAdsPurchased; a purchase or restore that makes it owned turns
    /// banners off.
    /// </summary>
    private const string PURCHASE_ADS_ID = "virtual.adds";
    /// <summary>
    /// Measured in unscaled time, so a timeScale pause does not stretch it; Update uses it to end a
    /// restore or a config update.
    /// </summary>
    private const float TIME_OUT = 10.0f;
    private const string DEFAULT_LENGUAGE = "English";

    /// <summary>
    /// The empty string means no error and ThereIsUpdatingError compares against it. Any non-empty
    /// code, ERROR_UPDATING_TIME_OUT included, ends the waits in the update coroutines.
    /// </summary>
    public const string ERROR_UPDATING_NONE = "";
    public const string ERROR_UPDATING_DATABASE = "ERROR_DATABASE";
    public const string ERROR_UPDATING_LOAD_PRODUCTS = "ERROR_LOAD_PRODUCTS";
    public const string ERROR_UPDATING_TIME_OUT = "ERROR_TIME_OUT";

    /// <summary>
    /// PersistenceManager key set true once GetLocalVersionConfig has built a version config; it
    /// decides whether later runs rebuild or reload it.
    /// </summary>
    public const string SAVED_VERSION = "SAVED_VERSION";

    #region PUBLIC_EDITOR_VARS
    [RedNull]
    public PaymentsConfigAsset localConfig;
    [RedNull]
    public PaymentsVersionDataConfigAsset currentVersionConfig;
    /// <summary>
    /// Cap on how many entries of a popup's payment list GetPaymentsForPopUp looks at before it
    /// drops owned ones.
    /// </summary>
    public int maxPaymentsForPopup = 4;
    #endregion

    #region PUBLIC_VARS
    /// <summary>
    /// Merged common and device settings chosen by GetDeviceConfig, replaced after every JSON
    /// download. Most getters read it directly, so it must be set before they are called.
    /// </summary>
    public PaymentsDeviceConfig deviceConfig;
    /// <summary>
    /// AB variant picked from deviceConfig by the device type plus ABTestManager's suffix;
    /// GetLockConfigItemForScene searches it.
    /// </summary>
    public ABTestConfigItem currentABTestConfig;
    [RedNull]
    public PaymentPopUpManager paymentPopUpManager;
    /// <summary>
    /// Seconds after an accepted ShowStorePopUp call during which further calls are ignored.
    /// </summary>
    public float activateShowingPopupTime = 2.0f;
    [Debug]
    public bool simulateWrongUpdating;
    [Debug]
    public bool simulateWrongPurchase;
    /// <summary>
    /// FillDatabase overwrites this with the images config version when that version is non-empty.
    /// </summary>
    [Debug]
    public string imagesVersion = "0";
    public bool logProducts;
    /// <summary>
    /// Set true at the end of an update, after OnUpdateConfigFinished is raised; once it is set,
    /// Initialize returns early.
    /// </summary>
    public bool ready;
    #endregion
    #region PRIVATE_EDITOR_VARS
    #endregion
    #region PRIVATE_VARS
    /// <summary>
    /// Payment config keyed by paymentId. Its keys are the app's payment id list used by
    /// GetPaymentIds, AreAllPaymentsPurchased, RemoveAllPayments and product loading.
    /// </summary>
    private Dictionary<string, PaymentConfigItem> _appPaymentsConfigDict = new Dictionary<string, PaymentConfigItem>();
    /// <summary>
    /// Hierarchy entries keyed by paymentId, each listing direct children; the recursive child and
    /// parent searches walk it.
    /// </summary>
    private Dictionary<string, PaymentHierarchyItem> _appPaymentsHierarchyDict = new Dictionary<string, PaymentHierarchyItem>();
    /// <summary>
    /// Maps a popup id to the ordered payment ids of its valid buttons, as built by AddPopUpConfig.
    /// </summary>
    private Dictionary<string, string[]> _popUpPaymentsConfigDict = new Dictionary<string, string[]>();
    /// <summary>
    /// Store products from the last product request, keyed by productId; the first entry wins on
    /// repeated ids.
    /// </summary>
    private Dictionary<string, Prime31.IAPProduct> _productsDict = new Dictionary<string, Prime31.IAPProduct>();
    /// <summary>
    /// Behaviour config per scene after the purchase lock expires; the first entry per sceneId
    /// wins.
    /// </summary>
    private Dictionary<string, SceneBehaviourLockConfig> _sceneBehavioursAfteExpireLockDict = new Dictionary<string, SceneBehaviourLockConfig>();
    /// <summary>
    /// Popup ids held until the matching one-shot OnUpdateConfigFinished handler uses them and
    /// clears them.
    /// </summary>
    private string _popUpIdToShow;
    private string _popUpIdToRequest;
    /// <summary>
    /// Together with _restoreTime this drives the restore timeout in Update.
    /// </summary>
    private bool _isRestoring;
    /// <summary>
    /// Taken at the start of a purchase or restore and released by the completed, failed or
    /// timed-out handlers.
    /// </summary>
    private bool _purchasingLock;
    private float _restoreTime;
    /// <summary>
    /// True while the update coroutines run. UpdateConfig returns early while it is set, and
    /// _updatingTime marks the start for the timeout.
    /// </summary>
    private bool _updadingConfig;
    private float _updatingTime;
    /// <summary>
    /// Step flags the update coroutines wait on, set in this order; UpdateConfig resets all three.
    /// </summary>
    private bool _configDownloaded;
    private bool _filledDatabase;
    private bool _productsLoaded;
    private string _updatingError = string.Empty;
    /// <summary>
    /// Cleared for activateShowingPopupTime seconds after ShowStorePopUp and set again on every
    /// level load.
    /// </summary>
    private bool _activeShowingPopup = true;
    #endregion
    #region GET_SET
    #endregion

    #region MONOBEHAVIOUR_METHODS
    protected virtual void Start()
    {
        // Only warns here; Initialize returns early for the same case, so no update starts without
        // localConfig.
        if (localConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] localConfig == NULL");
        }
        // The debug switches are reset at start, so values set in the inspector do not carry into
        // play.
        simulateWrongUpdating = false;
        simulateWrongPurchase = false;
        logProducts = false;

        Initialize();
    }

    /// <summary>
    /// Every scene load re-enables popups and refreshes the config; the refresh is ignored if an
    /// update is already running.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        _activeShowingPopup = true;

        UpdateConfig();
    }

    /// <summary>
    /// The ready guard only holds after the first update has finished, so earlier calls run again;
    /// UpdateConfig's own guard stops that from starting a second update.
    /// </summary>
    public override void Initialize()
    {
        if (ready)
        {
            return;
        }
        if (localConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] localConfig is null. INVALID PAYMENTS CONFIG");
            return;
        }

        // Loads the stored local config before any download, so a device config can be built at
        // once; the later JSON download may replace it.
        localConfig.ImportFromLocalConfig();
        //android/ipad/iphone
        this.GetDeviceConfig();

        UpdateConfig();
        // Removing before adding keeps the handler subscribed once even if Initialize runs more
        // than once.
        GoogleIABManager.queryInventorySucceededEvent -= RestoreAndroidPurchases;
        GoogleIABManager.queryInventorySucceededEvent += RestoreAndroidPurchases;
     
    }

    public void Update()
    {
        // Example: a restore started at unscaledTime 100 times out on the first frame after 110.
        if (_isRestoring && Time.unscaledTime - _restoreTime > TIME_OUT)
        {
            _isRestoring = false;
            RestorationTimeoutFailed();
        }

        // Setting the error makes every waiting update coroutine leave its loop;
        // _FinishUpdateConfig then clears _updadingConfig and reports ERROR_UPDATING_TIME_OUT.
        // Until that happens this sets the same code on each frame.
        if (_updadingConfig && Time.unscaledTime - _updatingTime > TIME_OUT)
        {
            this.SetUpdatingError(ERROR_UPDATING_TIME_OUT);
        }
    }
    /// <summary>
    /// Removes the one-shot popup handlers in case an update never finished, and the inventory
    /// handler added in Initialize.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        OnUpdateConfigFinished -= OnUpdateConfigFinished_ShowStorePopup;
        OnUpdateConfigFinished -= OnUpdateConfigFinished_RequestPopUpInfo;

        currentABTestConfig = null;
        GoogleIABManager.queryInventorySucceededEvent -= RestoreAndroidPurchases;
    }
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Only one update runs at a time. A second call returns at once, and any
    /// OnUpdateConfigFinished handler its caller added fires when the running update finishes.
    /// </summary>
    public void UpdateConfig()
    {
        if (_updadingConfig)
        {
            return;
        }
        // The error must be cleared first: _DownloadConfig skips the download when an error is
        // set, and the other coroutines would stop waiting at once.
        SetUpdatingError(string.Empty);
        _updadingConfig = true;
        _updatingTime = Time.unscaledTime;
        _configDownloaded = false;
        _filledDatabase = false;
        _productsLoaded = false;
        // All four coroutines start now and hand over through flags. The download sets
        // _configDownloaded, the fill sets _filledDatabase, the product request sets
        // _productsLoaded, and the finish step waits for that last flag.
        StartCoroutine(_DownloadConfig());
        StartCoroutine(_FillData());
        StartCoroutine(_LoadProducts());
        StartCoroutine(_FinishUpdateConfig());
    }

    /// <summary>
    /// StopAllCoroutines also stops a running popup delay, which leaves popups disabled until the
    /// next level load; the step flags keep their values.
    /// </summary>
    public void StopUpdatingConfig()
    {
        _updadingConfig = false;
        StopAllCoroutines();
    }

    public bool AreAdsPurchased()
    {
        return IsPaymentPurchased(PURCHASE_ADS_ID);
    }

    /// <summary>
    /// Returns true when the payment config is empty, because the loop then has nothing to reject;
    /// free payments count as purchased.
    /// </summary>
    public bool AreAllPaymentsPurchased()
    {
        bool allPurchased = true;
        string[] allPayments = GetPaymentIds();
        foreach (string p in allPayments)
        {
            if (!IsPaymentPurchased(p))
            {
                allPurchased = false;
                break;
            }
        }
        return allPurchased;
    }

    /// <summary>
    /// The language name comes from Application.systemLanguage, for example Spanish, and falls back
    /// to English when the images config does not list it. No separator is added after imagesPath,
    /// so imagesPath images/ with id pack1 gives images/English/pack1.png.
    /// </summary>
    public string GetImagePathForPayment(string paymentId)
    {
        string imagePath = string.Empty;
        String prefix = Application.systemLanguage.ToString();
        if (deviceConfig == null || deviceConfig.GetImagesConfig() == null || deviceConfig.GetImagesConfig().languages == null || !deviceConfig.GetImagesConfig().languages.Contains(prefix))
        {
            prefix = DEFAULT_LENGUAGE;
        }
        string path = deviceConfig.GetImagesConfig().imagesPath;
        imagePath = path + prefix + "/" + paymentId + ".png";
        return imagePath;
    }

    /// <summary>
    /// Returns the first lock entry whose sceneId matches, or null; currentABTestConfig must be
    /// set.
    /// </summary>
    public LockConfigItem GetLockConfigItemForScene(string sceneName)
    {
        LockConfigItem result = null;
        {
            foreach (LockConfigItem l in currentABTestConfig.lockConfig)
            {
                if (sceneName == l.sceneId)
                {
                    result = l;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// False for ids missing from the payment config.
    /// </summary>
    public bool IsPaymentFree(string paymentId)
    {
        PaymentConfigItem paymentConfig = GetPaymentConfig(paymentId);
        if (paymentConfig != null)
        {
            return paymentConfig.free;
        }
        return false;
    }

    /// <summary>
    /// An empty id counts as purchased. Otherwise a saved flag in PersistenceManager or a free
    /// entry in the payment config makes the id purchased.
    /// </summary>
    public bool IsPaymentPurchased(string paymentId)
    {
        bool purchased = false;
        if (paymentId != string.Empty)
        {
            purchased = IsPurchaseSaved(paymentId) || IsPaymentFree(paymentId);
        }
        else
        {
            purchased = true;
        }
        return purchased;
    }

    /// <summary>
    /// Checks the whole descendant set, not only direct children; false for an empty id.
    /// </summary>
    public bool IsAnyChildPaymentPurchased(string paymentId)
    {
        string[] childrenIds = this.GetAllChildPaymentIds(paymentId);
        if (childrenIds == null)
        {
            return false;
        }

        bool purchased = false;
        for (int i = 0; i < childrenIds.Length; i++)
        {
            string childId = childrenIds[i];
            if (IsPaymentPurchased(childId))
            {
                purchased = true;
                break;
            }
        }
        return purchased;
    }

    /// <summary>
    /// An id with no hierarchy entry has an empty descendant list, so the loop passes and the
    /// result is true; only an empty id gives false. UpdateParentsPurchases decides on ancestors
    /// with this check.
    /// </summary>
    public bool AreAllChildPaymentPurchased(string paymentId)
    {
        string[] childrenIds = this.GetAllChildPaymentIds(paymentId);
        if (childrenIds == null)
        {
            return false;
        }

        bool purchased = true;
        for (int i = 0; i < childrenIds.Length; i++)
        {
            string childId = childrenIds[i];
            if (!IsPaymentPurchased(childId))
            {
                purchased = false;
                break;
            }
        }
        return purchased;
    }

    /// <summary>
    /// Free or already saved ids fail at once without a store call. The store callback goes to
    /// TransactionCompleted or TransactionFailed, and both release _purchasingLock.
    /// </summary>
    public void PurchaseProduct(string productId)
    {
        if (!_purchasingLock)
        {
            this._purchasingLock = true;
            if (!IsPaymentPurchased(productId))
            {
                Prime31.IAP.purchaseNonconsumableProduct(productId, (bool success, string errorMsg) =>
                            {
                                if (success)
                                {
                                    this.TransactionCompleted(productId);
                                }
                                else
                                {
                                    this.TransactionFailed(productId, errorMsg);
                                }
                            });
            }
            else
            {
                this.TransactionFailed(productId, "Product already purchased");
            }
        }
        else
        {
            this.TransactionFailed(productId, "Payment manager busy");
        }
    }

    /// <summary>
    /// The timer starts even when the lock is held. In that case no store call is made, and the
    /// restore ends through the Update timeout, which reports TIMEOUT and clears the lock. Each
    /// time the store callback runs with a product id, that product is registered.
    /// </summary>
    public void RestorePurchases()
    {
        {
            this._restoreTime = Time.unscaledTime;
            this._isRestoring = true;
            if (!_purchasingLock)
            {
                Prime31.IAP.restoreCompletedTransactions((string productId) =>
                                                         {
                                                         RestorationCompleted(productId);
                                                         });
            }
            this._purchasingLock = true;
        }
    }

    /// <summary>
    /// Null for an empty id, or for one the store did not return in the last product request.
    /// </summary>
    public Prime31.IAPProduct GetProduct(string productId)
    {
        if (String.IsNullOrEmpty(productId))
        {
            return null;
        }
        Prime31.IAPProduct rProduct = null;
        this._productsDict.TryGetValue(productId, out rProduct);
        return rProduct;
    }

    /// <summary>
    /// Clears the saved flag of every purchased id in the payment config, free ones included, and
    /// consumes each through GoogleIAB. The event reports true only when at least one id was
    /// removed.
    /// </summary>
    public void RemoveAllPayments()
    {
        string[] ids = GetPaymentIds();
        List<string> productIdList = new List<string>();
        if (ids != null)
        {
            int i = 0;
            for (i = 0; i < ids.Length; i++)
            {
                string paymentId = ids[i];
                if (IsPaymentPurchased(paymentId))
                {
                    Debug.Log("[PaymentsManager] Remove payment " + paymentId);
                    productIdList.Add(paymentId);
                    PersistenceManager.RemoveKey(paymentId);
                }
            }
        }
        for(byte b = 0; b < productIdList.Count; b++ )
        {
            GoogleIAB.consumeProduct(productIdList[b]);
        }

        bool purchaseOk = productIdList.Count > 0 ? true : false;

        if (OnRemoveAllPayments != null)
        {
            OnRemoveAllPayments(purchaseOk);
        }
    }

    /// <summary>
    /// These getters read deviceConfig directly, so they need a device config from GetDeviceConfig.
    /// </summary>
    public int GetBackgroundTimeForResetVideo()
    {
        return deviceConfig.backgroundTimeForResetVideo;
    }

    public int GetExpirationHoursToDisablePurchaseLock()
    {
        return deviceConfig.GetPurchaseLockExpirationConfig().expiredHoursToDisablePurchaseLock;
    }

    /// <summary>
    /// Null when the scene has no entry.
    /// </summary>
    public SceneBehaviourLockConfig GetSceneBehaviourAfterExpireConfig(string sceneId)
    {
        SceneBehaviourLockConfig rSceneBehaviour = null;
        this._sceneBehavioursAfteExpireLockDict.TryGetValue(sceneId, out rSceneBehaviour);
        return rSceneBehaviour;
    }

    public AutoShowStoreConfig GetAutoShowStoreConfig()
    {
        return deviceConfig.GetAutoShowStoreConfig();
    }
    #endregion

    #region STORE_METHODS
    /// <summary>
    /// Null only for an empty id; an id without a hierarchy entry gives an empty array.
    /// </summary>
    public string[] GetAllChildPaymentIds(string paymentId)
    {
        string[] allChildren = null;
        List<string> childrenList = this.GetAllChildPaymentsRecursive(paymentId);
        if (childrenList != null)
        {
            allChildren = childrenList.ToArray();
        }
        return allChildren;
    }

    /// <summary>
    /// Null only for an empty id; an id that no hierarchy entry lists as a child gives an empty
    /// array.
    /// </summary>
    public string[] GetAllParentsPaymentIds(string paymentId)
    {
        string[] allParents = null;
        List<string> childrenList = this.GetAllParentPaymentsRecursive(paymentId);
        if (childrenList != null)
        {
            allParents = childrenList.ToArray();
        }
        return allParents;
    }

    /// <summary>
    /// Each accepted call blocks further calls for activateShowingPopupTime seconds, even when
    /// popUpId is empty. The handler is added before UpdateConfig, so it runs when this update, or
    /// one already running, finishes.
    /// </summary>
    public void ShowStorePopUp(string popUpId)
    {
        if (!_activeShowingPopup)
        {
            return;
        }
        StartCoroutine(_ActivateShowingPopupDelay(activateShowingPopupTime));
        if (string.IsNullOrEmpty(popUpId))
        {
            return;
        }
        this._popUpIdToShow = popUpId;
        this.OnUpdateConfigFinished += OnUpdateConfigFinished_ShowStorePopup;
        UpdateConfig();
    }

    /// <summary>
    /// No rate limit applies here. The handler is added before UpdateConfig, so it fires when the
    /// current or new update ends and reports the buttons for the stored popup id.
    /// </summary>
    public void RequestPopUpInfo(string popUpId)
    {
        this._popUpIdToRequest = popUpId;
        this.OnUpdateConfigFinished += OnUpdateConfigFinished_RequestPopUpInfo;
        UpdateConfig();
    }

    /// <summary>
    /// These return the dictionary objects themselves, which CleanDatabase empties and FillDatabase
    /// refills on each update.
    /// </summary>
    public Dictionary<string, PaymentConfigItem> GetPaymentsConfigDict()
    {
        return this._appPaymentsConfigDict;
    }

    public Dictionary<string, PaymentHierarchyItem> GetPaymentsHierarchyDict()
    {
        return this._appPaymentsHierarchyDict;
    }

    public Dictionary<string, string[]> GetPopUpPaymentsConfigDict()
    {
        return this._popUpPaymentsConfigDict;
    }

    public Dictionary<string, Prime31.IAPProduct> GetProductsDict()
    {
        return this._productsDict;
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Runs for each restored product. It frees the lock and ends the restore timer before
    /// registering, so a later Update does not report a timeout.
    /// </summary>
    private void RestorationCompleted(string productId)
    {
        this._purchasingLock = false;
        this._isRestoring = false;
        this.RegisterPurchase(productId);
        if (AreAdsPurchased())
        {
            com.CYNORIX.GameManagerFramework.SingletonGameObject<AdsManager>.Instance.SetBannersActive(false);
        }
        if (this.OnRestoreProductCompleted != null)
        {
            OnRestoreProductCompleted(productId);
        }
    }

    /// <summary>
    /// Frees the lock so purchases can start again, then reports TIMEOUT to listeners.
    /// </summary>
    private void RestorationTimeoutFailed()
    {
        this._purchasingLock = false;
        this._isRestoring = false;
        Debug.LogWarning("[PaymentsManager] Restoration timeout failed.");
        if (this.OnRestoreFailed != null)
        {
            OnRestoreFailed(RESTORE_ERROR_TIMEOUT);
        }
    }

    /// <summary>
    /// Registers the product and its hierarchy effects before raising OnTransactionCompleted, so
    /// listeners already see the new purchased state; analytics are tracked last.
    /// </summary>
    private void TransactionCompleted(string productId)
    {
        this._purchasingLock = false;
        this.RegisterPurchase(productId);
        if (AreAdsPurchased())
        {
            com.CYNORIX.GameManagerFramework.SingletonGameObject<AdsManager>.Instance.SetBannersActive(false);
        }
        if (this.OnTransactionCompleted != null)
        {
            OnTransactionCompleted();
        }

        AnalyticsManager.GetInstance().TrackPurchaseOk(productId);
    }

    /// <summary>
    /// Also reached for the busy and already-purchased cases, not only store failures; listeners
    /// get no reason, only the log does.
    /// </summary>
    private void TransactionFailed(string productId, string errorMsg)
    {
        this._purchasingLock = false;
        Debug.LogWarning("[PaymentsManager] Transaction failed: " + errorMsg);
        if (this.OnTransactionFailed != null)
        {
            OnTransactionFailed();
        }

        AnalyticsManager.GetInstance().TrackPurchaseError(productId);
    }

    /// <summary>
    /// Passes the popup manager's purchase result on to this manager's listeners.
    /// </summary>
    private void HandlePopupPruchaseProcessFinished(bool purchaseDone)
    {
        if (this.OnPurchaseProcessFinished != null)
        {
            OnPurchaseProcessFinished(purchaseDone);
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so it runs once per request. Only a database error gives a null
    /// list; a timeout or product error still builds a list from whatever products are loaded, and
    /// that list may be empty.
    /// </summary>
    private void OnUpdateConfigFinished_RequestPopUpInfo(string error)
    {
        this.OnUpdateConfigFinished -= OnUpdateConfigFinished_RequestPopUpInfo;

        List<PaymentInfo> result = null;

        if (GetUpdatingError() != ERROR_UPDATING_DATABASE)
        {
            result = this.GetPopUpButtonsInfo(this._popUpIdToRequest);
        }

        if (this.OnRequestPopUpInfoFinished != null)
        {
            OnRequestPopUpInfoFinished(result);
        }

        this._popUpIdToRequest = null;
    }

    /// <summary>
    /// Remove-then-add on the popup manager keeps a single result handler across repeated shows.
    /// Any error code, or a popup with no unowned loaded products, shows the error popup instead of
    /// the store.
    /// </summary>
    private void OnUpdateConfigFinished_ShowStorePopup(string error)
    {
        this.OnUpdateConfigFinished -= OnUpdateConfigFinished_ShowStorePopup;

        paymentPopUpManager.OnPurchaseProcessFinished -= HandlePopupPruchaseProcessFinished;
        paymentPopUpManager.OnPurchaseProcessFinished += HandlePopupPruchaseProcessFinished;

        if (!ThereIsUpdatingError())
        {
            List<PaymentInfo> popUpButtonsInfo = GetPopUpButtonsInfo(this._popUpIdToShow);
            if (popUpButtonsInfo != null && popUpButtonsInfo.Count > 0)
            {
                paymentPopUpManager.ShowPopUpStore(popUpButtonsInfo);

            }
            else
            {
                Debug.LogWarning("[PaymentsManager] STORE ERROR. Product list empty for popUpId: " + this._popUpIdToShow);
                paymentPopUpManager.ShowPopUpError();
            }
        }
        else
        {
            if (GetUpdatingError() == ERROR_UPDATING_DATABASE)
            {
                Debug.LogWarning("[PaymentsManager] STORE ERROR. Error in download or fill database");
                paymentPopUpManager.ShowPopUpError();
            }
            else if (GetUpdatingError() == ERROR_UPDATING_LOAD_PRODUCTS)
            {
                Debug.LogWarning("[PaymentsManager] STORE ERROR. Error in load products");
                paymentPopUpManager.ShowPopUpError();
            }
            else
            {
                Debug.LogWarning("[PaymentsManager] STORE ERROR. Unknown error");
                paymentPopUpManager.ShowPopUpError();
            }
        }
        _popUpIdToShow = null;
    }

    private bool IsPurchaseSaved(string paymentId)
    {
        return PersistenceManager.GetBool(paymentId);
    }

    /// <summary>
    /// Order matters: descendants are saved before ancestors are checked, because an ancestor is
    /// saved only when all its descendants, the bought id among them, count as purchased. Example:
    /// A has children B and C; buying B saves B, and A stays unsaved until C is owned too.
    /// </summary>
    private void RegisterPurchase(string paymentId)
    {
        this.SavePurchase(paymentId);
        this.UpdateChildrenPurchases(paymentId);
        this.UpdateParentsPurchases(paymentId);
    }

    /// <summary>
    /// Handler for GoogleIABManager's inventory query; every returned purchase is registered with
    /// its hierarchy effects, whether or not it was saved before.
    /// </summary>
    private void RestoreAndroidPurchases(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        foreach (var purch in purchases)
        {

            Debug.Log("El pago " + purch.productId + " se ha realizado y se ha restablecido");

            RegisterPurchase(purch.productId);
        }
    }

    private void SavePurchase(string paymentId)
    {
        PersistenceManager.SaveBool(paymentId, true);
    }

    /// <summary>
    /// Saves every descendant found through the hierarchy, at any depth.
    /// </summary>
    private void UpdateChildrenPurchases(string paymentId)
    {
        string[] allChildPayments = GetAllChildPaymentIds(paymentId);
        if (allChildPayments == null)
        {
            return;
        }

        for (int i = 0; i < allChildPayments.Length; i++)
        {
            string childId = allChildPayments[i];
            SavePurchase(childId);
        }
    }

    /// <summary>
    /// Parents are checked in the order GetAllParentsPaymentIds returns, where a direct parent
    /// comes before its own ancestors, so a parent saved here already counts when a higher ancestor
    /// is checked. Example: C under B under A, each the only child; buying C saves B, then A.
    /// </summary>
    private void UpdateParentsPurchases(string paymentId)
    {
        string[] allParentPayments = this.GetAllParentsPaymentIds(paymentId);
        if (allParentPayments == null)
        {
            return;
        }

        for (int i = 0; i < allParentPayments.Length; i++)
        {
            string parentId = allParentPayments[i];

            if (AreAllChildPaymentPurchased(parentId))
            {
                SavePurchase(parentId);
            }            
        }
    }

    //Config
    private IEnumerator _DownloadConfig()
    {
        // When an error is already set, the download is skipped and the step is marked done.
        if (!ThereIsUpdatingError())
        {
            // Waits frame by frame for DebugManager, which OnJsonDownloadFinished uses to log the
            // applied source.
            while (!com.CYNORIX.GameManagerFramework.SingletonGameObject<DebugManager>.Instance.ready)
            {
                yield return new WaitForEndOfFrame();
            }

            string fileName = JsonSource.GetPaymentsConfigFileName();
            // Completion arrives through OnJsonDownloadFinished, which sets _configDownloaded.
            StartCoroutine(FileDownloader.DownloadFile(JsonSource.GetServerRootUrl(), fileName, OnJsonDownloadFinished, false, true, true));
        }
        else
        {
            this._configDownloaded = true;
        }
    }

    /// <summary>
    /// Whatever the outcome, the device config is rebuilt and the step is marked done, so _FillData
    /// always goes on; failures only change which config source is in effect and what is logged.
    /// </summary>
    private void OnJsonDownloadFinished(bool error, string fileName, string response, bool readedFromServer)
    {
        if (!error)
        {
            if (this.localConfig.ImportFromJsonString(response))
            {
                if (readedFromServer)
                {
                    Debug.Log("[PaymentsManager] JSON downloading OK. Config applied = SERVER");
                    com.CYNORIX.GameManagerFramework.SingletonGameObject<DebugManager>.Instance.Log("Payments JSON: SERVER -> " + JsonSource.GetServerRootUrl() + "/" + JsonSource.GetPaymentsConfigFileName());
                }
                else
                {
                    Debug.LogWarning("[PaymentsManager] JSON downloading FAILED but local loading OK. Config applied = LOCAL");
                    com.CYNORIX.GameManagerFramework.SingletonGameObject<DebugManager>.Instance.Log("Payments JSON: LOCAL");
                }
            }
            else
            {
                Debug.LogWarning("[PaymentsManager] JSON parsing FAILED. Config applied = SCRIPTABLE");
                com.CYNORIX.GameManagerFramework.SingletonGameObject<DebugManager>.Instance.Log("Payments JSON: DEFAULT");
            }
        }
        else
        {
            Debug.LogWarning("[PaymentsManager] JSON loading FAILED (server and local). Config applied = SCRIPTABLE");
            com.CYNORIX.GameManagerFramework.SingletonGameObject<DebugManager>.Instance.Log("Payments JSON: DEFAULT");
        }

        //Different ab tests
        GetDeviceConfig();

        this._configDownloaded = true;
    }

    /// <summary>
    /// The loop also ends on any error, and the version config and database are then built anyway.
    /// A failure in either sets ERROR_UPDATING_DATABASE, and _FinishUpdateConfig then empties the
    /// dictionaries.
    /// </summary>
    private IEnumerator _FillData()
    {
        while (!ThereIsUpdatingError() && !this._configDownloaded)
        {
            yield return new WaitForEndOfFrame();
        }
        bool localConfigOk = GetLocalVersionConfig();
        bool filledDatabase = FillDatabase();

        if (!localConfigOk || !filledDatabase)
        {
            SetUpdatingError(ERROR_UPDATING_DATABASE);
        }
        _filledDatabase = true;
    }

    /// <summary>
    /// Needs at least one payment id; having none sets ERROR_UPDATING_LOAD_PRODUCTS. Otherwise the
    /// store is set up and queried. _productsLoaded is set only inside the callback, so an update
    /// whose callback never arrives ends through the Update timeout.
    /// </summary>
    private IEnumerator _LoadProducts()
    {
        while (!ThereIsUpdatingError() && !_filledDatabase)
        {
            yield return new WaitForEndOfFrame();
        }
        if (!ThereIsUpdatingError())
        {
            string[] appProductIds = GetPaymentIds();
            if (appProductIds == null || appProductIds.Length == 0)
            {
                Debug.LogWarning("[PaymentsManager] Wrong payments configuration.");
                SetUpdatingError(ERROR_UPDATING_LOAD_PRODUCTS);
                _productsLoaded = true;
            }
            else
            {
                string money = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
                Prime31.IAP.init(money);
                if (logProducts)
                {
                    Debug.Log("[PaymentsManager] Product list requested:");
                    Utils.logObject(appProductIds);
                }

                // The same id array fills both id arguments. A null list counts as a load failure;
                // a non-null list, even an empty one, counts as success.
                Prime31.IAP.requestProductData(appProductIds, appProductIds,
                                               (List<Prime31.IAPProduct> productsList) =>
                                         {
                                                if(productsList != null)
                                                {
                                                    if (logProducts)
                                                    {
                                                        Debug.Log("[PaymentsManager] Product list loaded:");
                                                        Utils.logObject(productsList);
                                                    }
                                                    this.FillProductsDictionary(productsList);
                                                }
                                                else
                                                {
                                                    if (logProducts)
                                                    {
                                                        Debug.Log("[PaymentsManager] Product list NULL");
                                                        Utils.logObject(productsList);
                                                    }
                                                    SetUpdatingError(ERROR_UPDATING_LOAD_PRODUCTS);
                                                }
                                                _productsLoaded = true;
                                            } );
            }
        }
    }

    /// <summary>
    /// Ends as soon as any error is set or products are loaded. Only a database error clears the
    /// dictionaries; other errors keep what was filled. _updadingConfig is cleared before the
    /// event, so a handler that calls UpdateConfig starts a fresh update; ready is set afterwards.
    /// </summary>
    private IEnumerator _FinishUpdateConfig()
    {
        while (!ThereIsUpdatingError() && !_productsLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
        string error = GetUpdatingError();
        if (error == ERROR_UPDATING_DATABASE)
        {
            this.CleanDatabase();
        }
        _updadingConfig = false;
        if (OnUpdateConfigFinished != null)
        {
            this.OnUpdateConfigFinished(error);
        }
        ready = true;
    }

    /// <summary>
    /// The device type is fixed to Android. When the merge gives null, the previous deviceConfig
    /// and AB config stay; a missing AB variant leaves currentABTestConfig null and only logs.
    /// </summary>
    private void GetDeviceConfig()
    {
        string deviceType = CONFIG_ANDROID;

        PaymentsDeviceConfig resultConfig = this.GenerateDeviceConfig(deviceType);
        if (resultConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] Wrong device config");
            return;
        }

        this.deviceConfig = resultConfig;

        string ABType = deviceType + ABTestManager.GetABTypeSuffix();

        this.currentABTestConfig = this.deviceConfig.GetConfigABTest(ABType);

        if (currentABTestConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] Wrong local AB test config config");
            return;
        }
    }

    //Returns the device config computed with the concatenation of common and specific deviceConfig
    private PaymentsDeviceConfig GenerateDeviceConfig(string deviceId)
    {

        PaymentsDeviceConfig resultConfig;
        // The local deviceConfig here is the per-device entry and hides the field of that name.
        // When only one of the two configs exists, that object is returned as it is.
        PaymentsDeviceConfig commonConfig = this.localConfig.config.commonConfig;
        PaymentsDeviceConfig deviceConfig = this.localConfig.GetDeviceConfig(deviceId);
        if (commonConfig == null)
        {
            if (deviceConfig != null)
            {
                Debug.LogWarning("[PaymentsManager] Empty common config, apply device config.");
                return deviceConfig;
            }
            else
            {
        Debug.LogWarning("[PaymentsManager] Wrong configuration. Empty device config.");
                return null;
    }
        }
        else
        {
            if (deviceConfig == null)
            {
                Debug.LogWarning("[PaymentsManager] Empty device config, apply common config.");
                return commonConfig;
            }
            else
            {
                resultConfig = new PaymentsDeviceConfig();

                // Each field takes the device value when it is set, meaning a non-empty string, a
                // positive number or a non-empty array, and the common value otherwise. Example:
                // device backgroundTimeForResetVideo 0 with common 30 gives 30.
                resultConfig.deviceId = !string.IsNullOrEmpty(deviceConfig.deviceId) ? deviceConfig.deviceId : commonConfig.deviceId;
                resultConfig.version = !string.IsNullOrEmpty(deviceConfig.version) ? deviceConfig.version : commonConfig.version;
                resultConfig.backgroundTimeForResetVideo = deviceConfig.backgroundTimeForResetVideo > 0 ? deviceConfig.backgroundTimeForResetVideo : commonConfig.backgroundTimeForResetVideo;
                resultConfig.payments = deviceConfig.payments != null && deviceConfig.payments.Length > 0 ? deviceConfig.payments : commonConfig.payments;
                resultConfig.virtualPayments = deviceConfig.virtualPayments != null && deviceConfig.virtualPayments.Length > 0 ? deviceConfig.virtualPayments : commonConfig.virtualPayments;
                resultConfig.imagesConfig = deviceConfig.imagesConfig != null && deviceConfig.imagesConfig.Length > 0 ? deviceConfig.imagesConfig : commonConfig.imagesConfig;
                resultConfig.popUpConfig = deviceConfig.popUpConfig != null && deviceConfig.popUpConfig.Length > 0 ? deviceConfig.popUpConfig : commonConfig.popUpConfig;
                resultConfig.versionConfig = deviceConfig.versionConfig != null && deviceConfig.versionConfig.Length > 0 ? deviceConfig.versionConfig : commonConfig.versionConfig;
                resultConfig.purchaseLockExpirationConfig = deviceConfig.purchaseLockExpirationConfig != null && deviceConfig.purchaseLockExpirationConfig.Length > 0 ? deviceConfig.purchaseLockExpirationConfig : commonConfig.purchaseLockExpirationConfig;
                resultConfig.configABTest = deviceConfig.configABTest != null && deviceConfig.configABTest.Length > 0 ? deviceConfig.configABTest : commonConfig.configABTest;
                resultConfig.autoShowStoreConfig = deviceConfig.autoShowStoreConfig != null && deviceConfig.autoShowStoreConfig.Length > 0 ? deviceConfig.autoShowStoreConfig : commonConfig.autoShowStoreConfig;
            }
        }
        return resultConfig;
    }

    /// <summary>
    /// Returns false only when currentVersionConfig is missing; otherwise both branches succeed.
    /// </summary>
    private bool GetLocalVersionConfig()
    {
        if (this.currentVersionConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] PaymentsManager wrong configured. Config subject to version is null.");
            return false;
        }

        // On a first run, or when the device config version equals
        // AppDefinitions.CURRENT_PAYMENTS_VERSION, the version config is rebuilt from
        // deviceConfig. Otherwise the saved copy is loaded, falling back to defaults that are then
        // written back.
        bool savedVersion = PersistenceManager.GetBool(SAVED_VERSION);
        //Same version, use local saved version info
        if (!savedVersion || deviceConfig.version == AppDefinitions.CURRENT_PAYMENTS_VERSION)
        {
            // New arrays are built and filled with each item's Copy, so the version config holds
            // its own arrays rather than the device config's.
            this.currentVersionConfig.config = new PaymentsVersionDataConfig();
            this.currentVersionConfig.config.version = deviceConfig.version;
            
            VersionConfig versionConfig = new VersionConfig();
            this.currentVersionConfig.config.versionConfig = versionConfig;
            if (this.deviceConfig.GetVersionConfig() != null)
            {
                //Hierarchy copy
                if (this.deviceConfig.GetVersionConfig().hierarchy != null)
                {
                    versionConfig.hierarchy = new PaymentHierarchyItem[this.deviceConfig.GetVersionConfig().hierarchy.Length];
                    for (int i = 0; i < this.deviceConfig.GetVersionConfig().hierarchy.Length; i++)
                    {
                        versionConfig.hierarchy[i] = this.deviceConfig.GetVersionConfig().hierarchy[i].Copy();
                    }
                }

                //PopUp buttons copy
                if (this.deviceConfig.GetVersionConfig().popUpButtonsConfig != null)
                {
                    versionConfig.popUpButtonsConfig = new PopUpButtonConfigItem[this.deviceConfig.GetVersionConfig().popUpButtonsConfig.Length];
                    for (int i = 0; i < this.deviceConfig.GetVersionConfig().popUpButtonsConfig.Length; i++)
                    {
                        versionConfig.popUpButtonsConfig[i] = this.deviceConfig.GetVersionConfig().popUpButtonsConfig[i].Copy();
                    }
                }
            }
            // After this flag is set, later runs take this branch only when the versions match.
            PersistenceManager.SaveBool(SAVED_VERSION, true);
            currentVersionConfig.WriteIntoLocalConfig();
        }
        else
        {
            Debug.LogWarning("[PaymentsManager] Apply default version config. Different version and saved");
            if (!currentVersionConfig.ImportFromLocalConfig())
            {
                currentVersionConfig.ImportFromDefaultConfig();
                currentVersionConfig.WriteIntoLocalConfig();
            }
        }
        return true;
    }

        /// <summary>
        /// Rebuilds every lookup dictionary from deviceConfig and the version config. It returns
        /// false on a missing required section or on any popup that AddPopUpConfig rejects,
        /// possibly after some dictionaries were already filled; the caller then reports
        /// ERROR_UPDATING_DATABASE.
        /// </summary>
        private bool FillDatabase()
    {
        if (this.localConfig == null || this.localConfig.config == null || 
            this.currentVersionConfig == null || this.currentVersionConfig.config == null ||
            this.currentVersionConfig.config.versionConfig == null ||
                this.currentVersionConfig.config.versionConfig.hierarchy == null ||
                    this.deviceConfig.popUpConfig == null ||
                    this.deviceConfig.GetPurchaseLockExpirationConfig() == null ||
                    this.deviceConfig.GetPurchaseLockExpirationConfig().scenesBehavioursAfterExpireConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] Payments wrong configured.");
            return false;
        }

        //Clean databases
        CleanDatabase();

        //Content
        foreach (PaymentConfigItem p in this.deviceConfig.payments)
        {
            // Entries without an id are skipped. Ids must be unique, since Dictionary.Add throws
            // on a repeated key, unlike the scene loop below, which keeps the first.
            if (!string.IsNullOrEmpty(p.paymentId))
            {
                this._appPaymentsConfigDict.Add(p.paymentId, p);
            }
        }

        //Hierarchy
        foreach (PaymentHierarchyItem h in this.currentVersionConfig.config.versionConfig.hierarchy)
        {
            // Hierarchy entries are kept only for ids in the payment config or, because
            // checkVirtual is true here, in virtualPayments.
            if (IsValidPayment(h.paymentId, true))
            {
                this._appPaymentsHierarchyDict.Add(h.paymentId, h);
            }
        }

        //PopUp config
        foreach (PopUpConfigItem p in this.deviceConfig.popUpConfig)
        {
            // One rejected popup stops the fill and fails the whole update.
            if (!this.AddPopUpConfig(p))
            {
                return false;
            }
        }

        //Reset video configs
        foreach (SceneBehaviourLockConfig sb in this.deviceConfig.GetPurchaseLockExpirationConfig().scenesBehavioursAfterExpireConfig)
        {
            if (!string.IsNullOrEmpty(sb.sceneId) && !this._sceneBehavioursAfteExpireLockDict.ContainsKey(sb.sceneId))
            {
                this._sceneBehavioursAfteExpireLockDict.Add(sb.sceneId, sb);
            }
        }

        //Images config
        if (deviceConfig.GetImagesConfig() != null && !string.IsNullOrEmpty(deviceConfig.GetImagesConfig().version))
        {
            // imagesVersion keeps its previous value when the config gives none.
            this.imagesVersion = deviceConfig.GetImagesConfig().version;
        }

        return true;
    }

    /// <summary>
    /// Builds one popup's payment list from its button ids, in order. Buttons that are missing,
    /// have no payment, or name a payment not in the payment config are skipped, and virtual
    /// payments are not accepted. A repeated popup id keeps its first list. Returns false when the
    /// button table, the popup id or its button list is missing.
    /// </summary>
    private bool AddPopUpConfig(PopUpConfigItem popUpConfig)
    {
        if (this.currentVersionConfig.config.versionConfig.popUpButtonsConfig == null)
        {
            Debug.LogWarning("[PaymentsManager] Payments wrong configured.");
            return false;
        }
        string popUpId = popUpConfig.popupId;
        if (string.IsNullOrEmpty(popUpConfig.popupId))
        {
            Debug.LogWarning("[PaymentsManager] Payments wrong configured.");
            return false;
        }

        string[] popUpButtonIds = popUpConfig.popupButtonIds;
        if (popUpButtonIds == null)
        {
            Debug.LogWarning("[PaymentsManager] Payments wrong configured.");
            return false;
        }

        List<string> popUpPayments = new List<string>();
        for (int i = 0; i < popUpButtonIds.Length; i++)
        {
            string popUpButtonId = popUpButtonIds[i];
            PopUpButtonConfigItem popUpButtonInfo = this.currentVersionConfig.config.versionConfig.GetPopUpButtonItem(popUpButtonId);
            if (popUpButtonInfo != null &&
                !string.IsNullOrEmpty(popUpButtonInfo.payment))
            {
                string paymentId = popUpButtonInfo.payment;
                if (IsValidPayment(paymentId, false))
                {
                    popUpPayments.Add(paymentId);
                }
            }
        }

        string[] popUpPaymentIds = popUpPayments.ToArray();
        if (!this._popUpPaymentsConfigDict.ContainsKey(popUpId))
        {
            this._popUpPaymentsConfigDict.Add(popUpId, popUpPaymentIds);
        }
        return true;
    }

    /// <summary>
    /// Skips products with no id and keeps the first of repeated ids.
    /// </summary>
    private void FillProductsDictionary(List<Prime31.IAPProduct> productList)
    {
        if (productList == null)
        {
            return;
        }

        for (int i = 0; i < productList.Count; i++)
        {
            Prime31.IAPProduct product = productList[i];
            //Safe
            if (!String.IsNullOrEmpty(product.productId))
            {
                if (!this._productsDict.ContainsKey(product.productId))
                {
                    this._productsDict.Add(product.productId, product);
                }
            }
        }
    }

    /// <summary>
    /// The products are emptied too, so after any fill the store list comes only from a fresh
    /// product request.
    /// </summary>
    private void CleanDatabase()
    {
        this._appPaymentsConfigDict.Clear();
        this._appPaymentsHierarchyDict.Clear();
        this._popUpPaymentsConfigDict.Clear();
        this._sceneBehavioursAfteExpireLockDict.Clear();
        this._productsDict.Clear();
    }

    /// <summary>
    /// A later error replaces an earlier one.
    /// </summary>
    private void SetUpdatingError(string error)
    {
        if (error != string.Empty)
        {
            Debug.LogWarning("[PaymentsManager] Error updating payments config: " + error);
        }
        this._updatingError = error;
    }

    private string GetUpdatingError()
    {
        return this._updatingError;
    }

    private bool ThereIsUpdatingError()
    {
        return this._updatingError != string.Empty;
    }

    private PaymentConfigItem GetPaymentConfig(string paymentId)
    {
        PaymentConfigItem payment = null;
        this._appPaymentsConfigDict.TryGetValue(paymentId, out payment);
        return payment;
    }

    /// <summary>
    /// Returns a new array each call, so callers may change it; it is empty before any fill.
    /// </summary>
    private string[] GetPaymentIds()
    {
        string[] paymentIds = new string[this._appPaymentsConfigDict.Keys.Count];
        this._appPaymentsConfigDict.Keys.CopyTo(paymentIds, 0);
        return paymentIds;
    }

    /// <summary>
    /// A virtual id counts only when checkVirtual is set, and it is looked up in
    /// deviceConfig.virtualPayments only after the payment config misses.
    /// </summary>
    private bool IsValidPayment(string paymentId, bool checkVirtual)
    {
        if (String.IsNullOrEmpty(paymentId))
        {
            return false;
        }

        bool valid = false;
        PaymentConfigItem paymentConfig = this.GetPaymentConfig(paymentId);
        if (paymentConfig != null)
        {
            valid = true;
        }

        //Virtual purchase
        if (!valid && checkVirtual && this.deviceConfig.virtualPayments.Contains(paymentId))
        {
            valid = true;
        }

        return valid;
    }

    /// <summary>
    /// Null or empty input is invalid, and one invalid id fails the whole array.
    /// </summary>
    private bool AreValidPayments(string[] paymentIds, bool checkVirtual)
    {
        if (paymentIds == null || paymentIds.Length == 0)
        {
            return false;
        }
        for (int i = 0; i < paymentIds.Length; i++)
        {
            string id = paymentIds[i];
            if (!IsValidPayment(id, checkVirtual))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Depth-first collection of descendants without repeats. Each level passes a copy of the path
    /// so far, and a child already on that path is skipped, which stops cycles. Example: A lists B,
    /// and B lists C and A; the descendants of A are B then C, because A is on the path when B is
    /// visited. An id without a hierarchy entry has no descendants.
    /// </summary>
    private List<string> GetAllChildPaymentsRecursive(string paymentId, List<string> parents = null)
    {
        if (string.IsNullOrEmpty(paymentId))
        {
            return null;
        }
        List<string> childResult = new List<string>();

        List<string> p = null;
        if (parents == null)
        {
            p = new List<string>();
        }
        else
        {
            p = new List<string>(parents);
        }
        p.Add(paymentId);


        PaymentHierarchyItem paymentHierarchy = null;

        if (_appPaymentsHierarchyDict.TryGetValue(paymentId, out paymentHierarchy))
        {
            string[] childrenIds = paymentHierarchy.children;
            foreach (string childId in childrenIds)
            {
                if (parents == null || !parents.Contains(childId))
                {
                    if (childId != paymentId)
                    {
                        if (childResult.Contains(childId))
                        {
                            continue;
                        }
                        childResult.Add(childId);
                        List<string> parentPayments = this.GetAllChildPaymentsRecursive(childId, p);
                        foreach (String recursiveChildId in parentPayments)
                        {
                            if (!childResult.Contains(recursiveChildId))
                            {
                                childResult.Add(recursiveChildId);
                            }
                        }
                    }
                }
            }
        }
        return childResult;
    }

    /// <summary>
    /// Mirror of the child search: every hierarchy entry whose children contain the id adds that
    /// parent, then that parent's ancestors, skipping ids on the path so far. Example: A lists B
    /// and B lists C; the ancestors of C are B then A.
    /// </summary>
    private List<string> GetAllParentPaymentsRecursive(string paymentId, List<string> children = null)
    {
        if (string.IsNullOrEmpty(paymentId))
        {
            return null;
        }
        List<string> parentResult = new List<string>();

        List<string> c = null;
        if (children == null)
        {
            c = new List<string>();
        }
        else
        {
            c = new List<string>(children);
        }
        c.Add(paymentId);



        foreach (PaymentHierarchyItem paymentHierarchy in this._appPaymentsHierarchyDict.Values)
        {
            if (paymentHierarchy.children.Contains(paymentId))
            {
                string parentId = paymentHierarchy.paymentId;
                if (children == null || !children.Contains(parentId))
                {
                    if (parentId != paymentId)
                    {
                        if (parentResult.Contains(parentId))
                        {
                            continue;
                        }
                        parentResult.Add(parentId);
                        List<string> parentPayments = this.GetAllParentPaymentsRecursive(parentId, c);
                        foreach (String recursiveParentId in parentPayments)
                        {
                            if (!parentResult.Contains(recursiveParentId))
                            {
                                parentResult.Add(recursiveParentId);
                            }
                        }
                    }
                }
            }
        }
        return parentResult;
    }

    /// <summary>
    /// Null only when the popup id is empty. Payments without a loaded store product are left out,
    /// so the list can be empty.
    /// </summary>
    private List<PaymentInfo> GetPopUpButtonsInfo(string popupId)
    {
        List<PaymentInfo> paymentInfoList = null;
        string[] paymentIds = this.GetPaymentsForPopUp(popupId);

        if (paymentIds != null)
        {
            paymentInfoList = new List<PaymentInfo>();
            for (int i = 0; i < paymentIds.Length; i++)
            {
                string id = paymentIds[i];
                PaymentInfo paymentInfo = GetPaymentInfoFromPaymentId(id);
                if (paymentInfo == null)
                {
                    continue;
                }

                paymentInfoList.Add(paymentInfo);
            }
        }
        return paymentInfoList;
    }

    private PaymentInfo GetPaymentInfoFromPaymentId(string paymentId)
    {
        Prime31.IAPProduct iapProduct = GetProduct(paymentId);
        if(iapProduct == null)
        {
            return null;
        }
        PaymentInfo paymentInfo = GetPaymentInfoFromPaymentId(iapProduct);
        return paymentInfo;
    }

    /// <summary>
    /// Builds the display data from the store product: its image path, its store price string and
    /// its id.
    /// </summary>
    private PaymentInfo GetPaymentInfoFromPaymentId(Prime31.IAPProduct iapProduct)
    {
        if (iapProduct == null)
        {
            return null;
        }
        PaymentInfo paymentInfo = new PaymentInfo();
        paymentInfo.imagePath = GetImagePathForPayment(iapProduct.productId);
        paymentInfo.price = GetPrice(iapProduct);
        paymentInfo.id = iapProduct.productId;
        return paymentInfo;
    }

    private string GetPrice(Prime31.IAPProduct iapProduct)
    {
        if (iapProduct == null)
        {
            return null;
        }
        string price =  iapProduct.price;
        return price;
    }

    //popUpConfigString per parla en termes de l'id de la propietat
    private string[] GetPaymentsForPopUp(string popUpConfigString)
    {
        // Only the first maxPaymentsForPopup entries are considered, and owned ones among them are
        // dropped rather than replaced. Example: max 4 and list a, b, c, d, e with b owned gives
        // a, c, d. An unknown popup id gives an empty array; an empty id gives null.
        if (string.IsNullOrEmpty(popUpConfigString))
        {
            return null;
        }
        List<string> paymentList = new List<string>();
        string[] popUpPayments;
        if (this._popUpPaymentsConfigDict.TryGetValue(popUpConfigString, out popUpPayments))
        {
            int max = Mathf.Min(popUpPayments.Length, this.maxPaymentsForPopup);
            for (int i = 0; i < max; i++)
            {
                string paymentId = popUpPayments[i];
                if (!this.IsPaymentPurchased(paymentId))
                {
                    paymentList.Add(paymentId);
                }
            }
        }
        return paymentList.ToArray();
    }

    /// <summary>
    /// Builds three entries from randomly picked payments, which may repeat. Each price string is
    /// made from the index, so index 2 gives 2.99.
    /// </summary>
    private List<PaymentInfo> GetSimulatedPaymetInfoList()
    {
        List<PaymentInfo> result = new List<PaymentInfo>();

        PaymentInfo info = null;

        PaymentConfigItem[] payments = deviceConfig.payments;

        for (int i = 0; i < 3; i++)
        {
            int index = UnityEngine.Random.Range(0, payments.Length);
            string paymentId = payments[index].paymentId;
            info = new PaymentInfo();
            info.id = paymentId;
            info.price = index + ".99";
            info.imagePath = this.GetImagePathForPayment(paymentId);
            result.Add(info);
        }
        return result;
        
    }

    /// <summary>
    /// WaitForSeconds follows timeScale, so this delay is in scaled time.
    /// </summary>
    private IEnumerator _ActivateShowingPopupDelay(float time)
    {
        this._activeShowingPopup = false;
        yield return new WaitForSeconds(time);
        this._activeShowingPopup = true;
    }

    /// <summary>
    /// Applies the version config and database directly, without download or product loading. It
    /// then registers the all-purchases id with its hierarchy effects, turns banners off if ads are
    /// covered, and reports a completed transaction.
    /// </summary>
    private void RunEnterpriseEdition()
    {
        Debug.Log("[PaymentsManager] Run in ENTERPRISE mode");

        string allPurchasesProductId = PurchaseUtils.GetPurchaseId(PurchaseDefs.SUPER_ALL);
        GetLocalVersionConfig();
        FillDatabase();
        RegisterPurchase(allPurchasesProductId);
        if (AreAdsPurchased())
        {
            com.CYNORIX.GameManagerFramework.SingletonGameObject<AdsManager>.Instance.SetBannersActive(false);
        }
        if (this.OnTransactionCompleted != null)
        {
            OnTransactionCompleted();
        }
    }
    #endregion
}
