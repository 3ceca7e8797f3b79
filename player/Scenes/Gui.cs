using com.CYNORIX.PopUpsManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public static partial class GameScenes
	{
		// MainGUI as the first scene holds it: an overlay canvas with the event system, the popup source and its popup prefabs (art blank).
		static partial void MakeGuiObjects()
		{
			MakeMainGui();
		}

		public static MainGUI MakeMainGui()
		{
			return Make<MainGUI>("MainGUI", null, gui =>
			{
				gui.gameObject.AddComponent<Canvas>().sortingOrder = 100;
				gui.gameObject.AddComponent<GraphicRaycaster>();
				Make<EventSystem>("EventSystem", gui.transform);
				gui.popupSource = Make<PopUpsSource>("PopUps", gui.transform, s => s.popUps = new[]
				{
					PopupAsset(PopupDefs.POPUP_INFO, InfoPopup()),
					PopupAsset(PopupDefs.POPUP_CONFIRMATION, ConfirmationPopup()),
					PopupAsset(PopupDefs.POPUP_PURCHASE_X1, StorePopup(PopupDefs.POPUP_PURCHASE_X1, 1)),
					PopupAsset(PopupDefs.POPUP_PURCHASE_X2, StorePopup(PopupDefs.POPUP_PURCHASE_X2, 2)),
					PopupAsset(PopupDefs.POPUP_PURCHASE_X3, StorePopup(PopupDefs.POPUP_PURCHASE_X3, 3)),
					PopupAsset(PopupDefs.POPUP_PURCHASE_X4, StorePopup(PopupDefs.POPUP_PURCHASE_X4, 4)),
				});
				gui.videoLoading = UiBox<Image>("VideoLoading", gui.transform, Vector2.zero, new Vector2(Screen.width, Screen.height)).gameObject;
				gui.videoLoading.SetActive(false);
			});
		}

		static PopUpAsset PopupAsset(string id, PopUpLayer layer)
		{
			return EngineHost.MakeAsset<PopUpAsset>(a => { a.id = id; a.layers = new[] { layer }; });
		}

		/// A UI object with one component at a position from the screen centre, with a size.
		static T UiBox<T>(string name, Transform parent, Vector2 position, Vector2 size) where T : Component
		{
			var c = Make<T>(name, parent);
			var rt = (RectTransform)c.transform;
			rt.anchoredPosition = position;
			rt.sizeDelta = size;
			return c;
		}

		// A full-screen blank background that takes the taps under the popup
		static T PopupRoot<T>(string name, GameObject go, string id) where T : PopUpLayer
		{
			go.AddComponent<Image>();
			((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			var layer = go.AddComponent<T>();
			layer.id = id;
			return layer;
		}

		static Button UiButton(string name, Transform parent, Vector2 position, UnityEngine.Events.UnityAction onClick)
		{
			var button = UiBox<Image>(name, parent, position, new Vector2(160, 80)).gameObject.AddComponent<Button>();
			button.onClick.AddPersistentListener(onClick);
			return button;
		}

		// Info popup: its text and an OK button at (0, -150) from the centre that closes it.
		static PopUpInfoLayer InfoPopup()
		{
			PopUpInfoLayer info = null;
			EngineHost.MakePrefab("PopupInfo", go =>
			{
				info = PopupRoot<PopUpInfoLayer>("PopupInfo", go, PopupDefs.POPUP_INFO);
				info.text = UiBox<Text>("Text", go.transform, new Vector2(0, 50), new Vector2(600, 200));
				UiButton("OK", go.transform, new Vector2(0, -150), info.Close);
			});
			return info;
		}

		/// Confirmation popup: its text, OK at (-120, -150) and Cancel at (120, -150).
		static PopupConfirmationLayer ConfirmationPopup()
		{
			PopupConfirmationLayer confirmation = null;
			EngineHost.MakePrefab("PopupConfirmation", go =>
			{
				confirmation = PopupRoot<PopupConfirmationLayer>("PopupConfirmation", go, PopupDefs.POPUP_CONFIRMATION);
				confirmation.text = UiBox<Text>("Text", go.transform, new Vector2(0, 50), new Vector2(600, 200));
				LocalizedText(confirmation.text, InfoLocalizationDefs.PHOTO_CONFIRMATION);   // its one message: the photo's
				UiButton("OK", go.transform, new Vector2(-120, -150), confirmation.OkClicked);
				UiButton("Cancel", go.transform, new Vector2(120, -150), confirmation.CancelClicked);
			});
			return confirmation;
		}

		// A fixed text naming a key of the shipped localisation table, translated when it starts.
		static void LocalizedText(Text text, string key)
		{
			text.text = key;
			var localize = text.gameObject.AddComponent<LocalizeUIText>();
			localize.text = text;
			localize.id = key;
		}

		// Store popup with `count` product buttons of 200x200 in a row at y = 50, 250 apart; close at (500, 280), restore at (-500, -280).
		static PopUpLayer StorePopup(string id, int count)
		{
			PopUpLayer layer = null;
			EngineHost.MakePrefab(id, go =>
			{
				layer = PopupRoot<PopUpLayer>(id, go, id);
				var controller = go.AddComponent<PaymentsPopUpController>();
				for (int i = 0; i < count; i++)
				{
					var product = UiBox<Image>("Product" + i, go.transform, StoreButtonPosition(i, count), new Vector2(200, 200)).gameObject.AddComponent<PaymentPopUpButton>();
					product.gameObject.AddComponent<Button>().onClick.AddPersistentListener(product.Purchase);
					UiBox<Text>("Price", product.transform, new Vector2(0, -80), new Vector2(200, 40));
				}
				var restore = UiBox<Image>("Restore", go.transform, new Vector2(-500, -280), new Vector2(160, 80)).gameObject.AddComponent<PaymentPopUpRestoreButton>();
				restore.gameObject.AddComponent<Button>().onClick.AddPersistentListener(restore.Restore);
				UiButton("Close", go.transform, new Vector2(500, 280), controller.CloseStore);
				controller.loading = UiBox<Image>("Loading", go.transform, Vector2.zero, new Vector2(100, 100)).gameObject;
			});
			return layer;
		}

		static Vector2 StoreButtonPosition(int index, int count)
		{
			return new Vector2((index - (count - 1) / 2f) * 250, 50);
		}
	}
}
