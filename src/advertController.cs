/*
 * Initializes the Appodeal ads SDK for interstitials and banners when GameManager enables ads, and
 * offers static helpers that show or hide them.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class advertController : MonoBehaviour {
	void Start () {
        if (GameManager.Instance.AdIsWorking)
        {
            string appKey = "YOUR_APPODEAL_APP_KEY";
            AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
            AppodealAds.Unity.Api.Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER);
        }
    }

    /// <summary>
    /// Notifies the SDK whenever the application regains focus.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            AppodealAds.Unity.Api.Appodeal.onResume();
        }
    }

    public static void ShowInterstitial()
    {
        // Shows an interstitial only when one has already loaded; otherwise the call does nothing.
        if (AppodealAds.Unity.Api.Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            AppodealAds.Unity.Api.Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public static void ShowBanner()
    {
        AppodealAds.Unity.Api.Appodeal.show(Appodeal.BANNER_BOTTOM);
    }

    public static void HideBanner()
    {
        AppodealAds.Unity.Api.Appodeal.hide(Appodeal.BANNER);
    }
}
