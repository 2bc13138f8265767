using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The equipment tab, the item detail with its upgrade and sell popups, the equipment
// shop and the equipment's associate skills, played through the start command.
public class EquipmentTests
{
    static readonly string[] Parts = { "Weapon", "Helmet", "Armor", "Amulet", "Ring" };

    // An owned item, made as a reward or a purchase makes it (random stats in the table's ranges).
    static void Give(string id) { new Equipment().MakeEquipment(LoadEquipmentData.instance.dicEquipments[id]); }

    static List<Match> ControlsLabelled(string label)
    {
        return Regex.Matches(Play.Show(), @"^\s*\[(\d+)\] (.*)$", RegexOptions.Multiline).Cast<Match>()
            .Where(m => m.Groups[2].Value == label).ToList();
    }

    static int Count(string label) { return ControlsLabelled(label).Count; }

    static void SetShop(params int[] keys)
    {
        for (int i = 0; i < keys.Length; i++) PlayerPrefs.SetInt("EquipmentShopGoods" + i, keys[i]);
    }

    static List<int> Shop() { return SingletonComponent<EquipmentDataController>.Instance.LoadEquipmentShopGoods(); }

    static string Name(string equipmentId)
    {
        return LoadStringData.instance.LoadStringDataFromXML(LoadEquipmentData.instance.dicEquipments[equipmentId].str_name);
    }

    static DataController Money { get { return DataController.Instance; } }

    [Fact]
    public void EquipmentTabShowsTheFiveSlotsTheOwnedItemsByPartAndTheStatsWithTheEquipmentShare()
    {
        Play.Start();
        Play.Tap("Equipment");
        string screen = Play.Show();
        foreach (string part in Parts) Assert.Contains("] " + part + " slot", screen);
        Assert.Contains("You have no equipment.", screen);
        Assert.Contains("Knight\n Lv.1", screen);

        Give("eq_sword_common"); Give("eq_helmet_common"); Give("eq_sword_rare");
        Play.Tap("Home"); Play.Tap("Equipment");
        Assert.Equal(3, Count("Item"));
        Assert.DoesNotContain("You have no equipment.", Play.Show());
        Play.TapExact("Show weapon"); Assert.Equal(2, Count("Item"));
        Play.TapExact("Show helmet"); Assert.Equal(1, Count("Item"));
        Play.TapExact("Show ring"); Assert.Equal(0, Count("Item"));
        Assert.Contains("You have no equipment.", Play.Show());

        Play.TapExact("Show weapon"); Play.TapExact("Item", 1); Play.TapExact("Equip");
        Equipment sword = EquipmentController.instance.equipWeapon;
        Assert.Equal("eq_sword_rare", sword.equipment_id);
        float share = sword.ad;
        share += 30 * (sword.ad_percent / 100);
        Assert.Contains("Attack\n30 +" + FloatToString.GetN0(share) + "\n", Play.Show());
        Assert.Equal(1, Count("Item"));
    }

    [Fact]
    public void EquipReplacesTheItemOfThatPartAndUnequipEmptiesTheSlot()
    {
        Play.Start();
        Give("eq_sword_common"); Give("eq_sword_legend");
        Play.Tap("Equipment");
        Play.TapExact("Item"); Play.TapExact("Equip");
        Assert.Equal("eq_sword_common", EquipmentController.instance.equipWeapon.equipment_id);
        Play.TapExact("Item");
        Assert.Contains(Name("eq_sword_legend") + " +0", Play.Show());
        Play.TapExact("Equip");
        Assert.Equal("eq_sword_legend", EquipmentController.instance.equipWeapon.equipment_id);
        Assert.Equal(new[] { 0, 1 }, new[] { 0, 1 }.Select(i => PlayerPrefs.GetInt("PossessEquipmentEquipHero" + i)));
        Play.TapExact("Item");
        Assert.Contains(Name("eq_sword_common") + " +0", Play.Show());
        Play.Key("Escape");

        Play.TapExact("Weapon slot");
        Assert.Contains(Name("eq_sword_legend"), Play.Show());
        Play.TapExact("Unequip");
        Assert.Null(EquipmentController.instance.equipWeapon);
        Assert.Equal(2, Count("Item"));
        Assert.Contains("Attack\n30\n", Play.Show());
        Assert.Equal(0, PlayerPrefs.GetInt("PossessEquipmentEquipHero1"));
    }

    [Fact]
    public void UpgradePaysGoldAndMagiciteAndSucceedsOnlyWithinItsChanceUpToTheMaximumGrade()
    {
        Play.Start();
        Give("eq_sword_legend");
        Money.gold = 1000; Money.magicite = 100;
        Play.Tap("Equipment");
        Play.TapExact("Item"); Play.TapExact("Upgrade");
        string screen = Play.Show();
        Assert.Contains("Success Chance 75%", screen);
        Assert.Contains("400", screen);
        Assert.Contains("\n10\n", screen);

        Play.Seed(() => Random.Range(0, 100) == 75);   // a roll of 75 is outside a 75 % chance (0..74)
        Play.TapExact("Upgrade", -1);
        Assert.Contains("Upgrade Failed", Play.Show());
        Assert.Equal(new[] { 600, 90 }, new[] { Money.gold, Money.magicite });
        Play.TapExact("OK");
        Assert.Equal(0, PlayerPrefs.GetInt("PossessEquipmentGrade0"));
        Assert.Contains(Name("eq_sword_legend") + " +0", Play.Show());

        Play.TapExact("Upgrade");
        Play.Seed(() => Random.Range(0, 100) == 74);
        Play.TapExact("Upgrade", -1);
        Assert.Contains("Upgrade Succeeded", Play.Show());
        Play.TapExact("OK");
        Assert.Equal(new[] { 200, 80 }, new[] { Money.gold, Money.magicite });
        Assert.Equal(1, PlayerPrefs.GetInt("PossessEquipmentGrade0"));
        Assert.Equal(1, Count("Item | +1"));

        PlayerPrefs.SetInt("PossessEquipmentGrade0", 10);
        Play.Tap("Home"); Play.Tap("Equipment");
        Play.TapExact("Item | +10"); Play.TapExact("Upgrade");
        Assert.Contains("Already at the maximum grade.", Play.Show());
        Assert.Single(ControlsLabelled("Upgrade"));
    }

    [Fact]
    public void SellPaysTheGradesPriceAndAsksFirstForRareOrBetter()
    {
        Play.Start();
        Give("eq_ring_common"); Give("eq_amulet_rare");
        Play.Tap("Equipment");
        Play.TapExact("Item"); Play.TapExact("Sell");
        Assert.Contains("Sell Price", Play.Show());
        Play.TapExact("Sell", -1);
        Assert.Equal(new[] { 50, 0 }, new[] { Money.gold, Money.crystal });
        Assert.Equal(1, Count("Item"));
        Assert.DoesNotContain("Sell Price", Play.Show());

        Play.TapExact("Item"); Play.TapExact("Sell"); Play.TapExact("Sell", -1);
        Assert.Contains("This is rare or better equipment. Sell it anyway?", Play.Show());
        Assert.Equal(1, Count("Item"));
        Play.TapExact("OK");
        Assert.Equal(new[] { 150, 5 }, new[] { Money.gold, Money.crystal });
        Assert.Equal(1, PlayerPrefs.GetInt("PossessEquipmentSold1"));
        Assert.Contains("You have no equipment.", Play.Show());
        Assert.DoesNotContain("Warning", Play.Show());
    }

    [Fact]
    public void EquipmentShopKeepsSixGoodsFiltersThemShowsDetailsAndChangesTheListForTwentyCrystal()
    {
        string save = Play.Start();
        Money.crystal = 30;
        Play.Tap("Equipment Shop");
        Assert.Equal(6, Count("purchase"));
        List<int> keys = Shop();
        Assert.DoesNotContain(0, keys);
        Play.Key("Escape");
        Play.Tap("Equipment Shop");
        Assert.Equal(keys, Shop());
        Assert.Equal(6, Count("purchase"));

        Play.TapExact("Show weapon");
        Assert.Equal(keys.Count(k => LoadEquipmentData.instance.dicEquipments[LoadEquipmentGoodsData.instance.dicData[k].goods_id].part_type == "weapon"), Count("purchase"));
        Play.TapExact("Show all");
        Play.TapExact("goods info");
        Assert.Contains(Name(LoadEquipmentGoodsData.instance.dicData[keys[0]].goods_id), Play.Show());
        Play.Key("Escape");

        Play.TapExact("Change List");
        Assert.Equal(10, Money.crystal);
        Assert.Equal(6, Count("purchase"));
        keys = Shop();
        Play.TapExact("Change List");
        Assert.Contains("Not enough crystals.", Play.Show());
        Assert.Equal(10, Money.crystal);
        Assert.Equal(keys, Shop());

        Play.Quit();
        Program.Start(save);
        Play.Tap("Equipment Shop");
        Assert.Equal(keys, Shop());
        Assert.Equal(6, Count("purchase"));
    }

    [Fact]
    public void BuyingPaysThePriceGivesTheItemAndShowsTheSlotSold()
    {
        Play.Start();
        SetShop(1, 2, 5, 3, 7, 4);
        Money.gold = 1000;
        Play.Tap("Equipment Shop");
        Assert.DoesNotContain("Sold", Play.Show());
        Play.TapExact("purchase");
        Assert.Contains(Name("eq_sword_common") + "\n300", Play.Show());
        Play.TapExact("Cancel");
        Assert.Equal(1000, Money.gold);

        Play.TapExact("purchase"); Play.TapExact("OK");
        Assert.Equal(700, Money.gold);
        Assert.Equal(0, Shop()[0]);
        Assert.Equal(5, Count("purchase"));
        Assert.Contains("Sold", Play.Show());
        Assert.Equal("eq_sword_common", EquipmentController.instance.possessEquipments.Single().equipment_id);

        Play.TapExact("purchase", 2);   // slot 3, an armor for 300 gold, with 700 left
        Play.TapExact("OK");
        Play.TapExact("purchase", 3);   // slot 5, a ring for 200 gold, with 400 left
        Play.TapExact("OK");
        Money.gold = 100;
        Play.TapExact("purchase");      // slot 1, a helmet for 250 gold
        Assert.Contains("Not enough gold.", Play.Show());
        Assert.Equal(0, Count("OK"));
        Assert.Equal(new[] { 0, 2, 5, 0, 7, 0 }, Shop());
    }

    [Fact]
    public void ShopSlotNumbersStayTheSlotsUnderAFilterAndAfterASale()
    {
        Play.Start();
        SetShop(1, 2, 5, 3, 7, 4);
        Play.Money();
        Play.Tap("Equipment Shop");
        Play.TapExact("Show weapon");
        Play.TapExact("purchase", 1); Play.TapExact("OK");   // the second weapon listed: slot 2
        Assert.Equal(new[] { 1, 2, 0, 3, 7, 4 }, Shop());

        Play.TapExact("Show all");
        Play.TapExact("purchase"); Play.TapExact("OK");      // slot 0
        Play.TapExact("Show all");
        Play.TapExact("purchase"); Play.TapExact("OK");      // now listed first: slot 1
        Assert.Equal(new[] { 0, 0, 0, 3, 7, 4 }, Shop());
        Assert.Equal(new[] { "eq_helmet_common", "eq_sword_common", "eq_sword_rare" },
            EquipmentController.instance.possessEquipments.Select(e => e.equipment_id).OrderBy(s => s));

        // Goods are drawn by appear_prob: the pick is the 1-based position of its weight.
        Assert.Equal(2, LotteryCalculator.LotteryCalc(new List<int> { 0, 5, 0 }));
        Assert.Equal(3, LotteryCalculator.LotteryCalc(new List<int> { 0, 0, 1 }));
    }

    [Fact]
    public void AnAssociateSkillRaisesOnlyTheEquippedHerosSkillInBattle()
    {
        Play.Start();
        Dictionary<string, LoadSkillData.SkillData> table = LoadSkillData.instance.dicSkills;
        float[] value = (float[])table["sk_knight_bash"].value.Clone();
        float[] pushX = (float[])table["sk_knight_bash"].pushForceX.Clone();
        Give("eq_sword_legend");
        Play.Tap("Equipment");
        Play.TapExact("Item"); Play.TapExact("Equip");

        Play.Tap("Adventure");
        Play.TapExact("1");
        Play.Wait(6);
        Skill[] skills = AdventureStageManager.instance.player.GetComponentsInChildren<Skill>(true);
        Skill bash = skills.Single(s => s.id == "sk_knight_bash");
        Assert.Equal(value.Select(v => v + 20), bash.value);
        Assert.Equal(pushX.Select(v => v + 1), bash.pushForceX);
        Assert.Equal(value, table["sk_knight_bash"].value);
        Assert.Equal(pushX, table["sk_knight_bash"].pushForceX);
        Skill guard = skills.Single(s => s.id == "sk_knight_guard");
        Assert.Equal(table["sk_knight_guard"].durationTime, guard.durationTime);
    }

    [Fact]
    public void WornItemsFillOneSlotPerPartAndAddTheirStatsAndGradesRaiseThem()
    {
        string save = Play.Start();
        Play.Tap("Cheat");   // the five legend items
        Give("eq_sword_common");
        EquipmentController ec = EquipmentController.instance;
        foreach (Equipment e in ec.possessEquipments.Where(e => e.tier == "legend").ToList()) ec.EquipEquipment(e);
        Assert.Equal(new[] { "weapon", "helmet", "armor", "amulet", "ring" },
            new[] { ec.equipWeapon, ec.equipHelmet, ec.equipArmor, ec.equipAmulet, ec.equipRing }.Select(e => e.part_type));
        Assert.Equal(5, ec.equipEquipments.Count);
        Assert.Equal(5, ec.equipmentAssociateSkills.Count);

        CharacterStatSetting stat = CharacterStatSetting.Instance;
        stat.SetStat(ConstantData.firstHeroId, 1);
        stat.SetEquipmentStat();
        Assert.Equal(ec.equipEquipments.Sum(e => e.hp + 800 * e.hp_percent / 100), stat.equipmentPlusHp, 0.01);
        Assert.Equal(800 + stat.equipmentPlusHp, stat.hp, 0.01);
        Assert.Equal(ec.equipEquipments.Sum(e => e.crit_dmg + 50 * e.crit_dmg_percent / 100), stat.equipmentPlusCritDmg, 0.01);
        Assert.Equal(5 + ec.equipEquipments.Sum(e => e.skill_count), stat.skillCount);

        Equipment common = ec.possessEquipments.Single();
        ec.EquipEquipment(common);
        Assert.Same(common, ec.equipWeapon);
        Assert.Equal("eq_sword_legend", ec.possessEquipments.Single().equipment_id);
        Assert.Equal(5, ec.equipEquipments.Count);
        Assert.Equal(4, ec.equipmentAssociateSkills.Count);

        PlayerPrefs.SetInt("PossessEquipmentGrade" + common.id, 2);
        Play.Quit();
        Program.Start(save);
        float ad2 = EquipmentController.instance.equipWeapon.ad;
        PlayerPrefs.SetInt("PossessEquipmentGrade" + common.id, 3);
        Play.Quit();
        Program.Start(save);
        ec = EquipmentController.instance;
        Assert.Equal("eq_sword_common", ec.equipWeapon.equipment_id);
        Assert.Equal(5, ec.equipEquipments.Count);
        Assert.Equal(ad2 * 1.05f, ec.equipWeapon.ad, 0.001);
        Assert.Equal("eq_sword_legend", ec.possessEquipments.Single().equipment_id);   // listed once after a start

        ec.EquipmentSell(ec.possessEquipments.Single());   // the unworn sword: the worn one stays
        Assert.Equal("eq_sword_common", ec.equipWeapon.equipment_id);
        Assert.Empty(ec.possessEquipments);
    }

    [Fact]
    public void UpgradeTakesTheNextGradesRowAndNeedsBothGoldAndMagicite()
    {
        Play.Start();
        Give("eq_sword_legend");
        PlayerPrefs.SetInt("PossessEquipmentGrade0", 4);
        Money.gold = 1999; Money.magicite = 100;
        Play.Tap("Equipment");
        Play.TapExact("Item | +4"); Play.TapExact("Upgrade");
        Assert.Contains("Success Chance 55%", Play.Show());   // the grade 5 row: 2000 gold, 50 magicite
        Play.TapExact("Upgrade", -1);
        Assert.Contains("Not enough gold.", Play.Show());
        Money.gold = 2000; Money.magicite = 49;
        Play.TapExact("Upgrade", -1);
        Assert.Contains("Not enough magicite.", Play.Show());
        Assert.Equal(new[] { 2000, 49 }, new[] { Money.gold, Money.magicite });
        Assert.Equal(4, PlayerPrefs.GetInt("PossessEquipmentGrade0"));
        Assert.DoesNotContain("Upgrade Failed", Play.Show());
    }

    [Fact]
    public void SellPricesComeFromTheRowOfTheItemsTierAndGrade()
    {
        Play.Start();
        Give("eq_armor_legend"); Give("eq_helmet_common");
        PlayerPrefs.SetInt("PossessEquipmentGrade0", 3);
        PlayerPrefs.SetInt("PossessEquipmentGrade1", 10);
        Play.Tap("Equipment");
        Play.TapExact("Item | +10"); Play.TapExact("Sell");
        PopupEquipmentSell sell = Object.FindObjectOfType<PopupEquipmentSell>();
        Assert.False(sell.property1ValueText.enabled);   // no crystal for common
        Play.TapExact("Sell", -1);
        Assert.Equal(new[] { 300, 0 }, new[] { Money.gold, Money.crystal });

        Play.TapExact("Item | +3"); Play.TapExact("Sell"); Play.TapExact("Sell", -1);
        Play.TapExact("Cancel");
        Assert.Equal(1, Count("Item | +3"));
        Assert.Equal(300, Money.gold);
        Assert.Contains("Sell Price\n35\n800", Play.Show());   // crystal, then gold
        Play.TapExact("Sell", -1); Play.TapExact("OK");
        Assert.Equal(new[] { 1100, 35 }, new[] { Money.gold, Money.crystal });
    }

    [Fact]
    public void APlusZeroItemHasTheStatsItRolled()
    {
        Play.Start();
        EquipmentData row = LoadEquipmentData.instance.dicEquipments["eq_sword_common"];
        row.ad_min = row.ad_max = 20;
        new Equipment().MakeEquipment(row);
        Play.Tap("Equipment");
        Play.TapExact("Item");
        Assert.Contains(Name("eq_sword_common") + " +0", Play.Show());
        Assert.Contains("Attack\n +20\n", Play.Show());
        Assert.Contains("Critical Chance\n +", Play.Show());

        row.crit_prob_min = row.crit_prob_max = 0;
        new Equipment().MakeEquipment(row);
        Object.FindObjectOfType<PopupEquipmentDetail>().SetPopupEquipmentDetail(EquipmentController.instance.possessEquipments[1]);
        Assert.DoesNotContain("Critical Chance\n +", Play.Show());   // the earlier item's row is hidden
    }

    [Fact]
    public void EightLegendSetsRollSkillPointsUpToTheMaximum()
    {
        Play.Start();
        Random.InitState(0);
        for (int i = 0; i < 8; i++) Play.Tap("Cheat");   // eight swords and rings of "1|2"
        Assert.Equal(new[] { 0, 1, 2 }, EquipmentController.instance.possessEquipments.Select(e => e.skill_count).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void UpgradingTheWornItemShowsItsNewStatsOnTheTabAtOnce()
    {
        Play.Start();
        Give("eq_sword_legend");
        Money.gold = 1000; Money.magicite = 100;
        Play.Tap("Equipment");
        Play.TapExact("Item"); Play.TapExact("Equip");
        Play.TapExact("Weapon slot"); Play.TapExact("Upgrade");
        Play.Seed(() => Random.Range(0, 100) < 75);
        Play.TapExact("Upgrade", -1); Play.TapExact("OK");
        Equipment sword = EquipmentController.instance.equipWeapon;
        Assert.Equal(1, sword.grade);
        float share = sword.ad;
        share += 30 * (sword.ad_percent / 100);
        Assert.Contains("Attack\n30 +" + FloatToString.GetN0(share) + "\n", Play.Show());
    }
}
