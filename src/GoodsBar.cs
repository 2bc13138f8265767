/*
 * Shows one shop item and handles its purchase, with three payment kinds: watching an ad, gold or
 * crystal. SetBar fills the texts and cost display and binds the purchase button; for ad items it
 * also sets the button and labels from the last ad time and starts a once-per-second countdown.
 * Buying with gold or crystal deducts the cost, builds and delivers the rewards named by the item
 * and plays a chest animation. An ad purchase shows the ad, records the time and count for that
 * slot and calls SetBar again so the countdown appears. Ad items are told apart by their
 * icon_resource value, each mapped to its own saved time, counter and waiting period.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GoodsBar : MonoBehaviour
{
    public Image goodsImg;
    public Text goodsTitle;
    public Text goodsDesc;
    public Image goodsCostIcon;
    public Text goodsCostValue;
    public Button purchaseButton;

    public Text timeText;

    public void SetBar(GoodsData data)
    {
        goodsTitle.text = data.str_name;
        goodsDesc.text = data.str_desc;

        // Ad items show a label in place of a price and set no cost icon; gold and crystal items
        // show the cost next to the matching currency icon.
        switch (data.cost_type)
        {
            case GoodsData.CostType.ad:
                goodsCostValue.text = LoadStringData.instance.LoadStringDataFromXML("show_ad");
                CheckTime(data);
                StartCoroutine(RunTimeText(data));
                break;
            case GoodsData.CostType.gold:
                goodsCostIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/gold");
                goodsCostValue.text = data.cost.ToString();
                break;
            case GoodsData.CostType.crystal:
                goodsCostIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/crystal");
                goodsCostValue.text = data.cost.ToString();
                break;
        }

        // Cleared first, so repeated SetBar calls, including the one after an ad purchase, leave a
        // single purchase handler.
        purchaseButton.onClick.RemoveAllListeners();
        purchaseButton.onClick.AddListener(() => PurchaseGoods(data));
    }

    void PurchaseGoods(GoodsData data)
    {
        switch (data.cost_type)
        {
            case GoodsData.CostType.ad:
                // Each ad item uses its own provider call, saved time and counter; an ad item with
                // any other icon_resource still reaches SetBar below without showing an ad.
                if (data.icon_resource == "ad_goods1")
                {
                    SingletonComponent<UnityAdsController>.Instance.ShowRewardedVideo(data, data.chestType);
                    SingletonComponent<AdDataController>.Instance.SaveAfterShowAdTime1(DateTime.Now);
                    SingletonComponent<AdDataController>.Instance.showAd1Count++;
                }
                else if (data.icon_resource == "ad_goods2")
                {
                    GoogleAdsmobRewardAdController.Instance.OnBtnViewAdClicked(data, data.chestType);
                    SingletonComponent<AdDataController>.Instance.SaveAfterShowAdTime2(DateTime.Now);
                    SingletonComponent<AdDataController>.Instance.showAd2Count++;
                }
                else if (data.icon_resource == "speed_up_goods")
                {
                    SingletonComponent<UnityAdsController>.Instance.ShowRewardedVideo(data, data.chestType);
                    SingletonComponent<AdDataController>.Instance.SaveAfterShowAdTime3(DateTime.Now);
                    SingletonComponent<AdDataController>.Instance.showAd3Count++;
                }

                // Rerunning SetBar after the time and count are saved makes CheckTime lock the
                // button and show the countdown.
                SetBar(data);
                break;
            case GoodsData.CostType.gold:
                // A cost equal to the balance is allowed and leaves 0; the cost is taken before
                // the rewards are built and delivered.
                if (data.cost <= SingletonComponent<DataController>.Instance.gold)
                {
                    SingletonComponent<DataController>.Instance.gold -= data.cost;
                    List<RewardData> goodsRewardList = new List<RewardData>();
                    goodsRewardList = SingletonComponent<RewardMessenger>.Instance.SetReward(data.reward_name);
                    SingletonComponent<RewardMessenger>.Instance.DeliverReward(goodsRewardList);
                    // Gold purchases animate as an iron chest, and crystal purchases as a rare
                    // chest.
                    RewardDirectionManager.instance.RunRewardChestDirection(goodsRewardList,Chest.Type.iron);
                }
                else
                {
                    PopupManager.instance.CautionBar("need_more_gold");
                }
                break;
            case GoodsData.CostType.crystal:
                if (data.cost <= SingletonComponent<DataController>.Instance.crystal)
                {
                    SingletonComponent<DataController>.Instance.crystal -= data.cost;
                    List<RewardData> goodsRewardList = new List<RewardData>();
                    goodsRewardList = SingletonComponent<RewardMessenger>.Instance.SetReward(data.reward_name);
                    SingletonComponent<RewardMessenger>.Instance.DeliverReward(goodsRewardList);
                    RewardDirectionManager.instance.RunRewardChestDirection(goodsRewardList, Chest.Type.rare);
                }
                else
                {
                    PopupManager.instance.CautionBar("need_more_crystal");
                }
                break;
        }
    }

    /// <summary>
    /// Sets the button and labels for an ad item. An item whose show count is 0 or less is open;
    /// otherwise it stays locked while the waiting period minus the whole seconds since the last ad
    /// is above 0. With a period of 300 and 120 seconds passed, 180 remain, so the button is
    /// disabled and the timer is shown.
    /// </summary>
    void CheckTime(GoodsData data)
    {
        if (data.icon_resource == "ad_goods1")
        {
            if (SingletonComponent<AdDataController>.Instance.showAd1Count <= 0)
            {
                purchaseButton.enabled = true;
                timeText.gameObject.SetActive(false);
                goodsCostValue.gameObject.SetActive(true);
            }
            else
            {
                TimeSpan timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime1();

                // The cast truncates the elapsed seconds, so the lock holds until the whole-second
                // count reaches the period.
                if (ConstantData.ad_goods_time_after_show1 - (int)timeCal.TotalSeconds > 0)
                {
                    timeText.gameObject.SetActive(true);
                    goodsCostValue.gameObject.SetActive(false);
                    // Disabling the Button component stops clicks, while the GameObject and its
                    // countdown text stay visible.
                    purchaseButton.enabled = false;
                }
                else
                {
                    purchaseButton.enabled = true;
                    timeText.gameObject.SetActive(false);
                    goodsCostValue.gameObject.SetActive(true);
                }
            }
        }
        else if (data.icon_resource == "ad_goods2")
        {
            if (SingletonComponent<AdDataController>.Instance.showAd2Count <= 0)
            {
                purchaseButton.enabled = true;
                timeText.gameObject.SetActive(false);
                goodsCostValue.gameObject.SetActive(true);
            }
            else
            {
                TimeSpan timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime2();

                if (ConstantData.ad_goods_time_after_show2 - (int)timeCal.TotalSeconds > 0)
                {
                    timeText.gameObject.SetActive(true);
                    goodsCostValue.gameObject.SetActive(false);
                    purchaseButton.enabled = false;
                }
                else
                {
                    purchaseButton.enabled = true;
                    timeText.gameObject.SetActive(false);
                    goodsCostValue.gameObject.SetActive(true);
                }
            }
        }
        else if (data.icon_resource == "speed_up_goods")
        {
            if (SingletonComponent<AdDataController>.Instance.showAd3Count <= 0)
            {
                purchaseButton.enabled = true;
                timeText.gameObject.SetActive(false);
                goodsCostValue.gameObject.SetActive(true);
            }
            else
            {
                TimeSpan timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime3();

                if (ConstantData.ad_goods_time_after_show3 - (int)timeCal.TotalSeconds > 0)
                {
                    timeText.gameObject.SetActive(true);
                    goodsCostValue.gameObject.SetActive(false);
                    purchaseButton.enabled = false;
                }
                else
                {
                    purchaseButton.enabled = true;
                    timeText.gameObject.SetActive(false);
                    goodsCostValue.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the mm:ss countdown each second: 125 seconds left gives 2 and 5, padded to
    /// "02:05".
    /// </summary>
    IEnumerator RunTimeText(GoodsData data)
    {
        while (true)
        {
            TimeSpan timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime1();

            int time = 0;

            if (data.icon_resource == "ad_goods1")
            {
                timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime1();
                time = ConstantData.ad_goods_time_after_show1 - (int)timeCal.TotalSeconds;
            }
            else if (data.icon_resource == "ad_goods2")
            {
                timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime2();
                time = ConstantData.ad_goods_time_after_show2 - (int)timeCal.TotalSeconds;
            }
            else if (data.icon_resource == "speed_up_goods")
            {
                timeCal = DateTime.Now - SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime3();
                time = ConstantData.ad_goods_time_after_show3 - (int)timeCal.TotalSeconds;
            }

            int timeMinutes = time / 60;
            int timeSeconds = time - (timeMinutes * 60);

            string timeMinutesStr = timeMinutes.ToString();
            string timeSecondsStr = timeSeconds.ToString();

            if (timeMinutes < 10)
            {
                timeMinutesStr = "0" + timeMinutes;
            }
            if (timeSeconds < 10)
            {
                timeSecondsStr = "0" + timeSecondsStr;
            }

            timeText.text = timeMinutesStr + ":" + timeSecondsStr;

            // The loop ends only once time drops below zero, so 0 is still shown for one more
            // second; CheckTime then reopens the button and hides the timer.
            if (time < 0)
            {
                CheckTime(data);
                break;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
