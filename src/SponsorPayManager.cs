using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SponsorPay;

/// <summary>
/// Wraps the SponsorPay BrandEngage rewarded video flow, keeps track of whether a video is
/// available, and turns SDK callbacks into plain actions plus analytics events.
/// </summary>
public class SponsorPayManager : MonoBehaviour {

    private SponsorPayPlugin sponsorPayPlugin;

    /// <summary>
    /// Any result message other than this one counts as a cancel in OnBrandEngageResultReceived.
    /// </summary>
    private const string VIDEO_FINISHED = "CLOSE_FINISHED";

    #region Events

    public System.Action OnInternalError = null;
    public System.Action OnVideoAvailable = null;
    public System.Action OnVideoNotAvailable = null;
    public System.Action OnVideoFinished = null;
    public System.Action OnVideoCancelled = null;

    #endregion

    [Debug]
    public bool simulateRequestVideoErrorReveived = false;
    [Debug]
    public bool simulateRequestNoOffersAvailable = false;
    [Debug]
    public bool simulatePlayVideoInternalError = false;

    private bool _initialized = false;

    public bool IsReady
    {
        get
        {
            return _initialized;
        }
    }

    private bool _videoAvailable;
    public bool IsVideoAvailable
    {
        get
        {
            return _videoAvailable;
        }
    }

    public string appIdAndroid = "YOUR_ANDROID_APP_ID";
    public string securityTokenAndroid = "YOUR_ANDROID_SECURITY_TOKEN";

    public string appIdiOS = "YOUR_IOS_APP_ID";
    public string securityTokeniOS = "YOUR_IOS_SECURITY_TOKEN";

    public bool enableSponsorPayLogging = true;

    private NativeExceptionHandler _handleNativeException;
    private BrandEngageRequestResponseReceivedHandler _brandEngageRequestResponseReceivedHandler;
    private BrandEngageRequestErrorReceivedHandler _brandEngageRequestErrorReceivedHandler;
    private BrandEngageResultHandler _brandEngageResultHandler;

    [Debug]
    public float simulateRequestResponseTime = 2f;

    public void Start()
    {
        // The handler delegates are stored in fields so OnDestroy can unsubscribe the same
        // instances.
        sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;

        //Exception Handling
        _handleNativeException = new NativeExceptionHandler(HandleNativeException);
        sponsorPayPlugin.OnNativeExceptionReceived += _handleNativeException;

        //Request Video
        _brandEngageRequestResponseReceivedHandler = new BrandEngageRequestResponseReceivedHandler(HandleBrandEngageResponseReceived);
        sponsorPayPlugin.OnBrandEngageRequestResponseReceived += _brandEngageRequestResponseReceivedHandler;

        _brandEngageRequestErrorReceivedHandler = new BrandEngageRequestErrorReceivedHandler(HandleBrandEngageErrorReceived);
        sponsorPayPlugin.OnBrandEngageRequestErrorReceived += _brandEngageRequestErrorReceivedHandler;

        //Video Finished
        _brandEngageResultHandler = new BrandEngageResultHandler(OnBrandEngageResultReceived);
        sponsorPayPlugin.OnBrandEngageResultReceived += _brandEngageResultHandler;

        //Disable notifications
        sponsorPayPlugin.ShowBrandEngageRewardNotification(false);
        sponsorPayPlugin.ShowVCSNotifications(false);

        sponsorPayPlugin.EnableLogging(enableSponsorPayLogging);

        Debug.Log("[SponsorPayManager] Initializing SponsorPay Android");

        // The app id and token are chosen for the platform the app runs on.
#if UNITY_IOS
        sponsorPayPlugin.Start(appIdiOS, null, securityTokeniOS);
#else
        sponsorPayPlugin.Start(appIdAndroid, null, securityTokenAndroid);
#endif

        // RequestVideo and PlayVideo do nothing until this flag is set, so calling them before
        // Start is silently ignored.
        _initialized = true;
    }

    private void OnDestroy()
    {
        //Exception Handling
        sponsorPayPlugin.OnNativeExceptionReceived -= _handleNativeException;

        //Request Video
        sponsorPayPlugin.OnBrandEngageRequestResponseReceived -= _brandEngageRequestResponseReceivedHandler;
        sponsorPayPlugin.OnBrandEngageRequestErrorReceived -= _brandEngageRequestErrorReceivedHandler;

        //Video Finished
        sponsorPayPlugin.OnBrandEngageResultReceived -= _brandEngageResultHandler;

        // Clearing the fields lets the delegates, and through them this object, be collected once
        // the plugin drops them.
        _handleNativeException = null;
        _brandEngageRequestResponseReceivedHandler = null;
        _brandEngageRequestErrorReceivedHandler = null;
        _brandEngageResultHandler = null;
    }

    /// <summary>
    /// Availability comes back asynchronously through HandleBrandEngageResponseReceived or
    /// HandleBrandEngageErrorReceived.
    /// </summary>
    public void RequestVideo()
    {
        if(IsReady)
        {
            Debug.Log("<color=red>[SponsorPayManager] RequestVideo</color>");
            //Request BrandEngage offers
            sponsorPayPlugin.RequestBrandEngageOffers(null, false);

            AnalyticsManager.GetInstance().TrackNavigationRequestInterstitialVideo();
        }
    }

    /// <summary>
    /// This does not check IsVideoAvailable; callers should wait for OnVideoAvailable first.
    /// </summary>
    public void PlayVideo()
    {
        if(IsReady)
        {
            Debug.Log("<color=red>[SponsorPayManager] PlayVideo</color>");

            AnalyticsManager.GetInstance().TrackNavigationShowInterstitialVideo();

            //Launch the BrandEngage plugin
            sponsorPayPlugin.StartBrandEngage();
        }
    }

    private void SimulatePlayVideo()
    {
        Debug.Log("[SponsorPayManager] SimulatePlayVideo");

        if(simulatePlayVideoInternalError)
        {
            HandleNativeException("error");
        }
        else
        {
            OnBrandEngageResultReceived(VIDEO_FINISHED);
        }
    }

    #region Video Callbacks

    /// <summary>
    /// Stores the availability before raising either action, so listeners read the new
    /// IsVideoAvailable.
    /// </summary>
    public void HandleBrandEngageResponseReceived(bool offersAvailable)
    {
        _videoAvailable = offersAvailable;
        if(offersAvailable)
        {
            if(OnVideoAvailable != null)
            {
                OnVideoAvailable();
            }
        }
        else
        {
            if(OnVideoNotAvailable != null)
            {
                OnVideoNotAvailable();
            }
        }
    }

    /// <summary>
    /// A request error is reported to listeners as not available, not as an internal error.
    /// </summary>
    public void HandleBrandEngageErrorReceived(string message)
    {
        Debug.Log("[SponsorPayManager] BrandEngage error received " + message);
        _videoAvailable = false;

        AnalyticsManager.GetInstance().TrackNavigationErrorInInterstitialVideo();

        if(OnVideoNotAvailable != null)
        {
            OnVideoNotAvailable();
        }
    }

    public void OnBrandEngageResultReceived(string message)
    {
        Debug.Log("[SponsorPayManager] BrandEngage result received " + message);
        // Any result uses up the offer, so a new RequestVideo is needed before playing again.
        _videoAvailable = false;

        // Only an exact, case sensitive match counts as finished; a null message throws here.
        if(message.Equals(VIDEO_FINISHED))
        {
            AnalyticsManager.GetInstance().TrackNavigationCompletedInterstitialVideo();

            if(OnVideoFinished != null)
            {
                OnVideoFinished();
            }
        }
        else
        {
            AnalyticsManager.GetInstance().TrackNavigationCanceledInterstitialVideo();

            if(OnVideoCancelled != null)
            {
                OnVideoCancelled();
            }
        }
    }

    /// <summary>
    /// Native exceptions raise OnInternalError and never OnVideoNotAvailable, so listeners need to
    /// handle both.
    /// </summary>
    public void HandleNativeException(string message)
    {
        _videoAvailable = false;
        Debug.Log("[SponsorPayManager] Native exception received from SDK " + message);

        AnalyticsManager.GetInstance().TrackNavigationErrorInInterstitialVideo();

        if(OnInternalError != null)
        {
            OnInternalError();
        }
    }

    /// <summary>
    /// The error flag takes priority over the no offers flag; only the success path waits for
    /// simulateRequestResponseTime.
    /// </summary>
    private IEnumerator SimulateRequestVideo()
    {
        Debug.Log("[SponsorPayManager] SimulateRequestVideo");

        if(simulateRequestVideoErrorReveived)
        {
            HandleBrandEngageErrorReceived("error");
        }
        else if(simulateRequestNoOffersAvailable)
        {
            HandleBrandEngageResponseReceived(false);
        }
        else
        {
            yield return new WaitForSeconds(simulateRequestResponseTime);
            Debug.Log("[SponsorPayManager] SimulateRequestVideo. HandleBrandEngageResponseReceived");
            HandleBrandEngageResponseReceived(true);
        }
    }

    #endregion
}
