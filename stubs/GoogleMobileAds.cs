// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad is fetched or drawn; the banner
// only keeps whether it is on screen and logs each change.
using UnityEngine;

namespace GoogleMobileAds.Api
{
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
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        /// <summary>Whether a banner is on the device's screen.</summary>
        public static bool onScreen;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show() => Set(true);
        public void Hide() => Set(false);

        static void Set(bool value)
        {
            if (onScreen != value)
            {
                onScreen = value;
                Debug.Log(value ? "Banner shown" : "Banner hidden");
            }
        }
    }
}
