using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The skill tab (SkillTapManager, SkillIconController, EquipSkillIcon, PopupSkillDetail) and the
// skill shop (PopupSkillShop, SkillGoodsIcon, PopupPurchaseGoods), run through the start command.
public class SkillTests
{
    const int Knight = 10001;

    static SkillDataController Skills { get { return SingletonComponent<SkillDataController>.Instance; } }
    static DataController Data { get { return SingletonComponent<DataController>.Instance; } }

    // A fresh save with the opening over, on the skill tab.
    static void StartOnSkillTab()
    {
        Play.Start(null, 40);
        Play.Tap("Skill");
    }

    // The skill ids that the icons under a list show (the icon sprite is named after the skill).
    static List<string> Listed<T>(Transform list) where T : Component
    {
        var ids = new List<string>();
        foreach (Transform child in list)
            if (child.gameObject.activeSelf && child.GetComponent<T>() != null)
            {
                var icon = child.GetComponent<SkillIconController>();
                ids.Add(icon != null ? icon.skillImg.sprite.name : child.GetComponent<SkillGoodsIcon>().iconImg.sprite.name);
            }
        return ids;
    }

    static List<string> TabSkills() { return Listed<SkillIconController>(SkillTapManager.instance.skillIconsTransform); }

    static List<string> ShopGoods() { return Listed<SkillGoodsIcon>(Object.FindObjectOfType<PopupSkillShop>().skillListTrf); }

    // From the tab: the nth skill icon, its popup's Equip, then the slot.
    static void Equip(int icon, int slot)
    {
        Play.TapExact("Skill icon", icon - 1);
        Play.TapExact("Equip");
        Play.Tap("Skill slot " + slot);
    }

    // ---- the skill tab ----

    [Fact]
    public void SkillTabListsTheOwnedSkillsByFilterWithThePoints()
    {
        StartOnSkillTab();
        Assert.Equal(new[] { "sk_heal", "sk_war_cry", "sk_stun_strike" }, TabSkills());
        string screen = Play.Show();
        Assert.Contains("Skill Points\n0 / 5", screen);
        Assert.Contains("No skills equipped.", screen);
        Play.Tap("Show time");
        Assert.Equal(new[] { "sk_heal", "sk_war_cry" }, TabSkills());
        Play.Tap("Show attack count");
        Assert.Equal(new[] { "sk_stun_strike" }, TabSkills());
        Play.Tap("Show attacked count");
        Assert.Empty(TabSkills());
        Assert.Contains("You have no skills.", Play.Show());
        Play.Tap("Show all");
        Assert.Equal(3, TabSkills().Count);
        Assert.DoesNotContain("You have no skills.", Play.Show());
    }

    [Fact]
    public void SkillDetailPopupShowsTheSkillAndClosesWithTheBackKey()
    {
        StartOnSkillTab();
        Play.TapExact("Skill icon");
        string screen = Play.Show();
        Assert.Contains("First Aid", screen);
        Assert.Contains("Restores 20 + 8% of max HP.", screen);
        Assert.Contains("Triggers every 8 seconds", screen);
        Assert.Matches(@"\] Equip\n", screen);
        Play.Key("Escape");
        Assert.DoesNotContain("First Aid", Play.Show());
    }

    [Fact]
    public void EquipModeEquipsTheChosenSkillIntoASlot()
    {
        StartOnSkillTab();
        Play.TapExact("Skill icon");
        Play.TapExact("Equip");
        string screen = Play.Show();
        Assert.Contains("Choose a slot to equip.", screen);
        Assert.DoesNotContain("Gold", screen);
        Assert.DoesNotContain("] Home", screen);
        Play.Tap("Skill slot 3");
        screen = Play.Show();
        Assert.Equal("sk_heal", Skills.LoadEquipSkill(Knight, 2));
        Assert.Contains("] Skill slot 3 | 2", screen);
        Assert.Contains("] Skill icon\nEquipped\n2\n] Skill icon\n2", Regex.Replace(screen, @"^\s*\[\d+", "", RegexOptions.Multiline));
        Assert.Contains("2 / 5", screen);
        Assert.DoesNotContain("Skill slot 1", screen);
        Assert.DoesNotContain("Choose a slot to equip.", screen);
        Assert.Contains("Gold", screen);
    }

    [Fact]
    public void EquipModeOnAFilledSlotSwapsTheSkillUpToExactlyTheMaximum()
    {
        StartOnSkillTab();
        Equip(1, 1);
        Equip(2, 2);
        Assert.Contains("4 / 5", Play.Show());
        Equip(3, 1);
        Assert.Equal("sk_stun_strike", Skills.LoadEquipSkill(Knight, 0));
        Assert.Equal("sk_war_cry", Skills.LoadEquipSkill(Knight, 1));
        Assert.Contains("5 / 5", Play.Show());
    }

    [Fact]
    public void EquipModeRefusesASkillBeyondTheMaximumPoints()
    {
        StartOnSkillTab();
        Equip(1, 1);
        Equip(2, 2);
        Equip(3, 3);
        string screen = Play.Show();
        Assert.Contains("Not enough skill points.", screen);
        Assert.Contains("Choose a slot to equip.", screen);
        Assert.Equal("empty", Skills.LoadEquipSkill(Knight, 2));
        Play.Tap("Cancel");
        screen = Play.Show();
        Assert.DoesNotContain("Choose a slot to equip.", screen);
        Assert.DoesNotContain("Skill slot 3", screen);
        Assert.Contains("4 / 5", screen);
        Assert.Contains("] Home", screen);
    }

    [Fact]
    public void AnEquippedSlotOpensTheDetailWhichUnequips()
    {
        StartOnSkillTab();
        Equip(2, 1);
        Play.Tap("Skill slot 1");
        Assert.Contains("War Cry", Play.Show());
        Play.Tap("Unequip");
        string screen = Play.Show();
        Assert.Equal("empty", Skills.LoadEquipSkill(Knight, 0));
        Assert.DoesNotContain("War Cry", screen);
        Assert.DoesNotContain("Skill slot 1", screen);
        Assert.Contains("0 / 5", screen);
        Assert.Contains("No skills equipped.", screen);
    }

    [Fact]
    public void ALockedSkillsEquipButtonOnlyCautions()
    {
        StartOnSkillTab();
        // A data reset locks every skill while the tab still lists them.
        PlayerPrefs.DeleteAll();
        Play.TapExact("Skill icon");
        Play.TapExact("Equip");
        string screen = Play.Show();
        Assert.Contains("This skill is locked.", screen);
        Assert.DoesNotContain("Choose a slot to equip.", screen);
        Assert.False(SkillTapManager.instance.isEquipSkillMode);
    }

    [Fact]
    public void PointsFollowTheParticipatingHeroAndTheNoSkillNoticeLeavesFilledSlots()
    {
        StartOnSkillTab();
        Equip(1, 1);
        Play.Money();
        Play.Tap("Home");
        Play.Tap("< Hero");
        Play.Tap("Hire");
        Play.Tap("Deploy");
        Play.Tap("Skill");
        string screen = Play.Show();
        Assert.Contains("0 / 6", screen);
        Assert.Contains("No skills equipped.", screen);
        Play.Tap("Home");
        Play.Tap("Hero >");
        Play.Tap("Deploy");
        Play.Tap("Skill");
        screen = Play.Show();
        Assert.Contains("2 / 5", screen);
        Assert.Contains("] Skill slot 1 | 2", screen);
        Assert.DoesNotContain("No skills equipped.", screen);
    }

    // ---- rules of the tab ----

    [Fact]
    public void TheTabListsUnlockedSkillsButNeverHeroEnemyOrNormalAttackOnes()
    {
        Play.Start(null, 40);
        foreach (string id in new[] { "sk_knight_bash", "na_knight", "sk_goblin_stab", "sk_berserk" })
            Skills.SaveSkillUnlockInfo(id);
        Play.Tap("Skill");
        Assert.Equal(new[] { "sk_heal", "sk_war_cry", "sk_stun_strike", "sk_berserk" }, TabSkills());
        // The passive filter tests the condition: only the shop's passive skill, not the hero's.
        Play.Tap("Show passive");
        Assert.Equal(new[] { "sk_berserk" }, TabSkills());
    }

    [Fact]
    public void TheGridStartsItsRowsAndContentHeightAfreshOnEveryRebuild()
    {
        Play.Start(null, 40);
        Skills.SaveSkillUnlockInfo("sk_fire_dot");
        Skills.SaveSkillUnlockInfo("sk_weaken");
        Play.Tap("Skill");
        RectTransform content = SkillTapManager.instance.content;
        Assert.Equal(360, content.sizeDelta.y);
        var fifth = SkillTapManager.instance.skillIconsTransform.GetChild(4).GetComponent<RectTransform>();
        Assert.Equal(new Vector2(100, -280), (Vector2)fifth.anchoredPosition);
        Play.Tap("Show time");
        Assert.Equal(180, content.sizeDelta.y);
        Play.Tap("Show all");
        Play.Tap("Equipment");
        Play.Tap("Skill");
        Assert.Equal(360, content.sizeDelta.y);
    }

    [Fact]
    public void TheMaximumAddsTheWornEquipmentsSkillCount()
    {
        Play.Start(null, 40);
        new Equipment().MakeEquipment(LoadEquipmentData.instance.dicEquipments["eq_sword_legend"]);
        Equipment sword = EquipmentController.instance.possessEquipments[0];   // "1|2" skill points
        EquipmentController.instance.EquipEquipment(sword);
        Play.Tap("Skill");
        Assert.Contains("0 / " + (5 + sword.skill_count), Play.Show());
    }

    // ---- the skill shop ----

    static void OpenShop()
    {
        Play.Tap("Home");
        Play.Tap("Skill Shop");
    }

    [Fact]
    public void ShopListsTheSkillsNotOwnedByFilter()
    {
        Play.Start(null, 40);
        Skills.SaveSkillUnlockInfo("sk_shockwave");
        OpenShop();
        Assert.Contains("Skill Shop", Play.Show());
        Assert.Equal(new[] { "sk_fire_dot", "sk_weaken", "sk_berserk", "sk_second_wind" }, ShopGoods());
        Play.Tap("Show time");
        Assert.Equal(new[] { "sk_fire_dot" }, ShopGoods());
        Play.Tap("Show attack count");
        Assert.Equal(new[] { "sk_weaken" }, ShopGoods());
        Play.Tap("Show attacked count");
        Assert.Equal(new[] { "sk_second_wind" }, ShopGoods());
        Play.Tap("Show passive");
        Assert.Equal(new[] { "sk_berserk" }, ShopGoods());
        Play.Tap("Show all");
        Assert.Equal(4, ShopGoods().Count);
    }

    [Fact]
    public void ShopGoodsDetailShowsTheSkill()
    {
        Play.Start(null, 40);
        OpenShop();
        Play.TapExact("icon");
        string screen = Play.Show();
        Assert.Contains("Ignite", screen);
        Assert.Contains("Skill points: 2", screen);
        Play.Key("Escape");
        screen = Play.Show();
        Assert.DoesNotContain("Ignite", screen);
        Assert.Contains("Skill Shop", screen);
    }

    [Fact]
    public void BuyingPaysTheCurrencyUnlocksTheSkillAndDropsItFromTheShop()
    {
        Play.Start(null, 40);
        Play.Money();
        OpenShop();
        var bought = new[] { ("Show attack count", "sk_weaken", "Sunder Armor"), ("Show passive", "sk_berserk", "Berserk"), ("Show attacked count", "sk_second_wind", "Second Wind") };
        foreach (var (filter, id, name) in bought)
        {
            Play.Tap(filter);
            Play.TapExact("purchase");
            Assert.Contains(name, Play.Show());
            Play.Tap("OK");
            Assert.True(Skills.LoadSkillUnlockInfo(id));
            Assert.Empty(ShopGoods());
            Assert.DoesNotContain(name, Play.Show());
        }
        Assert.Equal(new[] { 9500, 9900, 9920 }, new[] { Data.gold, Data.crystal, Data.magicite });
        Assert.Contains("Gold\n 9500", Play.Show());
        Play.Tap("Show all");
        Assert.Equal(new[] { "sk_fire_dot", "sk_shockwave" }, ShopGoods());
        Assert.Equal(6, SingletonComponent<ArchievementDataController>.Instance.LoadArchievementDataValue(ArchievementData.Type.possess_skill_count));
        Play.Key("Escape");
        Play.Tap("Skill");
        Assert.Equal(new[] { "sk_heal", "sk_war_cry", "sk_stun_strike", "sk_weaken", "sk_berserk", "sk_second_wind" }, TabSkills());
    }

    [Fact]
    public void BuyingShortOfTheCurrencyCautionsForThatCurrency()
    {
        Play.Start(null, 40);
        OpenShop();
        foreach (var (filter, caution) in new[] { ("Show time", "Not enough gold."), ("Show passive", "Not enough crystals."), ("Show attacked count", "Not enough magicite.") })
        {
            Play.Tap(filter);
            Play.TapExact("purchase");
            Assert.Contains(caution, Play.Show());
            Assert.DoesNotContain("] OK", Play.Show());
        }
    }

    // ---- rules of the costs ----

    [Fact]
    public void ThePriceExactlyIsEnoughAndConfirmChecksTheMoneyAgain()
    {
        Play.Start(null, 40);
        Data.gold = 800;
        OpenShop();
        Play.TapExact("purchase");
        Data.gold = 799;
        Play.Tap("OK");
        string screen = Play.Show();
        Assert.Contains("Not enough gold.", screen);
        Assert.Contains("] OK", screen);
        Assert.False(Skills.LoadSkillUnlockInfo("sk_fire_dot"));
        Assert.Equal(799, Data.gold);
        Play.Tap("Cancel");
        Assert.DoesNotContain("] OK", Play.Show());
        Assert.Equal(799, Data.gold);
        Data.gold = 800;
        Play.TapExact("purchase");
        Play.Tap("OK");
        Assert.Equal(0, Data.gold);
        Assert.True(Skills.LoadSkillUnlockInfo("sk_fire_dot"));
    }
}
