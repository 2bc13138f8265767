/*
 * Stand-in for the Google Mobile Ads SDK (Unity plug-in): the arguments of OnAdFailedToLoad. Ads
 * always load here, so nothing raises it, but its handlers must compile.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
