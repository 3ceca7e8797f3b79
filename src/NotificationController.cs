using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class SceneObjectsNames
{
    public string sceneName;
    public string[] gameObjectsName;
}

/// <summary>
/// Base abstract class for each different notification.
/// </summary>
public abstract class NotificationController : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Identificador de la notificación. Debe coincidir con el "notificationid" de la notificación que llega de configuración.
    /// </summary>
    [RedNull]
    public string notificationId;

    /// <summary>
    /// El prefab que se instanciará para mostrar la notificación.
    /// </summary>
    public GameObject prefab;

    /// <summary>
    /// Estado correspondiente en el mecanismo de animación del prefab que se instanciará para mostrar la notificación.
    /// </summary>
    public string doInAnimatorState;

    /// <summary>
    /// Estado correspondiente en el mecanismo de animación del prefab que se instanciará para ocultar la notificación.
    /// </summary>
    public string doOutAnimatorState;

    /// <summary>
    /// Elementos que por muy debajo que estén suelen salirse de la escala de la pantalla.
    /// </summary>
    public SceneObjectsNames[] relevantsGameObjectsNameInScene;
    
    /// <summary>
    /// The map is built once in Awake, one entry per scene; the first entry for a scene wins.
    /// </summary>
    private Dictionary<string, string[]> gameObjectNameBySceneDict = new Dictionary<string, string[]>();

    private Transform _popUpPlaceholder;

    /// <summary>
    /// Se activa a true cuando se intenta mostrar por primera vez la notificación que haya podido venir de configuración, para no mostrarlo todo el rato.
    /// </summary>
    private bool _showed;

    /// <summary>
    /// Guarda la referencia del último prefab instanciado. Para que si quieren cerrarlo, sepamos a cual nos referimos.
    /// </summary>
    private GameObject _lastPrefabInstance;

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // relevantsGameObjectsNameInScene must not be null, or FillDatabase throws here.
        FillDatabase();
    }

    private void Update()
    {
        // Mientras la notificación no esté lista para mostrarse, no se muestra.
        if (!_showed && IsReadyToShow())
        {
            ShowNotification();

            // This is set even when ShowNotification logged a warning and instantiated nothing, so
            // the show is not retried.
            _showed = true;
        }
    }

    #endregion

    #region Abstract

    /// <summary>
    /// Extrae la configuración del GameConfig e inicializa lo necesario para instanciar el prefab posteriormente.
    /// Es abstracto porque habrá notificaciones que solo se deba mostrar siempre que vayan a una escena concreta, por tiempo, etc.
    /// </summary>
    protected abstract bool CheckShowNotification(GameConfig genericConfig, PopUpNotificationParameters customParams);

    /// <summary>
    /// Precarga el prefab que usará para mostrar la notificación.
    /// </summary>
    protected abstract void LoadNotification(GameConfig genericConfig, PopUpNotificationParameters customParams);

    protected abstract bool IsReadyToShow();

    protected abstract PopUpConfig GetPopUpConfig();

    /// <summary>
    /// Si necesita hacer algo en cuanto se cierre la notificación, la escribiría aquí.
    /// </summary>
    protected abstract void NotificationFinished();

    #endregion
    #region Notification Management.

    /// <summary>
    /// Este método nos comunica que mande mostrar la notificación.
    /// De aquí se desataca el ciclo de vida de la misma.
    /// 1º Se le pasan la escena donde mostrarse junto a todos los parámetros genéricos necesarios para ello y sobretodo los personalizados
    /// que pudiera tener en config.
    /// 2º A partir de ahí, empieza el control para que cada vez que la notificación puede ser mostrada se cree un prefab que lo ha usará de base
    /// y en el que se crearán, posición y mostrará la configuración necesaria para que luego se mande destruir.
    /// </summary>
    public void ManageNotification(Transform placeholder, GameConfig genericConfig, PopUpNotificationParameters customParams)
    {
        // Only one instance is kept at a time, and a new request is ignored while one is on
        // screen.
        if (_lastPrefabInstance != null)
        {
            Debug.LogWarning("[NotificationController] Notificaction currently shown.");
            return;
        }

        _showed = false;

        _popUpPlaceholder = placeholder;
        // LoadNotification runs only when the subclass accepts the config, but Update still shows
        // the notification once IsReadyToShow is true.
        if (CheckShowNotification(genericConfig, customParams))
        {
            LoadNotification(genericConfig, customParams);
        }
    }

    /// <summary>
    /// Llamado desde fuera para poder cerrar la notificación. El botón de cerrar de la notificación no llama a esto, si no que llama a el script que
    /// controla cada notificación en concreto, y desde ese, se llama a aquí.
    /// </summary>
    public void CloseNotification()
    {
        if (_lastPrefabInstance != null)
        {
            Animator animator = _lastPrefabInstance.GetComponent<Animator>();
            if (animator != null && !string.IsNullOrEmpty(doOutAnimatorState))
            {
                // The instance is destroyed only after the exit animation's callback runs.
                StartCoroutine(animator.Play(doOutAnimatorState, delegate { HandleOnClosed(); }));
            }
            else
            {
                HandleOnClosed();
            }
        }
    }

    /// <summary>
    /// Método que se usa para instanciar el prefab con el mediator y conectar los eventos.
    /// A partir de aquí, ya es virtual y se encarga cada uno de sus notificaciones de refinar los eventos por su cuenta.
    /// Esto es por si quisiera añadir eventos personalizados
    /// </summary>
    protected virtual void ShowNotification()
    {
        if (_popUpPlaceholder == null || prefab == null)
        {
            Debug.LogWarning("[NotificationController] Wrong configuration. placeholder or pop up is null");
            return;
        }

        _lastPrefabInstance = Instantiate(prefab);

        // No worldPositionStays argument is passed, so the world transform is kept; the scale is
        // then reset to 1.
        _lastPrefabInstance.transform.SetParent(_popUpPlaceholder);
        _lastPrefabInstance.transform.localScale = Vector3.one;

        // Calculamos el orden de los hijos para que quede por debajo de ciertos elementos.
        int order = GetOrderInPlaceholder();
        // -1 means no relevant names for the scene, and int.MaxValue means none were found. Index
        // 0 is also skipped by the check order > 0, which leaves the prefab last.
        if (order > 0)
        {
            // Taking the smallest sibling index of the named objects puts the pop-up below all of
            // them. For example, with objects at indices 3 and 5 the pop-up goes to 3.
            _lastPrefabInstance.transform.SetSiblingIndex(order);
        }

        NotificationPopUpController popUp = _lastPrefabInstance.GetComponent<NotificationPopUpController>();

        if (popUp != null)
        {
            PopUpConfig popUpConfig = GetPopUpConfig();

            if (popUpConfig != null)
            {
                popUp.Configure(this, popUpConfig);
    
                // Cuando acabemos de configurar el pop up, disparamos la animación de entrada del mismo
                Animator animator = _lastPrefabInstance.GetComponent<Animator>();
                if (animator != null && !string.IsNullOrEmpty(doInAnimatorState))
                {
                    animator.Play(doInAnimatorState);
                }
            }
        }
        else
        {
            // The instance stays in place and _lastPrefabInstance is kept, so later
            // ManageNotification calls are refused until CloseNotification runs.
            Debug.LogWarning("[NotificationController] Wrong configuration. NotificationPopUpController is null");
            return;
        }
    }

    #endregion

    #region Private Methods

    private void FillDatabase()
    {
        gameObjectNameBySceneDict.Clear();
        string scene;
        string[] names;
        for (int i = 0; i < relevantsGameObjectsNameInScene.Length; i++)
        {
            scene = relevantsGameObjectsNameInScene[i].sceneName;
            names = relevantsGameObjectsNameInScene[i].gameObjectsName;

            // For duplicate scene names the first list is kept and the rest are ignored.
            if (!gameObjectNameBySceneDict.ContainsKey(scene))
            {
                gameObjectNameBySceneDict.Add(scene, names);
            }
        }
    }
    
    private void HandleOnClosed()
    {
        Destroy(_lastPrefabInstance);
        _lastPrefabInstance = null;

        NotificationFinished();
    }

    /// <summary>
    /// Devuelve el orden mínimo de los gameobjects determinados en relevantsGameObjectsNameInScene. Estos gameobjects son los que tienden a aparecer siempre y su visibilidad está definida
    /// arriba del todo, en la canvas. Por tanto, cuando hay una notificación lanzada con el prefab, las mandamos debajo de estos gameobjects para que la notificación aparezca por debajo de ellos
    /// </summary>
    private int GetOrderInPlaceholder()
    {
        int minIndex = -1;
        string[] names = GetRelevantsGameObjectsInScene();
        if (names != null && names.Length > 0)
        {
            // int.MaxValue is the start value for the minimum search; if no child matches, it is
            // returned unchanged.
            minIndex = int.MaxValue;

            int currentMinIndex;
            string goName;
            List<GameObject> findGameObjectsName;
            for (int i = 0; i < names.Length; i++)
            {
                goName = names[i];

                findGameObjectsName = GameObjectUtils.FindGameObjectsNameInChild(_popUpPlaceholder, goName);
                if (findGameObjectsName != null)
                {
                    currentMinIndex = GetMinOrderInTransformOfGameObjects(findGameObjectsName);
                    if (currentMinIndex < minIndex)
                    {
                        minIndex = currentMinIndex;
                    }
                }
            }
        }

        return minIndex;
    }

    private string[] GetRelevantsGameObjectsInScene()
    {
        string[] names = null;

        // The current scene is taken from Application.loadedLevelName, so the keys must be Unity
        // scene names.
        string lvlName = Application.loadedLevelName;
        gameObjectNameBySceneDict.TryGetValue(lvlName, out names);

        return names;
    }

    private int GetMinOrderInTransformOfGameObjects(List<GameObject> gameObjects)
    {
        if (gameObjects == null)
        {
            return -1;
        }

        // An empty list returns int.MaxValue, which the caller treats as no match.
        int minIndex = int.MaxValue;

        int currentIndex;
        Transform tr;
        for (int i = 0; i < gameObjects.Count; i++)
        {
            tr = gameObjects[i].transform;
            currentIndex = tr.GetSiblingIndex();

            if (currentIndex < minIndex)
            {
                minIndex = currentIndex;
            }
        }

        return minIndex;
    }

    #endregion
}
