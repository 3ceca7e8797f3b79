public class SceneNotificationConfig
{
    #region Variables

    /// <summary>
    /// Identificador única de la notificación.
    /// </summary>
    public string notificationId;

    /// <summary>
    /// Escena en la que aparecerá esta configuración.
    /// </summary>
    public string sceneName;

    /// <summary>
    /// Número de segundos que deben de pasar hasta que salga la notificación.
    /// </summary>
    public float time;

    /// <summary>
    /// Mostrada una vez al lanzarse en alguna escena.
    /// </summary>
    public bool showOncePerSceneAndSession;

    /// <summary>
    /// Parámetros específicos para la notificación.
    /// </summary>
    public PopUpNotificationParameters customParams;

    #endregion

    #region Constructor

    /// <summary>
    /// This only copies the values; nothing checks them.
    /// </summary>
    public SceneNotificationConfig(string notificationId, string sceneName, float time, bool showOncePerSceneAndSession,
        PopUpNotificationParameters customParams)
    {
        this.notificationId = notificationId;
        this.sceneName = sceneName;
        this.time = time;
        this.showOncePerSceneAndSession = showOncePerSceneAndSession;
        this.customParams = customParams;
    }

    #endregion
}
