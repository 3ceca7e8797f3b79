/*
 * Drives the Hall of Fame trophies. At scene setup it prices each child trophy from the game
 * config, shows it locked or unlocked from the user's saved unlocks, and dims the price of locked
 * trophies the user cannot afford. A tap either plays a no-points or touch animation or opens the
 * purchase popup. The popup's load event hands it the tapped trophy's data and subscribes
 * HandlePurchase, which records the unlock, deducts points and refreshes prices. When the popup
 * unloads after a purchase, the trophy plays its unlock animation, with _currentFameObjectSetup
 * and _purchased carrying the state between these callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using com.CYNORIX.PopUpsManager;
/**
 * Scripts to handle the visual feedback of the fame prizes
 */
public class HallOfFameActionObjectManager : ActionObjectManager 
{
	//Popups
	[RedNull]
	public PopUpsSource popupSource;
 	//Camara
    [RedNull]
	public TouchCameraControl cameraControl;
    /// <summary>
    /// Not serialized. HallOfFameScene assigns it during SetupScene before calling
    /// SetupFameObjects. SetupFameObjects and DoTapWithActionObject return early while it is null.
    /// </summary>
    [System.NonSerialized]
    [Debug]
    public UserDataController userDataController;
    //audios
    public string audioIdOnSelectPurchase = string.Empty;
    public string audioIdOnSelectNoPoints = string.Empty;
    public string audioIdOnPurchase = string.Empty;

    [Debug]
    public HallOfFameFameObjectSetup _currentFameObjectSetup;

    private bool _purchased = false;
    private PopupFamePurchase _popupPurchase;

    private Dictionary<HallOfFameFameObjectSetup, PopupFamePurchase> _popupDict = new Dictionary<HallOfFameFameObjectSetup, PopupFamePurchase>();
    private Dictionary<PopupFamePurchase, HallOfFameFameObjectSetup> _popupDictInv = new Dictionary<PopupFamePurchase, HallOfFameFameObjectSetup>();

    /// <summary>
    /// The popup handlers are subscribed on every open and removed only when they fire, so they are
    /// detached here in case a popup group never finished loading or unloading.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_popupDict != null)
        {
            _popupDict.Clear();
        }

        if (_popupDictInv != null)
        {
            _popupDictInv.Clear();
        }

        if (popupSource != null)
        {
            popupSource.popUpGroupLoaded.RemoveListener(HandlePopupGroupLoaded);
            popupSource.popUpGroupUnloaded.RemoveListener(HandlePopupGroupUnloaded);
        }
    }

    protected override void Initialize()
    {
        if(!_initialized)
        {
            // The action objects of the child trophies replace whatever actionObjects held, in the
            // same order as the setup components. If no child has a setup, the list is kept as it
            // was.
            HallOfFameFameObjectSetup[] actionObjectAux = GetComponentsInChildren<HallOfFameFameObjectSetup>();
            if(actionObjectAux != null && actionObjectAux.Length > 0)
            {
                actionObjects.Clear();
                for(int i = 0; i < actionObjectAux.Length; i++)
                {
                    actionObjects.Add(actionObjectAux[i].actionObject);
                }
            }

            // Set even when no children were found, so the search runs only once.
            _initialized = true;
        }
    }

    public void SetupFameObjects()
    {
        if(userDataController == null)
        {
            Debug.LogWarning("[HallOfFameActionObjectManager] userDataController == NULL");
            return;
        }
        if(!_initialized)
        {
            Initialize();
        }
        List<string> fameObjects = userDataController.GetUserHallOfFameUnblockObjects();
        HallOfFameFameObjectSetup fameObject = null;
        HallOfFameActionObjectTap actionObjectHOF = null;
        GameConfigManager gameConfigManager = SingletonGameObject<GameManager>.Instance.GameConfigManager as GameConfigManager;
        for(int i =0; i < actionObjects.Count; i++)
        {
            // Each entry is cast to HallOfFameActionObjectTap and given this manager, which is how
            // its taps reach DoTapWithActionObject.
            actionObjectHOF = actionObjects[i] as HallOfFameActionObjectTap;
            actionObjectHOF.SetManager(this);
            fameObject = actionObjects[i].GetComponent<HallOfFameFameObjectSetup>();
            // The price comes from the game config, not from the serialized data. SetPrize writes
            // it back into data.prize, which the tap check and the purchase deduction read later.
            int prize = gameConfigManager.GetObjectPrize(fameObject.data.id);
            fameObject.SetPrize(prize);
            if(fameObjects.Contains(fameObject.data.id))
            {
                fameObject.DoUnlock();
            }
            else
            { 
                fameObject.DoLock();
                // Example: with 40 points, a locked trophy priced 50 has its price dimmed, while
                // one priced 30 keeps the normal display. Unlocked trophies hide their price
                // instead.
                if(userDataController.GetUserPoints() < prize)
                {
                    fameObject.SetPrizeOff();
                }
            }
        }
    }

    public void DoTapWithActionObject(ActionObject actionObject)
    {
        if(userDataController == null)
        {
            Debug.LogWarning("[HallOfFameActionObjectManager] userDataController == NULL");
            return;
        }
		// Taps are ignored while the camera is still moving.
		if (cameraControl.IsMoving)
		{
			return;
		}

        HallOfFameFameObjectSetup fameObject = actionObject.GetComponent<HallOfFameFameObjectSetup>(); 
        List<string> fameObjects = userDataController.GetUserHallOfFameUnblockObjects();
        if(fameObject == null)
        {
            Debug.LogWarning ("[HallOfFameActionObjectManager] fameObjectSetup not Setup properly!!");
            return;
        }
        // Stored before branching, because the popup load, purchase and unload callbacks all act
        // on _currentFameObjectSetup instead of receiving the trophy.
        _currentFameObjectSetup = fameObject;

        // Reset so that an unload without a confirmed purchase does not play the unlock animation.
        _purchased = false;

        if(!fameObjects.Contains(fameObject.data.id))
        {
            // Compares against data.prize as set by SetPrize. When points equal the price, the
            // purchase popup opens.
            if(userDataController.GetUserPoints() < fameObject.data.prize)
            {
                Debug.LogWarning("[HallOfFameActionObjectManager] TODO Not enough Points!!");
                _currentFameObjectSetup.DoNoPointsAnimation();
                PlayAudioOnSelectNoPoints();
            }
            else
            {
                PlayAudioOnSelectPurchase();
                OpenFamePurchasePopup(fameObject);
            }
        }
        else
        {
            // The touch animation plays only while layer 0 is in the unlocked state, so taps
            // during the unlock transition or a running touch animation are ignored.
            if(_currentFameObjectSetup.IsAllowedTouchAnimation())
            {
            	_currentFameObjectSetup.DoTouchAnimation();
            }
        }
    }

    protected void OpenFamePurchasePopup(HallOfFameFameObjectSetup fameObjectSetup)
    {
        // Camera scrolling and the top buttons are disabled before the popup opens.
        // PopupFamePurchase turns them back on when it closes through OK or Cancel.
        DeactiveCameraScroll();
        DeactivateTopControls();
        Debug.Log("[HallOfFameActionObjectManager] OpenFamePurchasePopup");
        if(_popupDict.ContainsKey(fameObjectSetup))
        {
            return;
        }

        // The popup is requested first. Each handler is then removed before it is added, which
        // leaves one subscription no matter how many times this runs, and each handler also
        // removes itself once it fires.
        popupSource.OpenPopUp(AppPopupDefs.POPUP_HALLOFFAME_PURCHASE);
        //fast workaround to avoid crash
        popupSource.popUpGroupLoaded.RemoveListener(HandlePopupGroupLoaded);
        popupSource.popUpGroupUnloaded.RemoveListener(HandlePopupGroupUnloaded);
        popupSource.popUpGroupLoaded.AddListener(HandlePopupGroupLoaded);
        popupSource.popUpGroupUnloaded.AddListener(HandlePopupGroupUnloaded);
        	
    }

    public void HandlePopupGroupLoaded(PopUpAsset popupGroup)
    {
        popupSource.popUpGroupLoaded.RemoveListener(HandlePopupGroupLoaded);
        // The loaded layer is looked up by the same popup id used to open it. It is filled with
        // the tapped trophy's data, and HandlePurchase is subscribed for its OK or Cancel result.
        PopUpLayer popupLayer = popupSource.GetPopupLayer(AppPopupDefs.POPUP_HALLOFFAME_PURCHASE);
        if(popupLayer != null)
        {
            _popupPurchase = popupLayer as PopupFamePurchase;
            _popupPurchase.SetData(_currentFameObjectSetup.data);
            _popupPurchase.OnPurchase.AddListener(HandlePurchase);
        }
    }

    public void HandlePopupGroupUnloaded(PopUpAsset popupGroup)
    {
        popupSource.popUpGroupUnloaded.RemoveListener(HandlePopupGroupUnloaded);
        // _purchased, set by HandlePurchase, decides whether the trophy in the scene plays its
        // unlock transition once the popup is gone. The flag is then cleared.
        if(_purchased)
        {
            _currentFameObjectSetup.DoUnlockAnimation();
            _purchased = false;
        }
    }

    public void HandlePurchase(bool purchased)
    {
        if(_popupPurchase != null)
        {
            // Unsubscribed first, so each popup reports to this manager at most once.
            _popupPurchase.OnPurchase.RemoveListener(HandlePurchase);
        }
        // On confirmation, the id is saved as unlocked, the price in data.prize is deducted and
        // tracked, and the prices of locked trophies are checked against the lower balance.
        // Example: buying a 100-point trophy with 120 points leaves 20, so a locked 50-point
        // trophy has its price dimmed.
        if(purchased)
        {
            PlayAudioPurchase();
            userDataController.AddUserHallOfFameUnblockObject(_currentFameObjectSetup.data.id);
            userDataController.SubstractUserPoints(_currentFameObjectSetup.data.prize);
            AnalyticsManager.GetInstance().TrackSpendPoints(_currentFameObjectSetup.data.id, _currentFameObjectSetup.data.prize);
            UpdatePrizes();
           
        }
        _purchased = purchased;
    }

    /// <summary>
    /// Reads prices again from the config instead of from data.prize. It only calls SetPrizeOff, so
    /// a dimmed price is not turned back on here.
    /// </summary>
    public void UpdatePrizes()
    {
        List<string> fameObjects = userDataController.GetUserHallOfFameUnblockObjects();
        HallOfFameFameObjectSetup fameObject = null;
        HallOfFameActionObjectTap actionObjectHOF = null;
        GameConfigManager gameConfigManager = SingletonGameObject<GameManager>.Instance.GameConfigManager as GameConfigManager;
        for(int i =0; i < actionObjects.Count; i++)
        {
            actionObjectHOF = actionObjects[i] as HallOfFameActionObjectTap;
            fameObject = actionObjectHOF.GetComponent<HallOfFameFameObjectSetup>();
            int prize = gameConfigManager.GetObjectPrize(fameObject.data.id);
            if(!fameObjects.Contains(fameObject.data.id))
            {
                if (userDataController.GetUserPoints() < prize)
                    fameObject.SetPrizeOff();

            }
        }
    }

    private void DeactiveCameraScroll()
    {
        // Reaches the scene's camera and top-button switches through the GameManager's current
        // scene, cast to HallOfFameScene.
        HallOfFameScene scene = SingletonGameObject<GameManager>.Instance.currentScene as HallOfFameScene;
        scene.DeactiveCameraScroll();
    }

    private void DeactivateTopControls()
    {
        HallOfFameScene scene = SingletonGameObject<GameManager>.Instance.currentScene as HallOfFameScene;
        scene.DeactivateTopButtons();
    }

    private void PlayAudio(string id)
    {
        // Audio goes through the current AppScene, and nothing plays when the current scene is not
        // one. The three wrappers below skip empty ids.
        AppScene scene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;
        if (scene != null)
        {
            scene.PlayAudio(id);
        }
    }

    private void PlayAudioOnSelectPurchase()
    {
        if(string.IsNullOrEmpty(audioIdOnSelectPurchase)) return;
        PlayAudio(audioIdOnSelectPurchase);
    }
    private void PlayAudioOnSelectNoPoints()
    {
        if(string.IsNullOrEmpty(audioIdOnSelectNoPoints)) return;
        PlayAudio(audioIdOnSelectNoPoints);
    }
    private void PlayAudioPurchase()
    {
        if(string.IsNullOrEmpty(audioIdOnPurchase)) return;
        PlayAudio(audioIdOnPurchase);
    }
}
