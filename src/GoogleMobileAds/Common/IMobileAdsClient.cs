using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface provides an abstraction for the methods in MobileAds so shared across the DFP
    // and AdMob versions of our SDK.
    // Here, Action<T> and EventHandler<T> are used interchangeably. EventHandler<T> is used for ad
    // client library events and Action<T> is used to forward those events to the mediation plugin.
    public interface IMobileAdsClient
    {
        // Initializes Google Mobile Ads to use the specified AdMob application ID, requiring
        // the app ID set in the Unity > Preferences > Google Mobile Ads menu.
        void Initialize(string appId);

        // Sets the application volume for video ads if supported by the client & platform.
        void SetApplicationVolume(float volume);

        // Mutes the application if supported by the client & platform.
        void SetApplicationMuted(bool muted);

        // Sets whether or not the application pauses when the app goes into the background
        // iOS only.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
