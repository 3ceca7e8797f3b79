/*
 * Builds a screenshot from three stacked layers (background, main and front), captures it through
 * a camera controller and saves it to the gallery. Awake finds the camera controller and fills the
 * layers from the optional init objects, and later calls can swap the content of any layer.
 * TakeScreenShot stores the capture in lastScreenShot, and SaveLastScreenShot passes it to
 * ScreenshotManager.SaveImage. The result comes back through the static OnImageSaved event into
 * SaveInGalleryFinished, which raises the success or fail event. A static flag allows only one
 * save at a time across all instances, and a second save request is dropped until the first one
 * reports back.
 */
using UnityEngine;

public class CustomScreenShotManager : MonoBehaviour
{
    public delegate void OnSavingInGallerySuccessDelegate();
    public delegate void OnSavingInGalleryFailDelegate(string reason);

    public event OnSavingInGallerySuccessDelegate OnSavingInGallerySuccess;
    public event OnSavingInGalleryFailDelegate OnSavingInGalleryFail;

    [RedNull]
    public ScreenShotLayer backgroundLayer;
    [RedNull]
    public ScreenShotLayer mainLayer;
    [RedNull]
    public ScreenShotLayer frontLayer;

    public ScreenShotCameraController cameraController;

    public GameObject backgroundContentOnInit;
    public GameObject mainContentOnInit;
    public GameObject frontContentOnInit;

    [Debug]
    public Texture2D lastScreenShot;

    [Debug]
    public bool simulateSavingInGalleryFail = false;


    /// <summary>
    /// Static, so only one save runs at a time across all instances; it is cleared on the
    /// early exits, in SaveInGalleryFinished, or when the saving instance is destroyed.
    /// </summary>
    private static bool savingImage = false;

    /// <summary>
    /// Marks this instance as the one holding the static savingImage lock, so OnDestroy releases
    /// the lock only when this instance took it and never one held by another instance.
    /// </summary>
    private bool ownsPendingSave = false;

    private string temporalDirectory;
    private string temporalScreenshotFilePath;

    void Awake()
    {
        // An unassigned camera controller falls back to the first one found in this object or its
        // children; if none is found, TakeScreenShot later refuses to capture.
        if (cameraController == null)
            cameraController = GetComponentInChildren<ScreenShotCameraController>();

        ConfigureInitialZones();
    }

    void OnDestroy()
    {
        if (lastScreenShot != null)
            Destroy(lastScreenShot);

        // Removing a handler that was never added does nothing, and removing it here keeps a
        // destroyed instance from receiving the static event.
        ScreenshotManager.OnImageSaved -= SaveInGalleryFinished;

        if (ownsPendingSave)
        {
            ownsPendingSave = false;
            savingImage = false;
        }
    }

    #region CONFIGURE

    /// <summary>
    /// A null argument leaves its layer unchanged; background and front are always cloned, while
    /// the main zone uses the default clone flag of true.
    /// </summary>
    public void ConfigureZones(GameObject backgroundPrefab, GameObject mainZonePrefab, GameObject frontPrefab)
    {
        ChangeBackground(backgroundPrefab);
        ChangeMainZone(mainZonePrefab);
        ChangeFront(frontPrefab);
    }

    public void ChangeBackground(GameObject prefab)
    {
        if (backgroundLayer == null || prefab == null)
        {
            return;
        }

        backgroundLayer.ChangeContent(prefab, true);
    }

    public void ChangeMainZone(GameObject gameObject, bool clone = true)
    {
        if (mainLayer == null || gameObject == null)
        {
            return;
        }

        mainLayer.ChangeContent(gameObject, clone);
    }

    public void ChangeFront(GameObject prefab)
    {
        if (frontLayer == null || prefab == null)
        {
            return;
        }

        frontLayer.ChangeContent(prefab, true);
    }

    #endregion

    #region PROCESS

    public void TakeScreenShot()
    {
        if (cameraController == null)
        {
            Debug.LogWarning("Wrong camera configuration. Screenshot will not be made.");
            return;
        }

        // An empty main layer clears lastScreenShot, so a following SaveLastScreenShot stops with
        // "no screenshot" instead of saving an older capture.
        if (mainLayer.IsEmpty())
        {
            Debug.LogWarning("Main zone is empty for screen shot. Screenshot will not be made.");
            lastScreenShot = null;
            return;
        }

        lastScreenShot = cameraController.TakeScreenShot();
    }

    public Texture2D TakeAndGetScreenShot()
    {
        TakeScreenShot();

        return lastScreenShot;
    }

    public void SaveLastScreenShot(string baseFileName)
    {
        // The lock is taken before the checks below, so each early exit has to clear it again or
        // every later save would be refused.
        if (savingImage)
        {
            Debug.LogWarning("There is other process doing screenshot.");
            return;
        }
        savingImage = true;

        if (lastScreenShot == null)
        {
            Debug.LogWarning("There isn't screenshot to save.");
            savingImage = false;
            return;
        }

        string newFileName = GenerateFileName(baseFileName);
        if (string.IsNullOrEmpty(newFileName))
        {
            Debug.LogWarning("Wrong file name.");
            savingImage = false;
            return;
        }

        // The handler is subscribed before SaveImage, so a result reported during that call still
        // reaches SaveInGalleryFinished, which unsubscribes and releases the lock.
        ownsPendingSave = true;
        ScreenshotManager.OnImageSaved += SaveInGalleryFinished;
        ScreenshotManager.SaveImage(lastScreenShot, newFileName, "png");
    }
    #endregion

    #region NO PROCESS METHODS

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        mainLayer.Reset();
    }
    #endregion

    #region PRIVATE METHODS

    private void ConfigureInitialZones()
    {
        if (backgroundContentOnInit != null)
            ChangeBackground(backgroundContentOnInit);

        if (mainContentOnInit != null)
            ChangeMainZone(mainContentOnInit);

        if (frontContentOnInit != null)
            ChangeFront(frontContentOnInit);
    }

    /// <summary>
    /// A null or empty base name becomes "ScreenShot"; the result is the base name, an underscore,
    /// and the current time and date in the pattern hh-mm-ss_dd-MM-yy, with no extension because
    /// SaveImage receives the format separately.
    /// </summary>
    private string GenerateFileName(string baseFileName)
    {
        string fileName = baseFileName;

        if (string.IsNullOrEmpty(baseFileName))
        {
            fileName = "ScreenShot";
        }

        string dateString = System.DateTime.Now.ToString("hh-mm-ss_dd-MM-yy");
        fileName = fileName + "_" + dateString;
        return fileName;
    }

    private void SaveInGalleryFinished(string path)
    {
        simulateSavingInGalleryFail = false;

        // The path argument also carries status: the strings DENIED and TIMEOUT count as failures
        // and are forwarded as the reason, and any other value is logged as the saved path.
        if (simulateSavingInGalleryFail)
        {
            OnSavingInGalleryFail("DENIED");
        }
        else if (path == "DENIED" || path == "TIMEOUT")
        {
            Debug.LogWarning("Screenshot could not be saved.");

            if (OnSavingInGalleryFail != null)
                OnSavingInGalleryFail(path);
        }
        else
        {
            Debug.Log("Succefully screenshot saved in gallery. Path: " + path);

            if (OnSavingInGallerySuccess != null)
                OnSavingInGallerySuccess();
        }

        // Clearing both flags and the handler here ends the save cycle, so the next
        // SaveLastScreenShot can run.
        savingImage = false;
        ownsPendingSave = false;

        ScreenshotManager.OnImageSaved -= SaveInGalleryFinished;
    }
    #endregion
}
