using System;

using GoogleMobileAds.Api;
namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

#if UNITY_ANDROID
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
#endif

        // Load an ad.
        void LoadAd(AdRequest request);
    }
}
