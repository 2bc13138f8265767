/*
 * Stand-in for the Google Mobile Ads SDK (Unity plug-in): Reward, what OnUserEarnedReward hands over
 * when a rewarded ad has been watched to its end.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
