using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

[RequireComponent(typeof(GameConfigManager))] 
public class NotificationManager : MonoBehaviour
{
    private NotificationController[] _notifications;
    private Dictionary<string, List<SceneNotificationConfig>> _activesScenesNotifConfigBySceneDict = new Dictionary<string, List<SceneNotificationConfig>>();
	private Dictionary<string, NotificationController> _notifControllersByNotifIdDict = new Dictionary<string, NotificationController>();

    //GAMECONFIGMANAGER
	private GameConfigManager _gameConfigManager;
	private GameConfig _gameConfig;

    private bool _ready;

    private float _timeMarkLevelLoaded;
	

	#region private

	private void Start()
	{
        _gameConfigManager = GetComponent<GameConfigManager>();
        _notifications = GetComponentsInChildren<NotificationController>();
		_gameConfigManager.OnGetConfigFromServer += Configure;
        Initialize();
	}

	private void OnDestroy()
	{
		_gameConfigManager.OnGetConfigFromServer -= Configure;
	}

    void OnLevelWasLoaded(int level)
    {
        _timeMarkLevelLoaded = Time.realtimeSinceStartup;

        if (!_ready)
        {
            return;
        }

        ManageNotifications();
     }

	#endregion

    #region public methods

    public void Configure()
    {
        if(_gameConfigManager.localConfig==null || _gameConfigManager.localConfig.config==null)
        {
            return;
        }

        FillGameConfigDatabase();
        ManageNotifications();
        _ready = true;
    }

    #endregion

    #region private methods

    private void Initialize()
    {
        FillNotificationControllerDatabase();
    }

    private void FillNotificationControllerDatabase()
    {
        if (_notifications == null)
        {
            Debug.LogWarning("[NotificationManager] not notifications configured");
            return;
        }

        _notifControllersByNotifIdDict.Clear();

        foreach(NotificationController controller in _notifications)
        {
            if (!String.IsNullOrEmpty(controller.notificationId) && !_notifControllersByNotifIdDict.ContainsKey(controller.notificationId) && controller.prefab != null)
            {
                _notifControllersByNotifIdDict.Add(controller.notificationId, controller);
            }
            else
            {
                Debug.LogWarning("[NotificationManager] Wrong configuration. Notification controller wrong configured");
            }
        }
    }

    private void FillGameConfigDatabase()
    {
        _gameConfig = _gameConfigManager.localConfig.config;

        if (_gameConfig == null || _gameConfig.notificationsList == null)
        {
            return;
        }

        _activesScenesNotifConfigBySceneDict.Clear();

        bool active;
        foreach (PopUpNotificationConfig popUpNotifConfig in _gameConfig.notificationsList)
        {
#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
            if (popUpNotifConfig == null)
            {
                Debug.LogWarning("[NotificationManager] Wrong configuration. notification config null");
                return;
            }

            active = false;

            #if UNITY_EDITOR
            active = popUpNotifConfig.activeIOS;
            #endif

            #if UNITY_IPHONE
            active = popUpNotifConfig.activeIOS;
            #endif

	        #if UNITY_ANDROID
            active = popUpNotifConfig.activeAndroid;
            #endif

            if (!active)
            {
                continue;
            }

            List<SceneNotificationConfig> list;
            SceneNotificationConfig sceneNotifConfig;
            foreach(PopUpNotificationSceneConfig notifSceneConfig in popUpNotifConfig.scenesConfig)
            {
                if (!String.IsNullOrEmpty(notifSceneConfig.sceneName) && !String.IsNullOrEmpty(popUpNotifConfig.notificationId))
                {
                    sceneNotifConfig = new SceneNotificationConfig(popUpNotifConfig.notificationId, notifSceneConfig.sceneName, notifSceneConfig.time, popUpNotifConfig.showOncePerSceneAndSession, popUpNotifConfig.customParams);
                    if (_activesScenesNotifConfigBySceneDict.TryGetValue(notifSceneConfig.sceneName, out list))
                    {
                        list.Add(sceneNotifConfig);
                    }
                    else
                    {
                        list = new List<SceneNotificationConfig>();
                        list.Add(sceneNotifConfig);
                        _activesScenesNotifConfigBySceneDict.Add(notifSceneConfig.sceneName, list);
                    }
                }
                else
                {
                    Debug.LogWarning("[NotificationManager] Wrong configuration. scene name or notification id null filling game config database");
                }
            }
#endif
        }
    }

    private void ManageNotifications()
    {
        string sceneName = Application.loadedLevelName;
        List<SceneNotificationConfig> popupNotifConfigList = GetPopUpNotificationsSceneConfig(sceneName);

        ManageNotificationActivation(popupNotifConfigList);

        if (popupNotifConfigList != null)
        {
            for (int i = 0; i < popupNotifConfigList.Count; i++)
            {
                ManageNotification(popupNotifConfigList[i]);
            }
        }
    }

    private void ManageNotificationActivation(List<SceneNotificationConfig> popupNotifConfigList)
    {
        if (_notifications == null)
        {
            return;
        }

        List<string> notifIdsActivesList = new List<string>();

        if (popupNotifConfigList != null)
        {
            for (int i = 0; i < popupNotifConfigList.Count; i++)
            {
                if (!String.IsNullOrEmpty(popupNotifConfigList[i].notificationId))
                {
                    notifIdsActivesList.Add(popupNotifConfigList[i].notificationId);    
                }
            }
        }

        string notificationId;
        NotificationController controller;
        for (int i = 0; i < _notifications.Length; i++)
        {
            notificationId = _notifications[i].notificationId;
            controller = GetNotificationController(notificationId);
            if (String.IsNullOrEmpty(notificationId) || controller == null)
            {
                continue;
            }
            
            if (notifIdsActivesList.Contains(notificationId))
            {
                controller.gameObject.SetActive(true);
            }
            else
            {
                controller.gameObject.SetActive(false);
            }
        }
    }

    private void ManageNotification(SceneNotificationConfig sceneNotificationConfig)
    {
        string notificationId = sceneNotificationConfig.notificationId;
        string execBoolKey = notificationId + "_" + sceneNotificationConfig.sceneName;
        bool onlyOneTimePerSceneAndSession = sceneNotificationConfig.showOncePerSceneAndSession;
        bool show = false;

        if (onlyOneTimePerSceneAndSession)
        {
            if (!PersistenceManager.GetExecBool(execBoolKey))
            {
                show = true;
                PersistenceManager.SaveExecBool(execBoolKey, true);
            }
            else
            {
                show = false;
            }
        }
        else
        {
            show = true;
        }

        if (show)
        {
            StartCoroutine(_ManageShowNotification(sceneNotificationConfig));
        }
    }

    private IEnumerator _ManageShowNotification(SceneNotificationConfig sceneNotificationConfig)
    {
        NotificationController notifController = GetNotificationController(sceneNotificationConfig.notificationId);
        if (notifController != null)
        {
            float timeSinceLevelLoaded = Time.realtimeSinceStartup - _timeMarkLevelLoaded;
            float time = sceneNotificationConfig.time - timeSinceLevelLoaded;
            if (time < 0f)
            {
                time = 0f;
            }
            yield return new WaitForSeconds(time);

            Transform placeholder = GetNotificationsPlaceholder();
            if (placeholder != null)
            {
                notifController.ManageNotification(placeholder, _gameConfig, sceneNotificationConfig.customParams);
            }
            else
            {
                Debug.LogWarning("[NotificationManager] Wrong configuration. Placeholder not configured");
            }
        }
        else
        {
            Debug.LogWarning("[NotificationManager] Wrong configuration. Notification controller is null");
        }
    }
    
    private List<SceneNotificationConfig> GetPopUpNotificationsSceneConfig(string sceneName)
    {
        List<SceneNotificationConfig> popupNotifConfigList;
        _activesScenesNotifConfigBySceneDict.TryGetValue(sceneName, out popupNotifConfigList);
        return popupNotifConfigList;
    }

    private NotificationController GetNotificationController(string notificationId)
    {
        NotificationController notifController = null;
        if (String.IsNullOrEmpty(notificationId))
        {
            return null;
        }
		_notifControllersByNotifIdDict.TryGetValue(notificationId, out notifController);
        return notifController;
    }

    private Transform GetNotificationsPlaceholder()
    {
        Transform placeholder = null;
        Scene scene = FindObjectOfType<Scene>();
        if (scene != null)
        {
            Canvas canvas = scene.GetComponentInChildren<Canvas>();
            if (canvas != null)
            {
                placeholder = canvas.transform;
            }
        }
        if (placeholder == null)
        {
            placeholder = transform;
        }
        return placeholder;
    }

    #endregion


}
