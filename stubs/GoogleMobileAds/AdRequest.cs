/*
 * Stand-in for the Google Mobile Ads SDK (Unity plug-in): AdRequest and its Builder. A request
 * carries nothing here, since every ad loads at once.
 */
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
