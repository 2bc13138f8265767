/*
 * Stand-in for the Google Mobile Ads SDK (Unity plug-in): AdSize, the banner sizes that src asks for.
 */
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
