using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Loader results arrive through these events, not as a return value from LoadAd.
    /// </summary>
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads a new native ad.
        /// </summary>
        /// <param name="request">The request used to load the ad.</param>
        void LoadAd(AdRequest request);
    }
}
