/*
 * Contract for the platform object behind one loaded custom native template ad. The asset names it
 * lists are the kind of key that GetText and GetImageByteArray take, and clicks are reported per
 * asset name while impressions are reported per ad.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        // Returns the Template ID.
        string GetTemplateId();

        // Returns the assets available for this ad.
        List<string> GetAvailableAssetNames();

        // Returns the image with the specified key.
        byte[] GetImageByteArray(string key);

        // Returns the string with the specified key.
        string GetText(string key);

        // Performs click action on nativeCustomTemplateAd.
        void PerformClick(string assetName);

        // Records impression for nativeCustomTemplateAd.
        void RecordImpression();
    }
}
