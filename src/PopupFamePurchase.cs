/*
 * Shows the purchase popup for one trophy. SetData fills the header and price and places a new
 * copy of the trophy's prefab under objectPlaceholder, keeping the prefab's local position and
 * scale. OK raises OnPurchase(true) and, when a copy exists, hides the buttons and waits for the
 * copy's buy animation before restoring the camera and top buttons and closing. Cancel restores
 * them, raises OnPurchase(false) and closes. On destroy, the copy is destroyed and all OnPurchase
 * listeners are removed.
 */
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.PopUpsManager;
using com.CYNORIX.GameManagerFramework;
using UnityEngine.Events;

/// <summary>
/// A UnityEvent with one bool argument, where true means the trophy was bought.
/// </summary>
[System.Serializable]
public class PopupFamePurchaseEvent : UnityEvent<bool> {}

public class PopupFamePurchase : PopUpLayer
{

#region Vars
	public Text headerTxt;
	public Text prizeTxt;
	public Transform objectPlaceholder;
	//animator change buttons in order to see better object
	[RedNull]
	public Animator uiAnimator;
	[RedNull]
	public string hideButtonsState = string.Empty;

    public float xOffSet;
    public float yOffSet;

	private HallOfFameFameObjectSetup fameObjectSetup;
    //event for check if the player has already purchased the fame object
	public PopupFamePurchaseEvent OnPurchase = new PopupFamePurchaseEvent();
		
	void OnDestroy()
	{
		if(fameObjectSetup != null)
		{
			fameObjectSetup.OnBuyAnimationFinish -= HandleOnBuyAnimationFinish;
			Destroy(fameObjectSetup.gameObject);
		}
		OnPurchase.RemoveAllListeners();
	}

#endregion

	public void SetData(HallOfFameFameObjectData data)
	{
        xOffSet = data.xOffSet;
        yOffSet = data.yOffSet;
		SetHeader(data.description);
		SetPrize(data.prize);
		if(data.prefab == null)
		{
			// Without a prefab, the header and price are still shown, but no copy exists, so OK
			// closes at once.
			Debug.LogWarning(string.Format("[PopupFamePurchase] {0} has no prefab", data.gameObject.name));
			return;
		}
		GameObject go = Instantiate(data.prefab) as GameObject;
		fameObjectSetup = go.GetComponent<HallOfFameFameObjectSetup>();
		Vector3 localPosition = fameObjectSetup.CachedTransform.localPosition;
		Vector3 localScale = fameObjectSetup.CachedTransform.localScale;
		// SetParent with worldPositionStays false, followed by restoring the prefab's local
		// position and scale, places the copy relative to the placeholder the same way it sat in
		// the prefab.
		fameObjectSetup.CachedTransform.SetParent(objectPlaceholder, false);
		fameObjectSetup.CachedTransform.localPosition = localPosition;
		fameObjectSetup.CachedTransform.localScale = localScale;
		fameObjectSetup.DoIdleAnimation();
	}

    public void SetHeader(string text)
    {
        headerTxt.text = text;
    }

    public void SetPrize(int prize)
    {
        prizeTxt.text = prize.ToString();
    }

	public void OnOkBtnClick()
    {
		// Listeners hear about the purchase before the buy animation starts, so the manager
		// records it right away.
		OnPurchase.Invoke(true);
		if(fameObjectSetup != null)
		{
			if(uiAnimator != null && !string.IsNullOrEmpty(hideButtonsState))
			{
				uiAnimator.Play(hideButtonsState);
			}
			// Removing before adding keeps one subscription if OK is pressed again during the
			// animation.
			fameObjectSetup.OnBuyAnimationFinish -= HandleOnBuyAnimationFinish;
			fameObjectSetup.OnBuyAnimationFinish += HandleOnBuyAnimationFinish;
			fameObjectSetup.DoBuyAnimation();
		}
		else
		{
			ActiveTopControls();
			ActiveCameraScroll();
        	Close();	
		}
    }

	void HandleOnBuyAnimationFinish ()
	{
		if(fameObjectSetup != null)
		{
			fameObjectSetup.OnBuyAnimationFinish -= HandleOnBuyAnimationFinish;
		}
		ActiveTopControls();
		ActiveCameraScroll();
		Close();
	}

    public void OnCancelBtnClick()
    {
		ActiveTopControls();
		ActiveCameraScroll();
        // Controls come back before the event fires and the popup closes at once, unlike OK, which
        // waits for the animation.
        OnPurchase.Invoke(false);
        Close();
    }

	private void ActiveCameraScroll()
	{
		HallOfFameScene scene = SingletonGameObject<GameManager>.Instance.currentScene as HallOfFameScene;
		scene.ActiveCameraScroll();
	}

	private void ActiveTopControls()
	{
		HallOfFameScene scene = SingletonGameObject<GameManager>.Instance.currentScene as HallOfFameScene;
		scene.ActivateTopButtons();
	}
}
