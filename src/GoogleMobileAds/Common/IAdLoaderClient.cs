using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface provides an abstraction for a AdLoader object shared across all the native ad
    // formats.
    // Here, Action<T> and EventHandler<T> are used interchangeably. EventHandler<T> is used for ad
    // client library events and Action<T> is used to forward those events to the mediation plugin.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Each LoadAd call is reported through one of these two events: a failure, or a loaded
        /// custom template ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
