/*
 * Stand-in for the Google Mobile Ads SDK (Unity plug-in): BannerView. LoadAd loads the banner at
 * once; Show writes the shown banner to the console.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        // AdPosition is declared in src (GoogleMobileAds/Api/AdPosition.cs), which this project cannot see.
        private readonly Enum position;
        private bool loaded;

        public BannerView(string adUnitId, AdSize size, Enum position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("[ad] banner shown (" + size + ", " + position + ", " + adUnitId + ")");
            }
        }
    }
}
