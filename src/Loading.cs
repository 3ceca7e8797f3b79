using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;

/// <summary>
/// Loadings is the script intented to show up a cover while loading between levels
/// </summary>
public class Loading : ScenePlugSingleton<Loading>
{
    // Attach th canvasGroup that alphs in and out
    [RedNull] public CanvasGroup        canvasGroup;
    
    // Configure the time for the fade on seconds
    public float fadeInTime  = 2f;
    
    // Configure the time for the fade out on seconds
    public float fadeOutTime = 2f;
    
    protected override void OnGameInit()
    {
        base.OnGameInit();
        
        // The fade-in is hooked before the old level unloads, and the fade-out after the new one
        // initialises, so the cover hides the switch.
        GameManager.Instance.BeforeUnloadLevelCoroutine.Add(DoFadeIn, -100);
        GameManager.Instance.AfterInitLevelCoroutine.Add(DoFadeOut, 100);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (GameManager.exists)
        {
            // Instance is only touched while GameManager still exists during teardown.
            GameManager.Instance.BeforeUnloadLevelCoroutine.RemoveFunc(DoFadeIn);
            GameManager.Instance.AfterInitLevelCoroutine.RemoveFunc(DoFadeOut);
        }
    }

    protected IEnumerator DoFadeIn()
    {
        if (GameManager.Instance.showLoading)
        {
            canvasGroup.gameObject.SetActive(true);
            float t = 0;
            // Alpha is t/fadeInTime on unscaled time, so the fade runs even with timeScale at 0.
            // With 2 s, alpha is 0.25 after 0.5 s.
            while (t <= fadeInTime)
            {
                canvasGroup.alpha = t/fadeInTime;
                t += Time.unscaledDeltaTime;
                yield return new WaitForEndOfFrame();
            }
            // Forced to 1 because the last loop step usually stops just below it.
            canvasGroup.alpha = 1;
        }
        yield return null;
    }

    protected IEnumerator DoFadeOut()
    {
        if (GameManager.Instance.showLoading)
        {
            canvasGroup.gameObject.SetActive(true);
            float t = 0;
            while (t < fadeOutTime)
            {
                // Division binds first: 1 - (t/fadeOutTime). With 2 s, alpha is 0.25 after 1.5 s.
                canvasGroup.alpha = 1-t / fadeOutTime;
                t += Time.unscaledDeltaTime;
                yield return new WaitForEndOfFrame();
            }
            canvasGroup.alpha = 0;
            // Deactivated once fully transparent so the cover is no longer drawn.
            canvasGroup.gameObject.SetActive(false);
        }
        yield return null;
    }
}
