/*
 * Fades a CanvasGroup's alpha in or out over a set time in a coroutine, activating its GameObject
 * first. After a fade out, it deactivates the GameObject. OnFadeFinished is raised when either
 * direction completes, with no sign of which one it was.
 */
using UnityEngine;
using System.Collections;

public class CanvasFade : MonoBehaviour {

    [RedNull]
    public CanvasGroup canvasGroup;
    public bool fading;
    public float fadeInTime = 2f;
    public float fadeOutTime = 2f;
    public delegate void OnFadeFinishedDelegate();
    public event OnFadeFinishedDelegate OnFadeFinished;

    public void FadeIn()
    {
        // Stopping running coroutines means a new fade cancels one in progress, and the cancelled
        // fade never raises OnFadeFinished.
        StopAllCoroutines();
        StartCoroutine(DoFadeIn());
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(DoFadeOut());
    }

    protected IEnumerator DoFadeIn()
    {
        fading = true;
        canvasGroup.gameObject.SetActive(true);

        float t = 0f;
        while (t <= fadeInTime)
        {
            canvasGroup.alpha = (t / fadeInTime);
            // Unscaled time keeps fades running while Time.timeScale is 0. For example, with
            // fadeInTime 2, alpha is 0.25 after 0.5 s.
            t += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The loop can end a little short of the target, so alpha is set to its final value
        // afterwards.
        canvasGroup.alpha = 1f;
        fading = false;

        if (OnFadeFinished != null)
        {
            OnFadeFinished();
        }

        yield return null;
    }

    protected IEnumerator DoFadeOut()
    {
        fading = true;
        canvasGroup.gameObject.SetActive(true);

        float t = 0f;
        while (t < fadeOutTime)
        {
            canvasGroup.alpha = 1f - (t / fadeOutTime);
            t += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        canvasGroup.alpha = 0f;
        canvasGroup.gameObject.SetActive(false);
        fading = false;

        if (OnFadeFinished != null)
        {
            OnFadeFinished();
        }

        yield return null;
    }
}
