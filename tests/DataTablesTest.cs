using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Loads the sixteen tables through their own loaders and follows every id that one table names into
// the table where the code looks it up, so that a broken reference fails here and not in a battle.
public class DataTablesTest
{
    [Fact]
    public void EveryIdOneTableNamesIsInTheTableTheCodeLooksItUpIn()
    {
        // As the program does: one object, each loader reading its table in Awake.
        Engine.Reset(null);
        GameObject go = new GameObject("Data");
        var strings = go.AddComponent<LoadStringData>().dicStrings.Keys;
        var chars = go.AddComponent<LoadCharacterData>().dicCharacters;
        var skills = go.AddComponent<LoadSkillData>().dicSkills;
        var skillGoods = go.AddComponent<LoadSkillGoodsData>().dicData;
        var equipments = go.AddComponent<LoadEquipmentData>().dicEquipments;
        var equipmentGoods = go.AddComponent<LoadEquipmentGoodsData>().dicData;
        var upgrades = go.AddComponent<LoadEquipmentUpgradeData>().dicData.Values;
        var episodes = go.AddComponent<LoadAdventureEpisodeData>().dicData;
        var areas = go.AddComponent<LoadAdventureAreaData>().dicData.Values;
        var dungeons = go.AddComponent<LoadDungeonData>().dicData;
        var dungeonLevels = go.AddComponent<LoadDungeonLevelData>().dicData.Values;
        var magiciteGoods = go.AddComponent<LoadMagiciteGoodsData>().dicData.Values;
        var rewards = go.AddComponent<LoadRewardData>().dicRewards.Values;
        var lotteries = go.AddComponent<LoadLotteryData>().dicLottery.Values;
        var archievements = go.AddComponent<LoadArchievementData>().dicData.Values;
        var fxs = go.AddComponent<LoadFxData>().dicFxs.Keys;

        var rewardNames = new HashSet<string>(rewards.Select(r => r.rewardName));
        var lotteryGroups = new HashSet<int>(lotteries.Select(l => l.groupId));

        // at: "table row id column"; to: the table (or enum) the code looks the id up in.
        void In<K>(ICollection<K> keys, K id, string to, string at)
        {
            Assert.True(keys.Contains(id), at + ": '" + id + "' is not in " + to);
        }

        // 1, 20. character_data -> skill_data, string_data
        foreach (var c in chars.Values)
        {
            string at = "character_data row " + c.id;
            foreach (string id in c.normalAttack.Where(s => s != string.Empty))
            {
                In(skills.Keys, id, "skill_data", at + " normalAttack");
                Assert.True(skills[id].range >= c.attackRange, at + ": normalAttack " + id + " range " + skills[id].range + " < attackRange " + c.attackRange);
            }
            foreach (string id in c.basicSkill.Where(s => s != string.Empty))
                In(skills.Keys, id, "skill_data", at + " basicSkill");
            In(strings, c.str_name, "string_data", at + " str_name");
            In(strings, c.str_desc, "string_data", at + " str_desc");
        }
        // 19.
        In(chars.Keys, ConstantData.firstHeroId, "character_data", "ConstantData.firstHeroId");
        Assert.True(chars[ConstantData.firstHeroId].camp == "hero", "character_data row " + ConstantData.firstHeroId + ": camp is not hero");

        // 2-5. skill_data -> character_data, fx_data, string_data, Buff enums
        In(fxs, "stun", "fx_data", "CharacterFsm literal");
        foreach (var s in skills.Values)
        {
            string at = "skill_data row " + s.id;
            if (s.beginFx != string.Empty && s.beginFx != "none") In(fxs, s.beginFx, "fx_data", at + " beginFx");
            if (s.durationFx != string.Empty) In(fxs, s.durationFx, "fx_data", at + " durationFx");
            for (int i = 0; i < s.hitFrame.Length; i++)
                if (s.hitFx[i] != "none") In(fxs, s.hitFx[i], "fx_data", at + " hitFx[" + i + "]");
            In(strings, s.str_name, "string_data", at + " str_name");
            In(strings, s.str_desc, "string_data", at + " str_desc");
            for (int i = 0; i < s.hitType.Length; i++)
            {
                string hit = at + " hit " + i + " (" + s.hitType[i] + ")";
                if (s.hitType[i] == "summon") In(chars.Keys, (int)s.value[i], "character_data", hit + " value");
                if (s.hitType[i] == "buff" || s.hitType[i] == "debuff") In(Enum.GetNames(typeof(Buff.TypeDetail)), s.hitTypeDetail[i], "Buff.TypeDetail", hit + " hitTypeDetail");
                if (s.hitType[i] == "immune") In(Enum.GetNames(typeof(Buff.ImmuneType)), s.hitTypeDetail[i], "Buff.ImmuneType", hit + " hitTypeDetail");
            }
        }

        // 6. skill_goods_data -> skill_data
        foreach (var g in skillGoods.Values)
            In(skills.Keys, g.goods_id, "skill_data", "skill_goods_data row " + g.id + " goods_id");

        // 7, 8. equipment_data -> skill_data, Equipment.AssociateSkillType, equipment_upgrade_data, string_data
        foreach (var e in equipments.Values)
        {
            string at = "equipment_data row " + e.id;
            if (e.associateSkill != string.Empty)
            {
                In(skills.Keys, e.associateSkill, "skill_data", at + " associateSkill");
                foreach (string type in e.associateSkillType)
                    In(Enum.GetNames(typeof(Equipment.AssociateSkillType)), type, "Equipment.AssociateSkillType", at + " associateSkillType");
                Assert.True(e.associateSkillValue.Length == e.associateSkillType.Length && e.associateSkillValuePercent.Length == e.associateSkillType.Length,
                    at + ": associateSkillValue/Percent do not have associateSkillType's count");
            }
            for (int grade = 0; grade <= 10; grade++)
                Assert.True(upgrades.Any(u => u.tier == e.tier && u.grade == grade), at + ": no equipment_upgrade_data row for tier " + e.tier + " grade " + grade);
            In(strings, e.tier, "string_data", at + " tier");
            In(strings, e.str_name, "string_data", at + " str_name");
            In(strings, e.str_desc, "string_data", at + " str_desc");
        }

        // 9. equipment_goods_data -> equipment_data; ids 1..N in row order
        Assert.True(equipmentGoods.Keys.SequenceEqual(Enumerable.Range(1, equipmentGoods.Count)), "equipment_goods_data: ids are not 1..N in row order");
        foreach (var g in equipmentGoods.Values)
            In(equipments.Keys, g.goods_id, "equipment_data", "equipment_goods_data row " + g.id + " goods_id");

        // 10. magicite_goods_data -> equipment_data or skill_data
        foreach (var g in magiciteGoods)
        {
            if (g.goods_type == MagiciteGoodsData.Goods_Type.equipment) In(equipments.Keys, g.goods_id, "equipment_data", "magicite_goods_data row " + g.id + " goods_id");
            else In(skills.Keys, g.goods_id, "skill_data", "magicite_goods_data row " + g.id + " goods_id");
        }

        // 11. adventure_area_data -> adventure_episode_data, character_data, reward_data
        foreach (var a in areas)
        {
            string at = "adventure_area_data row " + a.id;
            In(episodes.Keys, a.episode, "adventure_episode_data", at + " episode");
            foreach (int id in a.appearNormalEnemy) In(chars.Keys, id, "character_data", at + " appearNormalEnemy");
            foreach (int id in a.appearBoss) In(chars.Keys, id, "character_data", at + " appearBoss");
            foreach (string name in a.clear_reward) In(rewardNames, name, "reward_data.rewardName", at + " clear_reward");
            foreach (string name in a.first_clear_reward) In(rewardNames, name, "reward_data.rewardName", at + " first_clear_reward");
            Assert.True(a.clear_reward_prob.Length == a.clear_reward.Length, at + ": clear_reward_prob does not have clear_reward's count");
            Assert.True(a.bossSpawnTime.Length == a.appearBoss.Length, at + ": bossSpawnTime does not have appearBoss's count");
        }

        // 12. adventure_episode_data: episode_no 1..N -> string_data
        Assert.True(episodes.Keys.OrderBy(n => n).SequenceEqual(Enumerable.Range(1, episodes.Count)), "adventure_episode_data: episode_no is not 1..N");
        foreach (var e in episodes.Values)
        {
            In(strings, e.episode_name, "string_data", "adventure_episode_data row " + e.episode_no + " episode_name");
            In(strings, "str_name_episode_" + e.episode_no, "string_data", "adventure_episode_data row " + e.episode_no + " (AdventureBattleUIManager key)");
        }

        // 13. dungeon_data -> character_data, reward_data, string_data
        foreach (var d in dungeons.Values)
        {
            string at = "dungeon_data row " + d.id;
            In(chars.Keys, d.appear_enemy_id, "character_data", at + " appear_enemy_id");
            foreach (string name in d.reward_id) In(rewardNames, name, "reward_data.rewardName", at + " reward_id");
            foreach (string key in d.reward_desc) In(strings, key, "string_data", at + " reward_desc");
            In(strings, d.str_name, "string_data", at + " str_name");
            In(strings, d.str_desc, "string_data", at + " str_desc");
            int n = d.reward_id.Length;
            Assert.True(d.reward_icon_type.Length == n && d.reward_icon.Length == n && d.reward_count.Length == n && d.reward_desc.Length == n,
                at + ": the five reward lists do not have one length");
        }

        // 14. dungeon_level_data -> dungeon_data, character_data, reward_data, string_data
        foreach (var d in dungeonLevels)
        {
            string at = "dungeon_level_data row " + d.id;
            In(dungeons.Keys, d.group, "dungeon_data", at + " group");
            In(chars.Keys, d.appear_enemy_id, "character_data", at + " appear_enemy_id");
            foreach (string name in d.reward_id) In(rewardNames, name, "reward_data.rewardName", at + " reward_id");
            In(strings, d.str_name, "string_data", at + " str_name");
        }

        // 15. reward_data -> equipment_data, skill_data, lottery_data
        string[] targets = { "gold", "crystal", "magicite", "dungeon_ticket", "skill", "equipment", "lottery" };
        foreach (var r in rewards)
        {
            string at = "reward_data row " + r.id + " (" + r.rewardName + ")";
            In(targets, r.target, "the targets RewardMessenger delivers", at + " target");
            if (r.target == "equipment") In(equipments.Keys, r.targetId, "equipment_data", at + " targetId");
            if (r.target == "skill") In(skills.Keys, r.targetId, "skill_data", at + " targetId");
            if (r.target == "lottery") In(lotteryGroups, int.Parse(r.targetId), "lottery_data.groupId", at + " targetId");
        }

        // 16, 17. lottery_data, archievement_data -> reward_data
        foreach (var l in lotteries)
            In(rewardNames, l.lotteryGroupId, "reward_data.rewardName", "lottery_data row " + l.id + " lotteryGroupId");
        foreach (var a in archievements)
            In(rewardNames, a.reward_id, "reward_data.rewardName", "archievement_data row " + a.id + " reward_id");

        // 18. reward names written in the code
        foreach (string name in new[] { "ad_goods1", "ad_goods2", "common_rare_equipment", "crystal_equipment_lottery", "legend_set" })
            In(rewardNames, name, "reward_data.rewardName", "code literal");
    }

    // A device set to a comma-decimal language: the tables' 0.5 must still read as 0.5.
    [Fact]
    public void TablesReadTheirDecimalsUnderACommaDecimalCulture()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            Engine.Reset(null);
            GameObject go = new GameObject("Data");
            Assert.Equal(1.5f, go.AddComponent<LoadCharacterData>().dicCharacters[10001].attackRange);
            Assert.Equal(4.5f, go.AddComponent<LoadSkillData>().dicSkills["na_archer"].range);
            Assert.Equal(0.05f, go.AddComponent<LoadEquipmentData>().dicEquipments["eq_ring_common"].atkspd_max);
            Assert.Equal(0.5f, go.AddComponent<LoadFxData>().dicFxs["fx_bash"].spawnPosX);
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    // Blank cells of a plain row: a skill's range, an equipment's associated skill values.
    [Fact]
    public void BlankRangeAndAssociateSkillValuesLoad()
    {
        Engine.Reset(null);
        GameObject go = new GameObject("Data");
        var skills = go.AddComponent<LoadSkillData>();
        skills.skillDataXml = new TextAsset("<skill_data><row><id>sk_blank</id><range></range></row></skill_data>");
        skills.MakeSkillDataXML();
        Assert.Equal(0f, skills.dicSkills["sk_blank"].range);

        var equipments = go.AddComponent<LoadEquipmentData>();
        equipments.equipmentDataXml = new TextAsset("<equipment_data><row><id>eq_blank</id><associateSkill>sk_heal</associateSkill>"
            + "<associateSkillType>prob</associateSkillType><associateSkillValue></associateSkillValue><associateSkillValuePercent></associateSkillValuePercent></row></equipment_data>");
        equipments.MakeEquipmentDataXml();
        Assert.Single(equipments.dicEquipments["eq_blank"].associateSkillValue);
        Assert.Single(equipments.dicEquipments["eq_blank"].associateSkillValuePercent);
    }
}
