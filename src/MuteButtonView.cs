/*
 * Swaps a UI Image's override sprite between a mute and an unmute sprite, and checks first that
 * all three inspector references are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButtonView : MonoBehaviour {

    [RedNull] public Sprite muteSprite;
    [RedNull] public Sprite unMuteSprite;
    [RedNull] public Image icon;


    public bool isConfigured() {
        if(muteSprite == null || unMuteSprite == null || icon == null) {
            Debug.LogWarning("[MuteButton] Check Editor configuration!!");
            return false;
        }
        return true;
    }

    public void SetupButton(bool isMute) {
        if(isConfigured()) {
            if(isMute) {
                // overrideSprite is set rather than sprite, so the Image's own assigned sprite
                // stays untouched underneath.
                icon.overrideSprite = muteSprite;
            } else {
                icon.overrideSprite = unMuteSprite;
            }
        }
    }
}
