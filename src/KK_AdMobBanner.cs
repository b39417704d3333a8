/*
 * Shows ads through one of two SDKs: a Google Mobile Ads banner at the top of the screen, or
 * ColorTv placements on devices judged to be TVs. Awake picks the path once. On the banner path
 * the banner is loaded in Awake and hidden in Start, and other code then toggles it with
 * ShowBanner and HideBanner, which record visibility in state. On the TV path, ShowPauseAd or
 * ShowLevelAd request a placement, and the AdLoaded callback shows it once it arrives. OnDestroy
 * undoes whichever setup Awake did.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using ColorTvPlugin;

/// <summary>
/// Only one ad path is set up per device. bannerView exists only when isTV is false, which is why
/// Start and OnDestroy check isTV first. Only an Android device is asked whether it is a TV.
/// </summary>
public class KK_AdMobBanner : MonoBehaviour
{
    private BannerView bannerView;
    public bool state;
    private bool isTV;
    
    private const string pausePlace = "Pause";
    private const string levelPlace = "BetweenLevels";


    private void Awake ()
    {
        // The && short-circuits, so the Java calls in isAndroidTv are never made on other
        // platforms.
        isTV = Application.platform == RuntimePlatform.Android && isAndroidTv();
        if (!isTV)
        {
            RequestBanner();
        }
        else
        {
            StartSDK();
        }
    }

    private void Start()
    {
        // Hides the banner that Awake loaded, so it stays off screen until ShowBanner is called.
        if (!isTV)
            HideBanner();
    }
    
    void OnDestroy()
    {
        if (!isTV)
        {
            HideBanner();
            // Hiding before destroying leaves state false after the native banner is released.
            bannerView.Destroy();
        }
        else
        {
            // Removes the same four handlers that StartSDK added, so the static events stop
            // calling into this destroyed component.
            ColorTvCallbacks.AdLoaded -= OnAdLoaded;
            ColorTvCallbacks.AdClosed -= OnAdClosed;
            ColorTvCallbacks.AdError -= OnError;
            ColorTvCallbacks.AdExpired -= OnAdExpired;
        }
    }
    
    private void RequestBanner()
    {
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    public void ShowBanner()
    {
        bannerView.Show();
        // Only ShowBanner and HideBanner change state, so it tracks the banner's last requested
        // visibility.
        state = true;
    }
    public void HideBanner()
    {
        bannerView.Hide();
        state = false;
    }

    private bool isAndroidTv()
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass cls_Context = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject obj_UIModeService = cls_Context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        AndroidJavaObject objUiModeManager = obj_Activity.Call<AndroidJavaObject>("getSystemService", obj_UIModeService);
        // This mode value is compared with the television constant that Android's Configuration
        // class defines.
        int currentMode = objUiModeManager.Call<int>("getCurrentModeType");

        AndroidJavaClass cls_Configuration = new AndroidJavaClass("android.content.res.Configuration");

        int UI_MODE_TYPE_TELEVISION = cls_Configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

        if (UI_MODE_TYPE_TELEVISION == currentMode)
        {
            return true;
        }
        else
        {
            // A device that is not in television mode still counts as a TV if it lacks touch,
            // vibration or location support.
            if (!Input.touchSupported || !SystemInfo.supportsVibration || !SystemInfo.supportsLocationService)
            {
                return true;
            }

            return false;
        }
    }

    public void StartSDK()
    {
        ColorTv.Init("YOUR_COLORTV_APP_ID");
        ColorTv.SetRecordAudioEnabled(false);
        ColorTv.SetUserAge(12);
        ColorTv.SetUserKeywords("game,sport,tv,star wars,travel,cod,xbox,ps4");

        // Without the AdLoaded subscription, loaded ads would never be shown, because the load
        // calls below do not show anything themselves.
        ColorTvCallbacks.AdLoaded += OnAdLoaded;
        ColorTvCallbacks.AdClosed += OnAdClosed;
        ColorTvCallbacks.AdError += OnError;
        ColorTvCallbacks.AdExpired += OnAdExpired;
    }

    public void ShowPauseAd()
    {
        // This only requests the placement; OnAdLoaded shows it when the load completes with the
        // same placement id.
        ColorTv.LoadAd(pausePlace);
    }

    public void ShowLevelAd()
    {
        ColorTv.LoadAd(levelPlace);
    }

    public void OnAdLoaded(string placementId)
    {
        ColorTv.ShowAd(placementId);
    }
    public void OnAdClosed(string placementId, bool watched)
    {
    }
    public void OnError(ColorTvError error)
    {
    }
    public void OnAdExpired(string placementId)
    {
    }
}
