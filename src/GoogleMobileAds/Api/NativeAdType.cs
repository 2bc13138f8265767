/*
 * Lists native ad kinds; CustomTemplate, value 0, is the only one.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Types of native ads that can be loaded.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
