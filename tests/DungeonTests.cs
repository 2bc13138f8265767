using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The dungeon tab, the dungeon battle and the dungeon (magicite) shop.
public class DungeonTests
{
    static DataController Data { get { return SingletonComponent<DataController>.Instance; } }
    static DungeonDataController Dungeons { get { return SingletonComponent<DungeonDataController>.Instance; } }

    // A fresh start with a fixed chance; the hero's level and the tickets as the test needs them.
    static void Start(int heroLevel = 1, int tickets = 0)
    {
        Play.Start();
        UnityEngine.Random.InitState(11);
        Data.SaveHiredHeroLevel(ConstantData.firstHeroId, heroLevel);
        Dungeons.dungeonTicketCount = tickets;
    }

    // Changes a dungeon_data row in memory; the tab reads the rows when it first opens.
    static void Row(int id, Func<LoadDungeonData.DungeonData, LoadDungeonData.DungeonData> change)
    {
        LoadDungeonData.instance.dicData[id] = change(LoadDungeonData.instance.dicData[id]);
    }

    // Taps the nth control on the screen whose label holds the text.
    static void Tap(string label, int nth)
    {
        var found = Regex.Matches(Play.Show(), @"^\s*\[(\d+)\] (\(o[nf]+\) )?.*" + Regex.Escape(label), RegexOptions.Multiline);
        Assert.True(found.Count >= nth, "no control " + nth + " labelled '" + label + "':\n" + Play.Show());
        Assert.Equal("", Program.Command("tap " + found[nth - 1].Groups[1].Value));
    }

    static void Shows(string pattern)
    {
        Assert.True(Regex.IsMatch(Play.Show(), pattern), "no " + pattern + " on the screen:\n" + Play.Show());
    }

    static int Controls(string label)
    {
        return Regex.Matches(Play.Show(), @"^\s*\[\d+\] .*" + Regex.Escape(label), RegexOptions.Multiline).Count;
    }

    static void Enter(int dungeon)
    {
        Play.Tap("Dungeon");
        Tap("Enter", dungeon);
    }

    static int Count(string name)
    {
        return Engine.Roots.Count(r => r != null && r.name == name + "(Clone)");
    }

    static PopupClearDungeon ClearPopup { get { return UnityEngine.Object.FindObjectOfType<PopupClearDungeon>(); } }

    static void AssertBackInTheLobby()
    {
        Assert.True(Play.MenuOn("Home"));
        Assert.False(Play.MenuOn("Battle Dungeon"));
        Assert.True(DungeonManager.instance.player == null);
        Assert.Equal(0, Count("knight") + Count("golem") + Count("dragon"));
        Assert.Equal("bgm_lobby", SoundManager.instance.bgmPlayer.clip.name);
        Assert.Contains("Magicite", Play.Show());
    }

    [Fact]
    public void DungeonTabListsTheDungeonsWithTheirLevelAndTimeLimitsAndTheTicketCount()
    {
        Start(tickets: 3);
        Play.Tap("Dungeon");
        string screen = Play.Show();
        Assert.True(Regex.IsMatch(screen, @"Golem's Den\s+Required Level\s+1\s+Time Limit\s+1min 30sec"), screen);
        Assert.True(Regex.IsMatch(screen, @"Dragon's Nest\s+Required Level\s+5\s+Time Limit\s+2min 30sec"), screen);
        Assert.Equal(2, Controls("Enter"));
        Assert.Equal("3", UnityEngine.Object.FindObjectOfType<DungeonTapManager>().ticketCount.text);
    }

    [Fact]
    public void TimeLimitsOfWholeMinutesOrUnderAMinuteShowOneUnit()
    {
        Start();
        Row(1, d => { d.clear_limit_time = 120; return d; });
        Row(2, d => { d.clear_limit_time = 45; return d; });
        Play.Tap("Dungeon");
        string screen = Play.Show();
        Assert.True(Regex.IsMatch(screen, @"Time Limit\s+2min\n"), screen);
        Assert.True(Regex.IsMatch(screen, @"Time Limit\s+45sec\n"), screen);
    }

    [Fact]
    public void TicketCosts50CrystalThroughThePurchasePopupAndNeedsTheCrystal()
    {
        Start();
        Data.crystal = 100;
        Play.Tap("Dungeon");
        Play.Tap("+ Ticket");
        Shows(@"Buy Ticket\s+Buy a dungeon ticket with crystals\?[\s\S]*OK[\s\S]*Cancel\s+50");
        Play.Tap("Cancel");
        Assert.Equal(100, Data.crystal);
        for (int i = 1; i <= 2; i++)
        {
            Play.Tap("+ Ticket");
            Play.Tap("OK");
            Assert.Equal(100 - 50 * i, Data.crystal);
            Assert.Equal(i, Dungeons.dungeonTicketCount);
            Assert.Equal(i.ToString(), UnityEngine.Object.FindObjectOfType<DungeonTapManager>().ticketCount.text);
        }
        Play.Tap("+ Ticket");
        Play.Tap("OK");
        Assert.Contains("Not enough crystals.", Play.Show());
        Assert.DoesNotContain("Buy Ticket", Play.Show());
        Assert.Equal(0, Data.crystal);
        Assert.Equal(2, Dungeons.dungeonTicketCount);
    }

    [Fact]
    public void EnemyInfoShowsTheDungeonAndItsRewards()
    {
        Start();
        Play.Tap("Dungeon");
        Play.Tap("enemy info");
        Shows(@"Magicite 30\s+Gold 500\s+Equipment Chest\s+Copper Ring\s+\[\d+\] OK\s+Golem's Den\s+Rewards");
        Play.Tap("OK");
        Assert.DoesNotContain("Rewards", Play.Show());
        Tap("enemy info", 2);
        Shows(@"Magicite 60\s+Crystal 30\s+Iron Skin\s+\[\d+\] OK\s+Dragon's Nest\s+Rewards");
    }

    [Fact]
    public void EnteringNeedsTheHeroLevelThenATicketAndSpendsTheTicket()
    {
        Start(heroLevel: 4);
        Enter(2);
        Assert.Contains("Your hero level is too low.", Play.Show());
        Tap("Enter", 1);
        Assert.Contains("Not enough dungeon tickets.", Play.Show());
        Assert.True(Play.MenuOn("Dungeon"));

        Data.SaveHiredHeroLevel(ConstantData.firstHeroId, 5);
        Dungeons.dungeonTicketCount = 1;
        Tap("Enter", 2);
        Assert.True(Play.MenuOn("Battle Dungeon"));
        Assert.False(Play.MenuOn("Dungeon"));
        Assert.Equal(0, Dungeons.dungeonTicketCount);
    }

    [Fact]
    public void EachBarOfTheLevelListEntersItsOwnLevel()
    {
        Start(tickets: 1);
        PopupManager.instance.OpenDungeonDetailPopup(LoadDungeonData.instance.dicData[1]);
        Tap("Enter", 3);
        Assert.Equal(0, Dungeons.dungeonTicketCount);
        Play.Until(() => Count("golem") == 1, 8, 0.5f);
        Assert.Equal(5, Engine.Roots.Single(r => r != null && r.name == "golem(Clone)").GetComponent<Stat>().level);
    }

    [Fact]
    public void BattleShowsLoadingSceneryHeroBossCountdownAndHudAndPauseLeavesForTheLobby()
    {
        Start(tickets: 1);
        SingletonComponent<AdDataController>.Instance.gameSpeedUp = true;
        SingletonComponent<AdDataController>.Instance.SaveAfterShowAdTime3(DateTime.Now);
        Enter(1);
        Assert.True(LoadingDirectionManager.instance.loadingObj.activeSelf);
        Assert.Equal("bgm_dungeon", SoundManager.instance.bgmPlayer.clip.name);
        Assert.DoesNotContain("Magicite", Play.Show());
        Assert.Equal(1, Count("bg_dungeon_1"));
        Assert.Equal(1, Count("bg_dungeon_2"));
        Assert.Equal(15, Count("platform_stone"));
        Assert.Equal(2f, Time.timeScale);
        Play.Tap("x2");
        Assert.Contains("x1", Play.Show());
        Assert.Equal(1f, Time.timeScale);

        Play.Wait(2.5f);
        Assert.False(LoadingDirectionManager.instance.loadingObj.activeSelf);
        Assert.True(DungeonManager.instance.player == null);
        Play.Wait(0.6f);
        GameObject hero = DungeonManager.instance.player;
        Assert.Equal("knight(Clone)", hero.name);
        Assert.Equal("Player", hero.tag);
        Assert.Equal(3, UnityEngine.Object.FindObjectOfType<DungeonBattleUIManager>().heroSkillsTransformLane1.childCount);
        Shows(@"HP\s+800 / 800\s+AD\s+30\s+P.DEF\s+10%");
        Assert.Equal(0, Count("golem"));
        Assert.DoesNotContain("Golem", Play.Show());

        Play.Wait(2f);
        Assert.Equal(1, Count("golem"));
        Shows(@"Golem\s+1200 / 1200\s+01:30");
        Play.Wait(2f);
        Shows(@"Golem\s+[\d,]+ / 1200\s+01:28");

        Assert.Contains("(on) Auto", Play.Show());
        Play.Tap("Auto");
        Assert.Contains("(off) Auto", Play.Show());
        Assert.False(SingletonComponent<SkillDataController>.Instance.LoadAutoUseCondition());

        Play.Tap("Pause");
        Shows(@"Paused\s+Give up the dungeon and return to the lobby\?");
        Play.Tap("OK");
        Play.Wait(1.5f);
        AssertBackInTheLobby();
    }

    [Fact]
    public void LeavingBeforeTheHeroOrTheBossAppearsReturnsToTheLobbyAndNoneAppearsLater()
    {
        Start(tickets: 2);
        foreach (float seconds in new[] { 1.5f, 4f })
        {
            Enter(1);
            Play.Wait(seconds);
            Play.Tap("Pause");
            Play.Tap("OK");
            Assert.DoesNotContain("Exception", Play.Output(() => Play.Wait(6f)));
            AssertBackInTheLobby();
        }
    }

    [Fact]
    public void BeatingTheBossPaysTheRewardsOpensTheClearPopupAndUnlocksTheShopStep()
    {
        Start(heroLevel: 80, tickets: 1);
        Enter(2);
        Play.Until(() => ClearPopup != null, 40, 0.5f);
        Assert.Equal(60, Data.magicite);
        Assert.Equal(30, Data.crystal);
        Assert.True(SingletonComponent<SkillDataController>.Instance.LoadSkillUnlockInfo("sk_iron_skin"));
        Assert.Equal(1, ArchievementDataController.Instance.kill_dungeon_monster_count);
        Assert.Equal(2, Dungeons.dungeonStep);
        Play.Wait(2.5f);
        Shows(@"Victory[\s\S]*Loot\s+Magicite\s+X 60\s+Crystal\s+X 30");

        Play.Tap("lobby");
        Play.Wait(1.5f);
        Assert.Null(ClearPopup);
        AssertBackInTheLobby();
        Play.Tap("Dungeon");
        Play.Tap("Dungeon shop");
        Assert.Contains("2 / 2", Play.Show());
        Assert.Equal(3, Controls("purchase"));
    }

    [Fact]
    public void ClearingAnEasierDungeonKeepsTheHigherStepAndTheCountdownStopsAtTheClear()
    {
        Start(heroLevel: 80, tickets: 1);
        Dungeons.dungeonStep = 2;
        Row(1, d => { d.clear_limit_time = 20; return d; });
        Enter(1);
        Play.Until(() => ClearPopup != null, 40, 0.5f);
        Assert.Equal(2, Dungeons.dungeonStep);
        // The countdown would have reached zero by now: the won run stays on its popup.
        Play.Wait(20f);
        Assert.NotNull(ClearPopup);
        Assert.True(Play.MenuOn("Battle Dungeon"));
        Assert.Contains("Victory", Play.Show());
    }

    [Fact]
    public void TheHerosDeathLosesTheRunAndReturnsToTheLobby()
    {
        Start(tickets: 1);
        Row(1, d => { d.enemy_level = 100; return d; });
        Enter(1);
        Play.Until(() => DungeonManager.instance.player != null, 5, 0.5f);
        Stat hero = DungeonManager.instance.player.GetComponent<Stat>();
        Play.Until(() => hero.currentHp <= 0, 30, 0.5f);
        Assert.True(Play.MenuOn("Battle Dungeon"));
        Play.Wait(2f);
        AssertBackInTheLobby();
        Assert.Null(ClearPopup);
        Assert.Equal(0, Data.magicite);
        Assert.Equal(1, Dungeons.dungeonStep);
        Assert.Equal(0, Dungeons.dungeonTicketCount);
    }

    [Fact]
    public void TheCountdownReachingZeroLosesTheRunAsTheHerosDeathDoes()
    {
        Start(tickets: 1);
        Row(1, d => { d.clear_limit_time = 3; return d; });
        Enter(1);
        Play.Until(() => Count("golem") == 1, 10, 0.5f);
        Stat hero = DungeonManager.instance.player.GetComponent<Stat>();
        Assert.Contains("00:03", Play.Show());
        Play.Wait(3.1f);
        Assert.Contains("00:00", Play.Show());
        Assert.Equal(0f, hero.currentHp);
        Play.Wait(2f);
        AssertBackInTheLobby();
        Assert.Null(ClearPopup);
        Assert.Equal(0, Data.magicite);
    }

    [Fact]
    public void DungeonShopPagesTheStepsLocksLaterOnesAndSellsForMagiciteDrawingTheSlotAgain()
    {
        Start();
        Data.magicite = 200;
        Play.Tap("Dungeon");
        Play.Tap("Dungeon shop");
        Shows(@"Dungeon Shop\s+\[\d+\] goods info\s+\[\d+\] purchase\s+30\s+\[\d+\] goods info\s+\[\d+\] purchase\s+60\s+\[\d+\] goods info\s+\[\d+\] purchase\s+80\s+1 / 2");
        Play.Tap("Step >");
        Shows(@"goods info\s+purchase\s+200\s+\[\d+\] goods info\s+purchase\s+220\s+\[\d+\] goods info\s+purchase\s+150\s+2 / 2");
        Assert.Equal(0, Controls("purchase"));
        Play.Tap("Step >");
        Assert.Contains("1 / 2", Play.Show());
        Play.Tap("< Step");
        Assert.Contains("2 / 2", Play.Show());
        Play.Tap("< Step");
        Assert.Contains("1 / 2", Play.Show());

        Tap("purchase", 3);
        Assert.Equal(120, Data.magicite);
        Assert.True(SingletonComponent<SkillDataController>.Instance.LoadSkillUnlockInfo("sk_iron_skin"));
        Assert.Equal(2, GoodsDataController.Instance.magiciteGoodsStep);
        MagiciteGoodsData drawn = LoadMagiciteGoodsData.instance.dicData[PlayerPrefs.GetInt("MagiciteGoodsList2")];
        Assert.NotEqual("sk_iron_skin", drawn.goods_id);
        Assert.Equal(drawn.cost.ToString(), UnityEngine.Object.FindObjectOfType<DungeonShop>().listTrfLane1.GetChild(2).GetComponent<MagiciteGoodsIcon>().cost.text);

        Play.Tap("purchase");
        Assert.Equal(90, Data.magicite);
        Assert.Contains(EquipmentDataController.Instance.LoadPossessEquipment(), e => e.equipment_id == "eq_helmet_common");
        Play.Tap("Exit");
        Assert.DoesNotContain("Dungeon Shop", Play.Show());
    }

    [Fact]
    public void PurchasesRedrawTheSlotWithoutGoodsTheOtherSlotsShowAndLockItWhenNoneIsLeft()
    {
        Start();
        Data.magicite = 10000;
        Play.Tap("Dungeon");
        Play.Tap("Dungeon shop");
        string output = Play.Output(() =>
        {
            for (int i = 0; i < 21; i++)
            {
                if (i == 20) GoodsDataController.Instance.magiciteGoodsStep = 9;
                Tap("purchase", 1 + i % 3);
                Assert.Equal(3, Regex.Matches(Play.Show(), @"purchase\s+(\d+)").Select(m => m.Groups[1].Value).Distinct().Count());
            }
        });
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(2, Controls("purchase"));
    }

    [Fact]
    public void PurchaseWithoutMagiciteWarnsAtOnceAndBuysOnceTheMagiciteIsThere()
    {
        Start();
        Play.Tap("Dungeon");
        Play.Tap("Dungeon shop");
        Play.Tap("purchase");
        Assert.Contains("Not enough magicite.", Play.Show());
        Play.Wait(4f);
        Assert.DoesNotContain("Not enough magicite.", Play.Show());

        Data.magicite = 30;
        Play.Tap("purchase");
        Assert.DoesNotContain("Not enough magicite.", Play.Show());
        Assert.Equal(0, Data.magicite);
        Assert.Contains(EquipmentDataController.Instance.LoadPossessEquipment(), e => e.equipment_id == "eq_helmet_common");
    }

    [Fact]
    public void ShopOpensOnTheReachedStepAndLocksOnlyTheStepsAboveIt()
    {
        Start();
        Dungeons.dungeonStep = 2;
        Play.Tap("Dungeon");
        Play.Tap("Dungeon shop");
        Assert.Contains("2 / 2", Play.Show());
        Assert.Equal(3, Controls("purchase"));
        Play.Tap("Step >");
        Assert.Contains("1 / 2", Play.Show());
        Assert.Equal(3, Controls("purchase"));
    }

    [Fact]
    public void RedrawnGoodsComeFromTheLastThreeStepsAndSkipUnlockedSkillsAndOtherSlots()
    {
        Start();
        GoodsDataController goods = GoodsDataController.Instance;
        SingletonComponent<SkillDataController>.Instance.SaveSkillUnlockInfo("sk_iron_skin");
        PlayerPrefs.SetInt("MagiciteGoodsList1", 2);
        for (int i = 0; i < 10; i++)
            Assert.Equal(1, goods.SetMagiciteGoods(0).id);
        Assert.Equal(1, PlayerPrefs.GetInt("MagiciteGoodsList0"));
        goods.magiciteGoodsStep = 4;
        for (int i = 0; i < 20; i++)
            Assert.Equal(2, goods.SetMagiciteGoods(0).step);
    }

    // Dungeon 1's last reward is a common ring: the popup lists it with the equipment icon.
    [Fact]
    public void TheClearPopupShowsAnEquipmentRewardWithTheEquipmentIcon()
    {
        Start(heroLevel: 80, tickets: 1);
        Enter(1);
        Play.Until(() => ClearPopup != null, 40, 0.5f);
        Play.Wait(5f);
        Transform list = ClearPopup.bootyList;
        Assert.Equal("ring_common", list.GetChild(list.childCount - 1).GetComponent<EquipmentRewardIcon>().iconImg.sprite.name);
    }
}
