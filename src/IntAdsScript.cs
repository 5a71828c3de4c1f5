/*
 * Sets up Google Mobile Ads when the component starts. RequestInterstitial only creates an
 * InterstitialAd in a local variable.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class IntAdsScript : MonoBehaviour {
	private void Start()
    {
        string appId = "ADMOB_APP_ID_PLACEHOLDER";
        MobileAds.Initialize(appId);
    }

    private void RequestInterstitial()
    {
        string adUnitId = "ADMOB_APP_ID_PLACEHOLDER";

        InterstitialAd interstitial = new InterstitialAd(adUnitId);
    }
}
