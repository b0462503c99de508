using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface provides an abstraction for a Custom native template ad on the underlying
    // ad SDKs.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Keys are asset names, such as those returned by GetAvailableAssetNames.
        /// </summary>
        byte[] GetImageByteArray(string key);

        // Returns a list of asset names available for the component custom template ad.
        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
