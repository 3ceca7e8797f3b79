/*
 * Base for notification pop-ups. Configure must be called first to link the pop-up to its
 * NotificationController and let the subclass fill its content from a PopUpConfig. Closing goes
 * back through that controller.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

/// <summary>
/// An empty base type; each pop-up subclass casts it to its own config type.
/// </summary>
public abstract class PopUpConfig {}

public abstract class NotificationPopUpController : MonoBehaviour
{
	public delegate void OnCloseDelagate();
	public event NotificationPopUpController.OnCloseDelagate OnClose;

    private NotificationController _notificationController;

    public void Configure(NotificationController notificationController, PopUpConfig config)
    {
        _notificationController = notificationController;
        ConfigureContent(config);
    }

    /// <summary>
    /// Before Configure has been called, Close only logs and closes nothing.
    /// </summary>
    public virtual void Close()
    {
        if (_notificationController != null)
        {
            _notificationController.CloseNotification();
        }
        else
        {
            Debug.LogWarning("[NotificationPopUpController] Nothing pop up to close");
        }
    }

    protected abstract void ConfigureContent(PopUpConfig config);
}
