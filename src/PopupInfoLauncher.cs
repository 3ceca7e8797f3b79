/*
 * Holds a localization id and a key code, defaulting to Space, as inspector settings.
 */
using UnityEngine;

public class PopupInfoLauncher : MonoBehaviour {

    [RedNull] public string localizationId = string.Empty;
    
    public KeyCode keyCode = KeyCode.Space;
}
