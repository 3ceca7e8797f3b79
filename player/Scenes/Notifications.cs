using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// The notification manager on the config manager's object, with the update notification's controller as its child.
		static NotificationManager MakeNotificationManager(GameConfigManager config)
		{
			Make<UpdateNotificationController>("UpdateNotification", config.transform, c =>
			{
				c.notificationId = "UpdateNotification";
				c.prefab = UpdateNotificationPopup();
				c.doInAnimatorState = "DoIn";
				c.doOutAnimatorState = "DoOut";
			});
			return config.gameObject.AddComponent<NotificationManager>();
		}

		// Update popup (art blank): its image of 600x400, the text under it, "Update" at (-120, -280) opens the store, "Close" at
		// (120, -280) closes it. Saved at the screen centre, where the scene canvas keeps it (SetParent keeps the world position).
		static GameObject UpdateNotificationPopup()
		{
			return EngineHost.MakePrefab("UpdateNotificationPopUp", go =>
			{
				go.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
				go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
				go.AddComponent<Animator>();
				var popup = go.AddComponent<UpdateNotificationPopUpController>();
				popup.backgroundImage = UiBox<Image>("Image", go.transform, new Vector2(0, 50), new Vector2(600, 400));
				popup.text = UiBox<Text>("Text", go.transform, new Vector2(0, -200), new Vector2(600, 100));
				UiButton("Update", go.transform, new Vector2(-120, -280), popup.OpenDeviceStore);
				UiButton("Close", go.transform, new Vector2(120, -280), popup.Close);
			});
		}
	}
}
