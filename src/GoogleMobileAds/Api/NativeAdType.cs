namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only value: an ad built from a custom template.
        /// </summary>
        CustomTemplate
    }
}
