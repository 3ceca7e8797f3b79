using System;
using UnityEngine;
using UnityEngine.Events;
using com.CYNORIX.GameManagerFramework;
using com.CYNORIX.PopUpsManager;

/// <summary>
/// The game's GUI over every scene: opens popups through its popup source, one at a time, and reports when the store
/// or the info popup closes; shows the cover while a video loads.
/// </summary>
public class MainGUI : SingletonGameObject<MainGUI>
{
	public PopUpsSource popupSource;
	public GameObject videoLoading;

	public UnityEvent OnPopupPaymentsClosed = new UnityEvent();
	public UnityEvent OnPopupInfoClosed = new UnityEvent();

	public event Action OnVideoLoadingFinished;

	// Text id of the info popup MainGUI opened, until the popup has loaded
	private string _infoLocalizationId;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (popupSource != null)
		{
			popupSource.popUpGroupLoaded.AddListener(HandlePopupLoaded);
			popupSource.popUpGroupUnloaded.AddListener(HandlePopupUnloaded);
		}
	}

	public void OpenPopup(string id)
	{
		popupSource.OpenPopUp(id);
	}

	public void OpenPopupInfo(string localizationId)
	{
		_infoLocalizationId = localizationId;
		popupSource.OpenPopUp(PopupDefs.POPUP_INFO);
	}

	public void CloseCurrentPopup()
	{
		popupSource.ClosePopUp();
	}

	public void OpenVideoLoading()
	{
		if (videoLoading != null)
		{
			videoLoading.SetActive(true);
		}
	}

	public void CloseVideoLoading()
	{
		if (videoLoading != null)
		{
			videoLoading.SetActive(false);
		}
		if (OnVideoLoadingFinished != null)
		{
			OnVideoLoadingFinished();
		}
	}

	private void HandlePopupLoaded(PopUpAsset popup)
	{
		if (popup.id != PopupDefs.POPUP_INFO || _infoLocalizationId == null)
		{
			return;
		}
		PopUpInfoLayer layer = popupSource.GetPopupLayer(PopupDefs.POPUP_INFO) as PopUpInfoLayer;
		if (layer != null)
		{
			layer.Configure(_infoLocalizationId);
		}
		_infoLocalizationId = null;
	}

	private void HandlePopupUnloaded(PopUpAsset popup)
	{
		if (popup.id == PopupDefs.POPUP_INFO)
		{
			_infoLocalizationId = null;
			OnPopupInfoClosed.Invoke();
		}
		else if (popup.id == PopupDefs.POPUP_PURCHASE_X1 || popup.id == PopupDefs.POPUP_PURCHASE_X2 ||
			popup.id == PopupDefs.POPUP_PURCHASE_X3 || popup.id == PopupDefs.POPUP_PURCHASE_X4)
		{
			OnPopupPaymentsClosed.Invoke();
		}
	}
}
