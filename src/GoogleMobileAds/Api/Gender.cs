/*
 * Fixed integer codes 0 to 2 for the ad request gender.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender of the user an ad is requested for.
    /// </summary>
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
