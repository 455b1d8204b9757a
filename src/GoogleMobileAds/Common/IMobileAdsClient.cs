namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An interface defining functionality a platform specific base must implement
    /// for the MobileAds class to use when initializing third party SDK and
    /// platform specific plugins.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the platform specific plugin and third party SDKs.
        /// </summary>
        /// <param name="appId">
        /// The app ID. This is used to uniquely identify your application version
        /// for attributing conversions.
        /// </param>
        void Initialize(string appId);
    }
}
