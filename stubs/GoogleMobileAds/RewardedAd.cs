/*
 * Stand-in for the Google Mobile Ads SDK (Unity plug-in, 3.x-5.x form): RewardedAd. LoadAd loads
 * the ad at once (OnAdLoaded); Show writes a line to the console and the ad is watched to its end:
 * OnAdOpening, OnUserEarnedReward, then OnAdClosed; after that it is no longer loaded.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class RewardedAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        // Ads always load here, so this is never raised and its handlers need not be kept.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        private readonly string adUnitId;
        private bool loaded;

        public RewardedAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            Reward reward = new Reward { Type = "Reward", Amount = 1 };
            Console.WriteLine("[ad] rewarded ad shown (" + adUnitId + "), reward: " + reward.Amount + " " + reward.Type);
            if (OnUserEarnedReward != null)
            {
                OnUserEarnedReward(this, reward);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
