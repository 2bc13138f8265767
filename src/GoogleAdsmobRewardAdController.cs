/*
 * Shows Google Mobile Ads rewarded ads for the lottery shop's second ad goods. A rewarded ad is
 * requested in Start and again after each one closes, since an ad shows only once. GoodsBar calls
 * OnBtnViewAdClicked and itself saves the ad time and count that start the goods' cooldown. When
 * the user has earned the reward, the goods are delivered through RewardMessenger and shown in
 * RewardDirectionManager's chest, as GoodsBar gives bought goods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsmobRewardAdController : MonoBehaviour
{
    public static GoogleAdsmobRewardAdController Instance = null;

    private RewardedAd rewardedAd;

    private GoodsData goodsData;
    private Chest.Type chestType;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        RequestRewardedAd();
    }

    // Google Ads Rewarded AD Request
    public void RequestRewardedAd()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        rewardedAd = new RewardedAd(adUnitId);

        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.OnAdClosed += HandleRewardedAdClosed;

        AdRequest request = new AdRequest.Builder().Build();
        rewardedAd.LoadAd(request);
    }

    /// <summary>
    /// An ad not loaded yet shows nothing, and nothing is given.
    /// </summary>
    public void OnBtnViewAdClicked(GoodsData data, Chest.Type chestType)
    {
        goodsData = data;
        this.chestType = chestType;

        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }

    public void HandleUserEarnedReward(object sender, Reward args)
    {
        List<RewardData> goodsRewardList = new List<RewardData>();
        goodsRewardList = SingletonComponent<RewardMessenger>.Instance.SetReward(goodsData.reward_name);
        SingletonComponent<RewardMessenger>.Instance.DeliverReward(goodsRewardList);
        RewardDirectionManager.instance.RunRewardChestDirection(goodsRewardList, chestType);
    }

    /// <summary>
    /// The closed ad cannot show again, so the next one is requested now.
    /// </summary>
    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        RequestRewardedAd();
    }
}
