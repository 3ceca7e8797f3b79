using System;

[Serializable]
public class PopUpNotificationConfig
{
    /// <summary>
    /// Identificador de la activación 
    /// </summary>
    public string notificationId;

    /// <summary>
    /// Activada en iOS.
    /// </summary>
    public bool activeIOS;

    /// <summary>
    /// Activada en Android.
    /// </summary>
    public bool activeAndroid;

    /// <summary>
    /// Mostrada una vez al lanzarse en alguna escena.
    /// </summary>
    public bool showOncePerSceneAndSession;

    /// <summary>
    /// En que escenas se debería de mostrar y con que configuraciones adicionales.
    /// </summary>
    public PopUpNotificationSceneConfig[] scenesConfig;

    /// <summary>
    /// Parámetros específicos para la notificación.
    /// </summary>
    public PopUpNotificationParameters customParams;
}

[Serializable]
public class PopUpNotificationSceneConfig
{
    public string sceneName;

    /// <summary>
    /// This is an int in seconds, while SceneNotificationConfig.time is a float.
    /// </summary>
    public int time; // Segundos que deben pasar antes de mostrar la notificación.
}

[Serializable]
public class PopUpNotificationParameters
{
    public PopUpNotificationParameterItem[] parameters;

    /// <summary>
    /// Obtiene el valor de una key personalizado.
    /// </summary>
    public string GetValue(string parameterId)
    {
        // If parameters is null, this throws. The first matching id wins, and null means no match.
        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i].parameterId == parameterId)
            {
                return parameters[i].parameterValue;
            }
        }

        return null;
    }
}

// Cada uno de los parámetros diferentes para personalizar la configuración de cada notificación.
[Serializable]
public class PopUpNotificationParameterItem
{
    public string parameterId;

    public string parameterValue;
}
