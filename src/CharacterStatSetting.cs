/*
 * Builds a character's combat stats in two steps that must run in order. SetStat clears the totals
 * and fills base values from the loaded character table for an id and level. SetEquipmentStat then
 * adds each equipped item's flat and percentage bonuses on top. Percentage bonuses scale the base
 * value, not the running total, so several items stack additively. The totals (hp, ad and so on)
 * hold base plus equipment, while the equipmentPlus fields hold only the equipment share.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterStatSetting : SingletonComponent<CharacterStatSetting>
{
    public float hp;
    public float ad;
    public float pDef;
    public float atkSpd;
    public float critProb;
    public float critDmg;
    public int skillCount;

    /// <summary>
    /// Base values after level scaling, before any equipment.
    /// </summary>
    public float basicHp;         
    public float basicAd;           
    public float basicAp;
    public float basicPDef;
    public float basicMDef;
    public float basicAtkSpd;
    public float basicCritProb;
    public float basicCritDmg;
    public int basicSkillCount;

    /// <summary>
    /// Sum of all equipment bonuses per stat, with the flat and percentage parts added together.
    /// </summary>
    public float equipmentPlusHp;
    public float equipmentPlusAd;           
    public float equipmentPlusAp;
    public float equipmentPlusPDef;
    public float equipmentPlusMDef;
    public float equipmentPlusAtkSpd;
    public float equipmentPlusCritProb;
    public float equipmentPlusCritDmg;
    public int equipmentPlusSkillCount;

    /// <summary>
    /// A copy of the equipment controller's list, refilled on each SetEquipmentStat call.
    /// </summary>
    private List<Equipment> equipEquipments = new List<Equipment>();

    public void SetStat(int id, int level)
    {
        ClearData();
        float basicHp = LoadCharacterData.instance.dicCharacters[id].hp;
        float basicAd = LoadCharacterData.instance.dicCharacters[id].ad;
        float basicPDef = LoadCharacterData.instance.dicCharacters[id].pDef;
        float basicAtkSpd = LoadCharacterData.instance.dicCharacters[id].atkspd;
        float basicCritProb = LoadCharacterData.instance.dicCharacters[id].critProb;
        float basicCritDmg = LoadCharacterData.instance.dicCharacters[id].critDmg;

        // Only hp and ad grow with level, linearly from level 1. For example, base hp 100 with 10
        // per level at level 5 gives 100 + 4 * 10 = 140.
        this.basicHp = basicHp + (level - 1) * LoadCharacterData.instance.dicCharacters[id].hp_increase_per_level;
        this.basicAd = basicAd + (level - 1) * LoadCharacterData.instance.dicCharacters[id].ad_increase_per_level;
        this.basicPDef = basicPDef;
        this.basicAtkSpd = basicAtkSpd;
        this.basicCritProb = basicCritProb;
        this.basicCritDmg = basicCritDmg;
        this.basicSkillCount = LoadCharacterData.instance.dicCharacters[id].skillCount;

        // Totals start equal to the base so that SetEquipmentStat can add onto them.
        this.hp = this.basicHp;
        this.ad = this.basicAd;
        this.pDef = this.basicPDef;
        this.atkSpd = this.basicAtkSpd;
        this.critProb = this.basicCritProb;
        this.critDmg = this.basicCritDmg;
        this.skillCount = this.basicSkillCount;
    }

    /// <summary>
    /// Adds onto the current totals instead of rebuilding them, so SetStat must run first to put
    /// the totals back at the base.
    /// </summary>
    public void SetEquipmentStat()
    {
        equipEquipments.Clear();
        equipEquipments.AddRange(EquipmentController.instance.equipEquipments);

        // Only the equipmentPlus sums are zeroed here; the totals keep whatever SetStat left.
        this.equipmentPlusHp = this.equipmentPlusAd = this.equipmentPlusAp = this.equipmentPlusPDef= this.equipmentPlusAtkSpd = this.equipmentPlusSkillCount = 0;
        this.equipmentPlusCritProb = this.equipmentPlusCritDmg = 0;
        foreach(Equipment equipment in equipEquipments)
        {
            // Items in the list that are not marked equipped add nothing.
            if(equipment.isEquip)
            {
                this.equipmentPlusHp += equipment.hp;
                this.hp += equipment.hp;
                // Percent values are whole percentages divided by 100. With basicHp 140 and
                // hp_percent 20, this adds 140 * 0.2 = 28 to both the sum and the total.
                this.equipmentPlusHp += this.basicHp * (equipment.hp_percent / 100);
                this.hp += this.basicHp * (equipment.hp_percent / 100);
                this.equipmentPlusAd += equipment.ad;
                this.ad += equipment.ad;
                this.equipmentPlusAd += this.basicAd * (equipment.ad_percent / 100);
                this.ad += this.basicAd * (equipment.ad_percent / 100);
                this.equipmentPlusPDef += equipment.p_def;
                this.pDef += equipment.p_def;
                this.equipmentPlusPDef += this.basicPDef * (equipment.p_def_percent / 100);
                this.pDef += this.basicPDef * (equipment.p_def_percent / 100);
                this.equipmentPlusAtkSpd += equipment.atkspd;
                this.atkSpd += equipment.atkspd;
                this.equipmentPlusAtkSpd += this.basicAtkSpd * (equipment.atkspd_percent / 100);
                this.atkSpd += this.basicAtkSpd * (equipment.atkspd_percent / 100);
                this.equipmentPlusCritProb += equipment.crit_prob;
                this.critProb += equipment.crit_prob;
                this.equipmentPlusCritProb += this.basicCritProb * (equipment.crit_prob_percent / 100);
                this.critProb += this.basicCritProb * (equipment.crit_prob_percent / 100);
                this.equipmentPlusCritDmg += equipment.crit_dmg;
                this.critDmg += equipment.crit_dmg;
                this.equipmentPlusCritDmg += this.basicCritDmg * (equipment.crit_dmg_percent / 100);
                this.critDmg += this.basicCritDmg * (equipment.crit_dmg_percent / 100);
                // Skill count takes only a flat bonus; it has no percentage form.
                this.equipmentPlusSkillCount += equipment.skill_count;
                this.skillCount += equipment.skill_count;
            }
        }
    }

    /// <summary>
    /// Zeroes the totals and the listed equipment sums before the base stats are recomputed.
    /// </summary>
    void ClearData()
    {
        this.hp = 0;
        this.ad = 0;
        this.pDef = 0;
        this.atkSpd = 0;
        this.critProb = 0;
        this.critDmg = 0;
        this.skillCount = 0;

        this.equipmentPlusHp = 0;
        this.equipmentPlusAd = 0;
        this.equipmentPlusAp = 0;
        this.equipmentPlusPDef = 0;
        this.equipmentPlusAtkSpd = 0;
        this.equipmentPlusSkillCount = 0;
    }
}
