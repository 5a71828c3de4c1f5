/*
 * Sets up Google Mobile Ads when the component starts and loads one bottom banner and one
 * interstitial ahead of time. Other scripts show or hide the banner through CallForAds and
 * RemoveAds. They can also ask for the interstitial, which is shown only once it has loaded. Both
 * ads are released when the component is destroyed.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsScript : MonoBehaviour {
    private BannerView bannerView;
    private InterstitialAd interstitialView;

    void Start() {
        string appId = "ADMOB_APP_ID_PLACEHOLDER";
        MobileAds.Initialize(appId);
        RequestBanner();
        RequestInterstitial();
    }

    private void RequestBanner()
    {
        string adUnitId = "ADMOB_BANNER_UNIT_ID_PLACEHOLDER";

        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // The banner starts hidden, so it appears only when CallForAds is called, for example from
        // the pause menu.
        bannerView.Hide();
    }

    // Each scene with this component requests its own ads, so they are released with it.
    void OnDestroy() {
        bannerView.Destroy();
        interstitialView.Destroy();
    }

    public void CallForAds() {
        bannerView.Show();
    }

    public void RemoveAds()
    {
        bannerView.Hide();
    }


    //----------------------------- Interstital Ad part -----------------------------//
    private void RequestInterstitial()
    {
        string adUnitId = "ADMOB_INTERSTITIAL_UNIT_ID_PLACEHOLDER";

        interstitialView = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialView.LoadAd(request);
    }

    public void CallForInterstitial() {
        // If the ad has not finished loading, the call does nothing and is not retried.
        if (interstitialView.IsLoaded()) {
            interstitialView.Show();
        }
    }
}
