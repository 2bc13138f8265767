/*
 * Declares the platform client contract behind the Google Mobile Ads SDK: start-up with an app id,
 * plus app-wide ad audio volume, muting and iOS background pausing.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        // Initialize the Google  Mobile Ads SDK to start displaying ads.
        void Initialize(string appId);

        // Sets the applications volume relative to other sounds.
        void SetApplicationVolume(float volume);

        // Mutes or unmutes all audio from the Google Mobile Ads SDK.
        void SetApplicationMuted(bool muted);

        // Sets whether the app should be paused on background.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
