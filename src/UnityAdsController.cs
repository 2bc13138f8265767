/*
 * Shows Unity Ads rewarded videos for the lottery shop's ad goods. GoodsBar calls
 * ShowRewardedVideo and itself saves the ad time and count that start the goods' cooldown. When
 * the video has been watched to its end, the goods are given: the speed-up goods turns the
 * battle speed-up on (AdDataController.gameSpeedUp, which the battle HUDs read), and any other
 * goods is delivered through RewardMessenger and shown in RewardDirectionManager's chest, as
 * GoodsBar gives bought goods. A skipped or failed video gives nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : SingletonComponent<UnityAdsController>
{
    private const string gameId = "YOUR_UNITY_ADS_GAME_ID";
    private const string rewardedPlacementId = "rewardedVideo";

    private GoodsData goodsData;
    private Chest.Type chestType;

    /// <summary>
    /// Runs when the component is made, so an Instance made on first use can show at once.
    /// </summary>
    void Awake()
    {
        Advertisement.Initialize(gameId, false);
    }

    public void ShowRewardedVideo(GoodsData data, Chest.Type chestType)
    {
        goodsData = data;
        this.chestType = chestType;

        if (Advertisement.IsReady(rewardedPlacementId))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewardedPlacementId, options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GiveGoods();
        }
    }

    private void GiveGoods()
    {
        if (goodsData.icon_resource == "speed_up_goods")
        {
            SingletonComponent<AdDataController>.Instance.gameSpeedUp = true;
        }
        else
        {
            List<RewardData> goodsRewardList = new List<RewardData>();
            goodsRewardList = SingletonComponent<RewardMessenger>.Instance.SetReward(goodsData.reward_name);
            SingletonComponent<RewardMessenger>.Instance.DeliverReward(goodsRewardList);
            RewardDirectionManager.instance.RunRewardChestDirection(goodsRewardList, chestType);
        }
    }
}
