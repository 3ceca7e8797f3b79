using System.Collections;
using com.CYNORIX.GameManagerFramework;
using CYNORIX.Analytics;
using UnityEngine;

/// <summary>
///  References to mh help, scroll manager, tutorials ...
/// </summary>
public class AppScene : Scene
{
    [Tooltip("Música de fondo de la escena")]
    public AudioClip musicClip;

    [Tooltip("Indica si la música debe sonar en bucle")]
    public bool backgroundMusicInLoop = true;

    public string sceneName;
    public PurchaseDefs purchaseId;
    public PurchasePopupDefs purchasePopupId;
    
    [RedNull] public MenuTopController menuTop;
    [RedNull] public AppLockManager lockManager;
    [RedNull] public UserDataController userDataController;
    [RedNull] public UserDataViewController userDataViewController;

    public GameObject prefabWin;
    public GameObject prefabGoHome;
    [RedNull] public Transform goHomePlaceholder;
    [Tooltip("Tiempo que se espera tras completar el objetivo antes de mostrar pantalla de victoria Go Home")]
    public float timeWin;
    [Tooltip("Tiempo de espera tras aceptar victoria Go Home antes de mostrar la casa")]
    public float timeToGoHomeAfterWinPrefab;
    [Tooltip("Tiempo que se espera tras completar el objetivo antes de mostrar pantalla de fallo Go Home")]
    public float timeGoHome = 5f;
    [Tooltip("Esta activado el medallon en la animacion de victoria")]
    public bool isMedallionInGoingHome = true;
    
    bool _resourcesLoaded;

    public bool goingHome;

    protected override void Start ()
    {
        base.Start();
        
        // Recargamos los banners de los ads
        if (SingletonGameObject<AdsManager>.exists)
        {
            SingletonGameObject<AdsManager>.Instance.ReloadBanners();
        }

        Input.multiTouchEnabled = false;
	}
    
    private void OnApplicationPause(bool pauseStatus)
    {
        // Recargamos los banners de los ads
        if (SingletonGameObject<AdsManager>.exists)
        {
            SingletonGameObject<AdsManager>.Instance.ReloadBanners();
        }
    }

	protected override void OnDestroy()
    {
		base.OnDestroy();

		//Debemos de resetear el listener porque se destruye
		if (AudioManager.exists)
		{
			//Liberamosmos los recursos que no estan en la bolsa
			AudioManager.Instance.FreeResourcesIgnore();
		}

        // Desatachamos todas las suscripciones
        if (SingletonGameObject<AdsManager>.exists)
        {
            SingletonGameObject<AdsManager>.Instance.OnBeforeShowAd -= HandleBeforeShowAd;            
        }

        if (lockManager != null)
        {
            lockManager.OnUpdateMainLock.RemoveListener(HandleUpdateMainLock);
        }
	}

    public override void Init()
    {
        // The flag is set before base.Init so that code reached from the base call already sees
        // the scene as initialized.
        _initialized = true;
        base.Init();

        // Records this scene as the one selected for the home menu. sceneName must be set in the
        // Inspector, because it is also the key passed to the ads manager and the points lookup.
        AppPersistence.HOME_SELECTED_SCENE = this.sceneName;

        GetSceneRaycasts();
        GetUserDataController();
        userDataController.SetUserDataView(userDataViewController);
        // Both coroutines are started by name, so a subclass override of LoadResources or
        // SetupScene is the one that runs.
        StartCoroutine("LoadResources");
        StartCoroutine("SetupScene");
        GetHelpManager();

        // Trackeo de la entrada en la escena
        AnalyticsManager.GetInstance().TrackPlayInScene();

        // Por defecto, configuramos el audio de la escena a play. Lo dejamos configurable, por si alguna escena no lo necesita
        this.SetupAudioOnSceneInit();
    }

    protected virtual IEnumerator LoadResources()
    {
        yield return new WaitForEndOfFrame();
        // Subclasses that override this method must set this flag, or SetupScene waits forever.
        _resourcesLoaded = true;
        yield return null;
    }

    
   
    protected virtual IEnumerator SetupScene()
    {
        yield return new WaitForEndOfFrame();
        // SetupScene polls this flag, so it cannot run its lock and ads setup before LoadResources
        // has finished, even when a subclass makes loading take several frames.
        while (!_resourcesLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
    

        // Seteamos los IDs de lock en el lock manager Para recargar el precio.
        if (lockManager != null)
        {
            // Ponemos los ids que pdigo el lock
            lockManager.SetLockIds(this.purchaseId, this.purchasePopupId);

            // Inicializamos el panel
            lockManager.Initialize();

            // The listener is removed again in OnDestroy; without that it would outlive the scene.
            lockManager.OnUpdateMainLock.AddListener(HandleUpdateMainLock);            
        }

        // Añadimos ids de escena para el control de Ads y su volumen 
        if (lockManager == null)
        {
            // Si no hay lockManager significa que la escena completa siempre está desbloqueada para todos
            SingletonGameObject<AdsManager>.Instance.SetDefaultLockInfo();
        }
        else 
        {
            // Cuando iniciamos la escena utilzamos el estado de la app para configurar el adsManager
            SingletonGameObject<AdsManager>.Instance.SetLockInfo(lockManager.LockMode, lockManager.LockTargetMode);
        }

        // Pasamos a AdsManager la información sobre el nombre de la esca
        SingletonGameObject<AdsManager>.Instance.OnSceneStart(this.sceneName);

        // AdsManager necesita suscribirse antes de mostrar el anuncio
        SingletonGameObject<AdsManager>.Instance.OnBeforeShowAd += HandleBeforeShowAd;

        yield return null;

        // InitStates runs only after the lock and ads setup above, one frame after the
        // subscriptions.
        this.InitStates();
    }

    // Funcion que añade al userdatamanager. Se hace al salir de la escena
    public void AddScenePoints()
    {
        userDataController.AddUserPendingPoints(sceneName);
    }

    public UserDataController GetUserDataController()
    {
        if (userDataController == null)
        {
            userDataController = GetComponent<UserDataController>();
            if (userDataController == null)
            {
                userDataController = gameObject.AddComponent<UserDataController>();
            }
        }

        return userDataController;
    }

    // Funcion que deshabilita todo al poner la escena en background. Ojo, dependerá siempre de la escena, con este código bloqueamos todo aunque el intersticial sólo sea para el cambio total de escena
    public virtual void LockScene()
    {
        // Paramos todos los posibles tutoriales...
        if (menuTop != null)
        {
            menuTop.SetBtnSettingsActive(false);
            menuTop.SetIngamePromoBtnActive(false);
        }
            

        ResetScrolls();

        DeactivateHelp();
    }

    public virtual void UnLockScene()
    {
        if (menuTop != null)
        {
            menuTop.SetBtnSettingsActive(true);
            menuTop.SetIngamePromoBtnActive(true);
        }

        ActivateHelp();
    }

    public virtual void LockSceneByIntersitial()
    {
        ResetScrolls();
    }

    public virtual void GoHome()
    {
        // A second call during the exit sequence is ignored, so only one home load gets scheduled.
        if (goingHome)
        {
            return;
        }

        // The int cast drops the fraction before 1 is taken off. With the default 5 s the value is
        // 4; with 0.5 s it is -1.
        SingletonGameObject<AdsManager>.Instance.OnSceneEvent(this.sceneName, (int) timeGoHome - 1);
        StartCoroutine(_GoHome());
    }

    public virtual void WinGame()
    {
        if (goingHome)
        {
            return;
        }

        StartCoroutine(_GoHome(true));
    }

    public IEnumerator _GoHome(bool completedObjectives = false)
    {
        // This is set first, so GoHome and WinGame return early while the sequence waits.
        goingHome = true;
        DeactivateButtons();

        DeactivateHelp();

        GameObject go = null;
        float timeToExit = 0;

        if (completedObjectives)
        {
            // On a win the wait happens before the win prefab appears. On a fail the prefab
            // appears at once and the wait comes after it.
            yield return new WaitForSeconds(timeWin);

            // analytics Objective completed
            AnalyticsManager.GetInstance().TrackObjectiveCompleted();

            if (prefabWin != null)
            {
                go = Instantiate(prefabWin);
            }
                
            timeToExit = timeToGoHomeAfterWinPrefab;
        }
        else
        {
            // analytics Objective failed
            AnalyticsManager.GetInstance().TrackObjectiveFailed();

            if (prefabGoHome != null)
            {
                go = Instantiate(prefabGoHome);
            }

            timeToExit = timeGoHome;
        }

        if (go != null && goHomePlaceholder != null)
        {
            // worldPositionStays is false, so the prefab keeps its own local layout under the
            // placeholder.
            go.transform.SetParent(goHomePlaceholder,false);
        }

        yield return new WaitForSeconds(timeToExit);
        

        SingletonGameObject<GameManager>.Instance.LoadLevel(ScenesDefinitions.MENU_HOME);
        // The flag is reset after the load request. If this object survives the scene change, a
        // later GoHome or WinGame can run again.
        goingHome = false;
    }

    /// <summary>
    /// Método virtual con la configuración del audio al terminar la escena
    /// </summary>
    public virtual void SetupAudioOnSceneEnd()
	{
		AudioManager.Instance.SetGroupVolume(AudioGroupDefs.SFX.ToString(), 0f);

		AudioManager.Instance.SetGroupVolume(AudioGroupDefs.AMB.ToString(), 0f);

		AudioManager.Instance.StopBackgroundMusic();

		// Only "LayeredMusic" is set by a raw name here; SFX and AMB use AudioGroupDefs.
		AudioManager.Instance.SetGroupVolume("LayeredMusic", 0);
    }

    /// <summary>
    /// Método virtual que configura el audio al iniciar la escena
    /// </summary>
    protected virtual void SetupAudioOnSceneInit()
	{
		// Nos aseguramos de que siempre este activo
		AudioManager.Instance.SetGroupVolume(AudioGroupDefs.SFX.ToString(), 1f);

		// Esta linea puede afectar todo los grupos que no son los efectos
		AudioManager.Instance.SetVoicesVolume(1, 1);

		// Esta linea afecta a todo los sonidos
		AudioManager.Instance.isVoicesActive = true;

		//Ponemos la musica
        AudioManager.Instance.PlayBackgroundMusic(musicClip, backgroundMusicInLoop);

		// This mirrors SetupAudioOnSceneEnd. Subclasses that override one of the two should keep
		// the pair balanced.
		AudioManager.Instance.SetGroupVolume("LayeredMusic", 1);
	}
	
	#region App Lock manager

    /// <summary>
    /// Metodo disparador para actualización de bloqueo
    /// </summary>
	public void HandleUpdateMainLock()
	{
        // The lock manager raises this through OnUpdateMainLock, so the listener exists only when
        // lockManager is not null.
        if (lockManager.isMainLockLocked)
        {
            LockScene();
        }
        else
        {
            UnLockScene();
        }
	}

    #endregion

    #region Adsm Manager Hooks

    public virtual void HandleBeforeShowAd()
    {
        // Before an interstitial only the scrolls are reset; the menu buttons and help stay as
        // they are.
        LockSceneByIntersitial();
    }
    
    #endregion
}
