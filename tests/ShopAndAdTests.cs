using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The lottery shop, rewarded ads, rewards, the Google ads and the Play Games reports.
public class ShopAndAdTests
{
    static AdDataController Ads { get { return AdDataController.Instance; } }
    static DataController Data { get { return DataController.Instance; } }

    static readonly string[] Group1 = { "eq_sword_common", "eq_helmet_common", "eq_armor_common", "eq_ring_common", "eq_sword_rare", "eq_amulet_rare" };
    static readonly string[] Group2 = { "eq_sword_rare", "eq_amulet_rare", "eq_sword_legend", "eq_armor_legend" };

    static string[] Lines() { return Play.Show().Split('\n'); }

    // What a goods bar shows under its title and description: its button, or the time left.
    static string BarLine(string title)
    {
        string[] lines = Lines();
        int i = Array.FindIndex(lines, l => l.Trim() == title);
        Assert.True(i >= 0, "no bar '" + title + "' on the screen");
        return lines[i + 2].Trim();
    }

    static void TapBar(string title)
    {
        Match m = Regex.Match(BarLine(title), @"^\[(\d+)\]");
        Assert.True(m.Success, "the button of '" + title + "' is off");
        Assert.Equal("", Program.Command("tap " + m.Groups[1].Value));
    }

    static string[] Possessed()
    {
        return EquipmentDataController.Instance.LoadPossessEquipment().Select(e => e.equipment_id).ToArray();
    }

    static string Name(string equipmentId)
    {
        return LoadStringData.instance.LoadStringDataFromXML(LoadEquipmentData.instance.dicEquipments[equipmentId].str_name);
    }

    static void OpenShop()
    {
        Play.Tap("Lottery Shop");
    }

    [Fact]
    public void LotteryShopListsItsFourBars()
    {
        Play.Start();
        OpenShop();
        Assert.Matches(@"Lottery Shop\nFree Gold\nWatch an ad to get gold and crystals.\n\[\d+\] Watch Ad\n"
            + @"Free Equipment Chest\n.*\n\[\d+\] Watch Ad\nSpeed Up\n.*\n\[\d+\] Watch Ad\n"
            + @"Crystal Equipment Chest\n.*\n\[\d+\] 200", Play.Show());
    }

    [Fact]
    public void FirstAdGoodsPlaysAUnityAdGivesGoldAndCrystalInTheChestThenWaitsOutItsCooldown()
    {
        Play.Start();
        OpenShop();
        Assert.Contains("[ad] Unity Ads video shown", Play.Output(() => TapBar("Free Gold")));
        Assert.Equal(500, Data.gold);
        Assert.Equal(10, Data.crystal);
        Assert.Matches("^(10:00|09:59)$", BarLine("Free Gold"));

        Play.Tap("Open the chest");
        Play.Wait(2);
        Assert.Matches(@"\nGold\nX 500\nCrystal\nX 10\n\[\d+\] OK$", Play.Show());
        Play.Tap("OK");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Chest>());
        Assert.DoesNotContain("X 500", Play.Show());

        Ads.SaveAfterShowAdTime1(DateTime.Now.AddSeconds(-590));
        Play.Wait(1.1f);
        Assert.Matches("^00:(09|10)$", BarLine("Free Gold"));
        Ads.SaveAfterShowAdTime1(DateTime.Now.AddSeconds(-601));
        Play.Wait(1.1f);
        Assert.Matches(@"^\[\d+\] Watch Ad$", BarLine("Free Gold"));
    }

    [Fact]
    public void SecondAdGoodsPlaysAGoogleRewardedAdAndGivesADrawnEquipmentEachTime()
    {
        Play.Start();
        OpenShop();
        Assert.Contains("[ad] rewarded ad shown", Play.Output(() => TapBar("Free Equipment Chest")));
        string drawn = Assert.Single(Possessed());
        Assert.Contains(drawn, Group1);
        Assert.Matches("^(10:00|09:59)$", BarLine("Free Equipment Chest"));
        Play.Tap("Open the chest");
        Play.Wait(2);
        Assert.Matches("\n" + Name(drawn) + @"\nX 1\n\[\d+\] OK$", Play.Show());
        Play.Tap("OK");

        // A new rewarded ad was loaded when the first closed, so the next one gives goods too.
        Ads.SaveAfterShowAdTime2(DateTime.Now.AddSeconds(-601));
        Play.Wait(1.1f);
        TapBar("Free Equipment Chest");
        Assert.Equal(2, Possessed().Length);
    }

    [Fact]
    public void SpeedUpGoodsTurnsOnDoubleBattleSpeedForItsWindow()
    {
        Play.Start();
        OpenShop();
        TapBar("Speed Up");
        Assert.Matches("^(20:00|19:59)$", BarLine("Speed Up"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<Chest>());
        Play.Tap("Close (back panel)");

        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Wait(5);
        Assert.Equal(2f, Time.timeScale);
        Assert.Contains("] x2", Play.Show());

        Ads.SaveAfterShowAdTime3(DateTime.Now.AddSeconds(-1201));
        Play.Tap("Pause");
        Play.Tap("OK");
        Play.Wait(3);
        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Wait(5);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("] x2", Play.Show());
        Assert.False(Ads.gameSpeedUp);
    }

    // SetGameSpeed: each battle's button reads the saved speed from its start.
    [Fact]
    public void AfterARestartWithNormalSpeedSavedBothBattlesSpeedButtonsReadX1()
    {
        string save = Play.Start();
        OpenShop();
        TapBar("Speed Up");
        Play.Tap("Close (back panel)");
        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Wait(4);
        Play.TapExact("x2");
        Play.Quit();

        Play.Start(save, 1);
        SingletonComponent<DungeonDataController>.Instance.dungeonTicketCount = 1;
        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Wait(4);
        Assert.Contains("] x1", Play.Show());
        Play.Tap("Pause");
        Play.Tap("OK");
        Play.Wait(3);
        Play.Tap("Dungeon");
        Play.Tap("Enter");
        Assert.Contains("] x1", Play.Show());
    }

    [Fact]
    public void CrystalLotteryNeeds200CrystalAndOpensTheChestWithTheDraw()
    {
        Play.Start();
        Data.crystal = 199;
        OpenShop();
        TapBar("Crystal Equipment Chest");
        Assert.Contains("Not enough crystals.", Play.Show());
        Assert.Equal(199, Data.crystal);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Chest>());

        Data.crystal = 200;
        TapBar("Crystal Equipment Chest");
        Assert.Equal(0, Data.crystal);
        string drawn = Assert.Single(Possessed());
        Assert.Contains(drawn, Group2);
        Play.Tap("Open the chest");
        Play.Wait(2);
        Assert.Matches("\n" + Name(drawn) + @"\nX 1\n\[\d+\] OK$", Play.Show());
    }

    [Fact]
    public void EachAdGoodsWaitsItsOwnWindowAndTheWaitOutlastsARestart()
    {
        string save = Play.Start();
        OpenShop();
        TapBar("Free Gold");
        Play.Quit();
        Program.Start(save);
        Play.Wait(1);
        OpenShop();
        Assert.Matches("^(10:00|09:59)$", BarLine("Free Gold"));
        Assert.Matches(@"^\[\d+\] Watch Ad$", BarLine("Free Equipment Chest"));

        var windows = new[] { Tuple.Create("Free Gold", 600), Tuple.Create("Free Equipment Chest", 600), Tuple.Create("Speed Up", 1200) };
        foreach (int passed in new[] { -30, 2 })
        {
            Play.Tap("Close (back panel)");
            Ads.showAd1Count = Ads.showAd2Count = Ads.showAd3Count = 1;
            Ads.SaveAfterShowAdTime1(DateTime.Now.AddSeconds(-600 - passed));
            Ads.SaveAfterShowAdTime2(DateTime.Now.AddSeconds(-600 - passed));
            Ads.SaveAfterShowAdTime3(DateTime.Now.AddSeconds(-1200 - passed));
            OpenShop();
            foreach (var bar in windows)
                Assert.Matches(passed < 0 ? "^00:(29|30)$" : @"^\[\d+\] Watch Ad$", BarLine(bar.Item1));
        }
    }

    [Fact]
    public void RewardNamesGiveEachTargetAndLotteriesAreDrawnDownToTheirRewards()
    {
        Play.Start();
        RewardMessenger rewards = RewardMessenger.Instance;
        rewards.DeliverReward(rewards.SetReward("first_clear_1_1"));
        rewards.DeliverReward(rewards.SetReward("first_clear_2_1"));
        Assert.Equal(new[] { 300, 150, 30, 3 }, new[] { Data.gold, Data.crystal, Data.magicite, DungeonDataController.Instance.dungeonTicketCount });

        // A skill reward does not stop the rewards after it.
        rewards.DeliverReward(rewards.SetReward("first_clear_1_2").AsEnumerable().Reverse().ToList());
        Assert.True(SkillDataController.Instance.LoadSkillUnlockInfo("sk_fire_dot"));
        Assert.Equal(new[] { "eq_sword_common" }, Possessed());

        var adGoods = rewards.SetReward("ad_goods2");
        Assert.Equal("gold", adGoods[0].target);
        Assert.Equal("equipment", adGoods[1].target);
        Assert.Contains(adGoods[1].target_id, Group1);

        // Group 3 holds gold or another lottery (group 1), which is drawn in turn.
        bool gold = false, equipment = false;
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            RewardData got = Assert.Single(rewards.SetReward("dungeon_1_chest"));
            if (got.target == "gold") { gold = true; Assert.Equal(800, got.amount); }
            else { equipment = true; Assert.Equal("equipment", got.target); Assert.Contains(got.target_id, Group1); }
        }
        Assert.True(gold && equipment);
        Assert.Empty(rewards.SetReward("no_such_reward"));
    }

    [Fact]
    public void BannerIsRequestedOnceAndShownASecondLater()
    {
        typeof(GoogleAdsmobController).GetField("isAdsBannerSet", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        string log = Play.Output(() =>
        {
            Program.Start(Play.NewSave());
            Play.Wait(0.9f);
            Assert.NotNull(GoogleAdsmobController.instance.banner);
        });
        Assert.DoesNotContain("banner shown", log);
        Assert.Contains("banner shown", Play.Output(() => Play.Wait(0.2f)));

        // Choosing a language reloads the scene; its new controller asks for no second banner.
        log = Play.Output(() =>
        {
            Play.Wait(40);
            Play.Tap("Setting");
            Play.Tap("Language");
            Play.TapExact("English");
            Play.Wait(2);
        });
        Assert.Null(GoogleAdsmobController.instance.banner);
        Assert.DoesNotContain("banner shown", log);
    }

    static object Interstitial()
    {
        var ad = (GoogleMobileAds.Api.InterstitialAd)typeof(GoogleAdsmobController)
            .GetField("interstitial_ad", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GoogleAdsmobController.instance);
        Assert.True(ad.IsLoaded());
        return ad;
    }

    [Fact]
    public void InterstitialIsShownWhenTheBattleAsksAndLoadedAgainAfterClosing()
    {
        Play.Start();
        object first = Interstitial();
        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Until(() => Play.Show().Contains("] retry"), 150, 1);

        Play.Seed(() => UnityEngine.Random.Range(0, 100) == 5);
        Assert.Contains("[ad] interstitial shown", Play.Output(() => Play.Tap("retry")));
        object second = Interstitial();
        Assert.NotSame(first, second);

        Play.Wait(5);
        Play.Tap("Pause");
        Play.Seed(() => UnityEngine.Random.Range(0, 100) > 30);
        Assert.DoesNotContain("[ad] interstitial", Play.Output(() => Play.Tap("OK")));
        Assert.Same(second, Interstitial());

        Play.Wait(3);
        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Wait(5);
        Play.Tap("Pause");
        Play.Seed(() => UnityEngine.Random.Range(0, 100) == 30);
        Assert.Contains("[ad] interstitial shown", Play.Output(() => Play.Tap("OK")));
        Assert.NotSame(second, Interstitial());
    }

    [Fact]
    public void ClearedAreasAndEpisodesReachPlayGamesAndItsUIsListThem()
    {
        Play.Start();
        UnityEngine.Random.InitState(9);
        Play.Money();
        for (int i = 0; i < 5; i++)
            Play.Tap("Level Up");
        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Until(() => Play.Show().Contains("] next area"), 150, 1);
        Assert.Equal(1, Social.Scores["LEADERBOARD_ID_CLEAR_AREA_COUNT"]);
        Assert.Empty(Social.Progress);

        Play.Tap("next area");
        Play.Until(() => Play.Show().Contains("] next area"), 150, 1);
        Assert.Equal(2, Social.Scores["LEADERBOARD_ID_CLEAR_AREA_COUNT"]);
        Assert.Equal(1, Social.Scores["LEADERBOARD_ID_ARRIVAL_EPISODE"]);
        Assert.Equal(100, Social.Progress[GPGSIds.achievement]);
        Assert.Single(Social.Progress);

        Play.Tap("lobby");
        Play.Wait(3);
        Play.Tap("Home");
        Play.Tap("Setting");
        Assert.Contains("achievements:\n  " + GPGSIds.achievement + ": 100%", Play.Output(() => Play.Tap("Google Play achievements")).Replace("\r", ""));
        string boards = Play.Output(() => Play.Tap("Google Play leaderboard")).Replace("\r", "");
        Assert.Contains("  LEADERBOARD_ID_CLEAR_AREA_COUNT: 2", boards);
        Assert.Contains("  LEADERBOARD_ID_ARRIVAL_EPISODE: 1", boards);
    }
}
