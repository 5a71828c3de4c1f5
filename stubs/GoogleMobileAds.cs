// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no network and no real ads; it prints each banner shown or hidden and each interstitial shown.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Console.WriteLine("[ad] banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("[ad] banner hidden");
        }

        public void Destroy()
        {
            // No native view here to release.
        }
    }

    /// <summary>
    /// Loaded by LoadAd; showing it uses it up.
    /// </summary>
    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("[ad] interstitial shown");
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
