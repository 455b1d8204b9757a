using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client interface for the custom native template ad, defines methods that
    /// the platform specific overrides should implement to support the native
    /// ad format.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template ID of the native ad.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets an image asset.
        /// </summary>
        /// <returns>Image asset as a byte array.</returns>
        /// <param name="key">Key to fetch the image asset.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets all available asset names, for a given template.
        /// </summary>
        /// <returns>A list of available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets a text asset.
        /// </summary>
        /// <returns>Text asset.</returns>
        /// <param name="key">Key to fetch the asset.</param>
        string GetText(string key);

        /// <summary>
        /// Perfoms an asset click identified by the name.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an unclickable impression for enabled assets.
        /// </summary>
        void RecordImpression();
    }
}
