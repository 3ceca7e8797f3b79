/*
 * Rewarded-video lock overlay. Its setters fill the image, price, loading indicator and button
 * animation, each skipping a reference left unassigned. Its purchase and rewarded-video actions
 * forward to the owning LockControllerScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockSceneVideoMode : LockBase
{
    [RedNull]
    public Image purchaseImage;

    [RedNull]
    public Button purchaseButton;

    [RedNull]
    public Button rewardedVideoButton;

    [RedNull]
    public Text priceTxt;

    [RedNull]
    public Animator purchaseButtonAnimator;

    [RedNull]
    public GameObject loadingObject;

    [RedNull]
    public string purchaseButtonAnimState = "TurnOn";

    public void SetImage(Texture2D tex)
    {
        if(this.purchaseImage != null)
        {
            // Builds a sprite that spans the whole texture with a centred pivot. For example, a
            // 256x128 texture gives Rect(0,0,256,128) and pivot (0.5,0.5).
            this.purchaseImage.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
    public void SetImage(Sprite sprite)
    {
        if(this.purchaseImage != null)
        {
            this.purchaseImage.sprite = sprite;
        }
    }
    public void SetPrice(string t)
    {
        if (this.priceTxt != null)
        {
            this.priceTxt.text = t;
        }
    }
    public void SetLoadingEnabled(bool enabled)
    {
        if(this.loadingObject != null)
        {
            this.loadingObject.SetActive(enabled);
        }
    }
    public void SetPurchaseBtnAnimationEnabled()
    {
        if(this.purchaseButtonAnimator != null)
        {
            // Plays the state named by purchaseButtonAnimState, which is 'TurnOn' unless changed
            // in the inspector.
            this.purchaseButtonAnimator.Play(this.purchaseButtonAnimState);
        }
    }

    public void DoActionRewardedVideo()
    {
        // Warns and does nothing when the controller is not a LockControllerScene.
        LockControllerScene lockController = this.lockController as LockControllerScene;
        if(lockController == null)
        {
            Debug.LogWarning("[LockScenePurchaseMode] lockController as LockControllerScene == NULL");
            return;
        }


        lockController.DoActionShowRewardedVideo();
    }

    public void DoActionDoPurchase()
    {
        // Same guard as the rewarded-video action, including its warning text.
        LockControllerScene lockController = this.lockController as LockControllerScene;
        if(lockController == null)
        {
            Debug.LogWarning("[LockScenePurchaseMode] lockController as LockControllerScene == NULL");
            return;
        }


        lockController.DoActionDoPurchase();
    }
}
