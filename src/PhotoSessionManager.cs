/*
 * Runs a photo session as a chain of coroutines that all start together and wait on shared
 * completion flags. The flash plays its in-animation, then the main object is captured, and that
 * texture goes both into the locator and into a device-framed capture. The locator then animates
 * in while the flash fades out, and the device capture is saved to the gallery. When the locator
 * raises OnPushed, the session plays the locator's out-animation, restores positions, resets the
 * main layer, hides everything and clears processingPhotoSession. Choosing a debugMode stage keeps
 * that stage's flag false, so every step that depends on it waits indefinitely.
 */
using UnityEngine;
using System.Collections;
using com.CYNORIX.GameManagerFramework;
using ActionFramework;

public class PhotoSessionManager : MonoBehaviour
{
    public delegate void OnPhotoSessionStartedDelegate();
    public delegate void OnPhotoSessionFinishedDelegate();
    public delegate void OnSavingInGalleryFailDelegate();

    public event OnPhotoSessionStartedDelegate OnPhotoSessionStarted;
    public event OnPhotoSessionFinishedDelegate OnPhotoSessionFinished;
    public event OnSavingInGalleryFailDelegate OnSavingInGalleryFail;


    [RedNull]
    public CustomScreenShotManager mainScreenShot;
    [RedNull]
    public ScreenShotLocatorManager screenShotLocator;
    public CustomScreenShotManager deviceScreenShot;

    [RedNull]
    [Tooltip("Note: Animator that move position in main object can cause problems")]
    public GameObject mainObject;
    public bool cloneMainObject = false;
    public Transform photoPlaceholder;

    public Animator locatorAnimator;
    public string locatorAnimationDoInName;
    public string locatorAnimationDoOutName;
    public string locatorMovementAudioId;

    public Animator flashAnimator;
    public string flashAnimtationDoInName;
    public string flashAnimtationDoOutName;
    public string flashAudioId;
    public GameObject flashGameObject;

    public string galleryScreenShotName;

    /// <summary>
    /// Set by StartPhotoSession and cleared only at the end of _FinishPhotoSession, so a session
    /// must be finished before another one can start.
    /// </summary>
    public bool processingPhotoSession = false;

    /// <summary>
    /// These flags link the coroutines to one another. Each one is reset when its coroutine starts
    /// and stays true after the session ends, until the next session resets it.
    /// </summary>
    [Debug]
    public bool takeMainScreenshotCompleted = false;
    [Debug]
    public bool putMainScreenshotInLocatorCompleted = false;
    [Debug]
    public bool takeDeviceScreenshotCompleted = false;

    public Texture2D mainScreenShotTexture;

    public PhotoSessionDebugMode debugMode;

    private Vector3 initFlashPosition;
    /// <summary>
    /// doFlasingFadeOut lets _AnimateLocator release the flash fade-out, and flashing stays true
    /// until _Flash has run to its end, which _AnimateLocator waits for.
    /// </summary>
    private bool doFlasingFadeOut = false;
    private bool flashing = false;

    private Vector3 initLocatorPosition;

    /// <summary>
    /// Set by _Flash after the in-animation, or at once when there is none; _TakeMainScreenshot
    /// waits for it, and _Flash clears it again when it finishes.
    /// </summary>
    private bool flashingDoInCompleted = false;

    private Vector3 previousMainObjectPosition;
    private Transform parentMainObjectTrasnform;
    private Vector3 previousMainObjectScale;

    void Start()
    {
        if (screenShotLocator != null)
        {
            screenShotLocator.OnPushed += FinishPhotoSession;
        }

        if (deviceScreenShot != null)
        {
            deviceScreenShot.OnSavingInGalleryFail += SavingInGalleryFail;
        }

        // locatorAnimator is optional, as _AnimateLocator and _FinishPhotoSession treat it.
        if (locatorAnimator != null)
            locatorAnimator.enabled = false;

        // Start forces debugMode to NONE and hides all parts, so whatever value the inspector
        // holds is overwritten.
        debugMode = PhotoSessionDebugMode.NONE;
        Deactivate();
    }

    void OnDestroy()
    {
        if (screenShotLocator != null)
        {
            screenShotLocator.OnPushed -= FinishPhotoSession;
        }

        if (deviceScreenShot != null)
        {
            deviceScreenShot.OnSavingInGalleryFail -= SavingInGalleryFail;
        }
    }

    public void StartPhotoSession()
    {
        if (processingPhotoSession)
            return;
        processingPhotoSession = true;

        doFlasingFadeOut = false;
        flashing = false;

        Activate();

        if (OnPhotoSessionStarted != null)
            OnPhotoSessionStarted();

        // The order matters: starting a coroutine runs it until its first yield, so each
        // completion flag is reset before the coroutine that waits on it is started, and no stale
        // true value from the last session is seen.
        StartCoroutine(_Flash());
        StartCoroutine(_TakeMainScreenshot());
        StartCoroutine(_PutMainScreenshotInLocator());
        StartCoroutine(_TakeDeviceScreenshot());
        StartCoroutine(_AnimateLocator());
        StartCoroutine(_SaveInGallery());
    }

    /// <summary>
    /// The busy check runs only after the delay, inside StartPhotoSession, so delayed calls made
    /// during a running session are dropped at that point.
    /// </summary>
    public void StartPhotoSession(float delayTime)
    {
        StartCoroutine(_StartPhotoSessionDelay(delayTime));
    }

    public void FinishPhotoSession()
    {
        StartCoroutine(_FinishPhotoSession());
    }

    #region PRIVATE METHODS
    /// <summary>
    /// The failure reason from the device screenshot manager is discarded; listeners only learn
    /// that saving failed.
    /// </summary>
    private void SavingInGalleryFail(string reason)
    {
        if (OnSavingInGalleryFail != null)
            OnSavingInGalleryFail();
    }

    private void PlayAudio(string audioId)
    {
        Scene scene = GetScene();
        if (scene == null || string.IsNullOrEmpty(audioId))
            return;

        scene.PlayAudio(audioId);
    }

    private Scene GetScene()
    {
        // Returns null when the game manager's current scene is not a Scene, and PlayAudio then
        // does nothing.
        return SingletonGameObject<GameManager>.Instance.currentScene as Scene;
    }

    private void Activate()
    {
        if (mainScreenShot != null)
            mainScreenShot.Activate();
        if (screenShotLocator != null)
            screenShotLocator.Activate();
        if (deviceScreenShot != null)
            deviceScreenShot.Activate();

        if (flashGameObject != null)
            flashGameObject.gameObject.SetActive(true);
    }

    private void Deactivate()
    {
        if (mainScreenShot != null)
            mainScreenShot.Deactivate();
        if (screenShotLocator != null)
            screenShotLocator.Deactivate();
        if (deviceScreenShot != null)
            deviceScreenShot.Deactivate();

        if (flashGameObject != null)
            flashGameObject.gameObject.SetActive(false);
    }
    #endregion

    #region COROUTINES
    IEnumerator _TakeMainScreenshot()
    {
        takeMainScreenshotCompleted = false;

        // Waiting for the end of the frame and then for the flash in-animation ensures the capture
        // is taken once the flash has played.
        yield return new WaitForEndOfFrame();

        while (!flashingDoInCompleted)
        {
            yield return null;
        }

        mainScreenShotTexture = TakeMainScreenshot();

        yield return null;

        // In TAKE_MAIN_SCREENSHOT debug mode the flag stays false, which holds every later stage.
        if (debugMode != PhotoSessionDebugMode.TAKE_MAIN_SCREENSHOT)
        {
            takeMainScreenshotCompleted = true;
        }
    }

    IEnumerator _PutMainScreenshotInLocator()
    {
        putMainScreenshotInLocatorCompleted = false;

        yield return new WaitForEndOfFrame();

        while (!takeMainScreenshotCompleted)
        {
            yield return null;
        }

        // The locator receives the main texture only after _TakeMainScreenshot has set its flag.
        screenShotLocator.SetScreenShot(mainScreenShotTexture);
        yield return null;

        if (debugMode != PhotoSessionDebugMode.PUT_IN_LOCATOR)
        {
            putMainScreenshotInLocatorCompleted = true;
        }
    }

    IEnumerator _TakeDeviceScreenshot()
    {
        takeDeviceScreenshotCompleted = false;

        yield return new WaitForEndOfFrame();

        while (!takeMainScreenshotCompleted)
        {
            yield return null;
        }

        // Without a device screenshot manager this stage completes without capturing, and
        // _SaveInGallery then skips the save.
        if (deviceScreenShot != null)
        {
            TakeDeviceScreenshot(mainScreenShotTexture);
            yield return null;
        }

        if (debugMode != PhotoSessionDebugMode.TAKE_DEVICE_SCREENSHOT)
        {
            takeDeviceScreenshotCompleted = true;
        }
    }

    IEnumerator _AnimateLocator()
    {
        yield return new WaitForEndOfFrame();

        while (!putMainScreenshotInLocatorCompleted)
        {
            yield return null;
        }

        // Releases the flash fade-out, then waits for _Flash to finish so the locator moves only
        // after the flash has ended.
        doFlasingFadeOut = true;
        while (flashing)
        {
            yield return null;
        }

        // The locator's starting position is saved so that _FinishPhotoSession can put it back;
        // both steps happen only when a placeholder is set.
        if (photoPlaceholder != null)
        {
            initLocatorPosition = screenShotLocator.transform.position;
            screenShotLocator.transform.position = photoPlaceholder.position;
        }

        // The locator's BoxCollider2D is turned off during the in-animation and turned on again
        // afterwards, so 2D physics cannot hit it while it moves. Rebind resets the animator
        // before the clip plays.
        if (locatorAnimator != null && !string.IsNullOrEmpty(locatorAnimationDoInName))
        {
            BoxCollider2D collider = screenShotLocator.GetComponent<BoxCollider2D>();

            if (collider != null)
                collider.enabled = false;

            if (!string.IsNullOrEmpty(locatorMovementAudioId))
                PlayAudio(locatorMovementAudioId);

            locatorAnimator.enabled = true;
            locatorAnimator.Rebind();
            locatorAnimator.Play(locatorAnimationDoInName, 0);

            yield return StartCoroutine(locatorAnimator.WhilePlaying(locatorAnimationDoInName, 0, 1f));

            if (collider != null)
                collider.enabled = true;
        }

        yield return null;
    }

    IEnumerator _SaveInGallery()
    {
        yield return new WaitForEndOfFrame();

        while (!takeDeviceScreenshotCompleted)
        {
            yield return null;
        }

        // The gallery save uses the device capture taken by TakeDeviceScreenshot, stored as
        // lastScreenShot in deviceScreenShot.
        if (deviceScreenShot != null)
            deviceScreenShot.SaveLastScreenShot(galleryScreenShotName);

        yield return null;
    }
    #endregion

    #region METHODS
    private Texture2D TakeMainScreenshot()
    {
        // Position, parent and scale are saved because placing the object into the main layer
        // without cloning may move it, and they are restored after the capture.
        Vector3 prevPosition = mainObject.transform.position;
        Transform prevParent = mainObject.transform.parent;
        Vector3 prevScale = mainObject.transform.localScale;

        mainScreenShot.ChangeMainZone(mainObject, cloneMainObject);

        Texture2D texture = mainScreenShot.TakeAndGetScreenShot();

        // With cloning, the original object was never moved. In TAKE_MAIN_SCREENSHOT debug mode
        // the object is left inside the layer so it can be inspected.
        if (!cloneMainObject && debugMode != PhotoSessionDebugMode.TAKE_MAIN_SCREENSHOT)
        {
            mainObject.transform.position = prevPosition;
            mainObject.transform.SetParent(prevParent);
            mainObject.transform.localScale = prevScale;
        }

        return texture;
    }

    private void TakeDeviceScreenshot(Texture2D texture)
    {
        if (deviceScreenShot == null)
            return;

        // A copy of the locator's content is put into the device frame, so the content itself
        // stays where it is.
        GameObject original = screenShotLocator.GetContent(false);
        GameObject clon = (GameObject)Instantiate(original);

        // The scaler components are removed immediately, before the clone's scale is set to 1, so
        // they do not act on the copy inside the device layer.
        AutomaticWorldScaler automaticWorldScaler = clon.GetComponent<AutomaticWorldScaler>();
        if (automaticWorldScaler != null)
            DestroyImmediate(automaticWorldScaler);

        WorldScaler worldScaler = clon.GetComponent<WorldScaler>();
        if (worldScaler != null)
            DestroyImmediate(worldScaler);

        clon.transform.localScale = new Vector3(1, 1, 1);
        // The clone is passed with clone set to false so the layer uses this copy directly; it is
        // destroyed below after the capture.
        deviceScreenShot.ChangeMainZone(clon, false);

        // The main texture is painted onto the first TextureSetter under the device manager before
        // capturing, so the device image shows the photo.
        TextureSetter textureSetter = deviceScreenShot.GetComponentInChildren<TextureSetter>();
        textureSetter.ChangeTexture(texture);

        deviceScreenShot.TakeScreenShot();

        // In TAKE_DEVICE_SCREENSHOT debug mode the clone is kept in the scene so it can be
        // inspected.
        if (debugMode != PhotoSessionDebugMode.TAKE_DEVICE_SCREENSHOT)
            DestroyImmediate(clon);
    }

    IEnumerator _Flash()
    {
        flashing = true;

        // The flash is moved to the placeholder only when both exist, and the same condition
        // decides whether its position is restored at the end.
        if (flashGameObject != null && photoPlaceholder != null)
        {
            initFlashPosition = flashGameObject.transform.position;
            flashGameObject.transform.position = photoPlaceholder.transform.position;
        }

        if (!string.IsNullOrEmpty(flashAudioId))
            PlayAudio(flashAudioId);

        if (flashAnimator != null && !string.IsNullOrEmpty(flashAnimtationDoInName))
        {
            flashAnimator.enabled = true;

            flashAnimator.Play(flashAnimtationDoInName, 0);

            yield return StartCoroutine(flashAnimator.WhilePlaying(flashAnimtationDoInName, 0, 1f));

            flashingDoInCompleted = true;
        }
        else
        {
            flashingDoInCompleted = true;
        }

        // The fade-out waits until _AnimateLocator sets doFlasingFadeOut, which happens after the
        // screenshot has been put in the locator.
        while (!doFlasingFadeOut)
        {
            yield return null;
        }

        if (flashAnimator != null && !string.IsNullOrEmpty(flashAnimtationDoOutName))
        {
            flashAnimator.enabled = true;

            flashAnimator.Play(flashAnimtationDoOutName, 0);

            yield return StartCoroutine(flashAnimator.WhilePlaying(flashAnimtationDoOutName, 0, 1f));
        }

        if (flashGameObject != null && photoPlaceholder != null)
        {
            flashGameObject.transform.position = initFlashPosition;
        }

        // Both flags are reset only here, at the end of the flash; flashingDoInCompleted is ready
        // for the next session, and the cleared flashing lets _AnimateLocator continue.
        flashingDoInCompleted = false;
        flashing = false;

        yield return null;
    }

    IEnumerator _FinishPhotoSession()
    {
        // Runs after the locator is pushed. The out-animation is optional, and the animator is
        // disabled afterwards, as Start left it.
        if (locatorAnimator != null && !string.IsNullOrEmpty(locatorAnimationDoOutName))
        {
            if (!string.IsNullOrEmpty(locatorMovementAudioId))
                PlayAudio(locatorMovementAudioId);

            locatorAnimator.enabled = true;
            locatorAnimator.Play(locatorAnimationDoOutName, 0);

            yield return StartCoroutine(locatorAnimator.WhilePlaying(locatorAnimationDoOutName, 0, 1f));

            locatorAnimator.enabled = false;
        }

        // This restores the position saved in _AnimateLocator, which was only saved when a
        // placeholder exists.
        if (photoPlaceholder != null)
        {
            screenShotLocator.transform.position = initLocatorPosition;
        }

        mainScreenShot.Reset();
        Deactivate();

        if (OnPhotoSessionFinished != null)
            OnPhotoSessionFinished();

        // Cleared last, after the finished event, so a session started from an
        // OnPhotoSessionFinished handler is still refused.
        processingPhotoSession = false;
    }

    IEnumerator _StartPhotoSessionDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartPhotoSession();
    }

    #endregion
}
