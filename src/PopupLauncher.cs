/*
 * Holds a popup source, a popup id and a key code, defaulting to Space.
 */
using UnityEngine;

public class PopupLauncher : CustomMono {

    [RedNull] public com.CYNORIX.PopUpsManager.PopUpsSource popupSource;

    public KeyCode keyCode = KeyCode.Space;

    public string popupId = string.Empty;
}
