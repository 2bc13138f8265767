/*
 * Keeps the player's equipment in PlayerPrefs as numbered records, one set of keys per slot index
 * from 0 up to possessEquipmentCount minus one, plus the equipment shop's goods keys.
 * SaveFirstPossessEquipment writes a gacha result to the next free index. LoadPossessEquipment
 * rebuilds Equipment objects from those keys and gives each one its slot index as id, which the
 * equip, grade and sold methods then use to address the record. Records are never removed; selling
 * only sets a flag that loading skips.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentDataController : SingletonComponent<EquipmentDataController>
{
    public int possessEquipmentCount
    {
        get
        {
            return PlayerPrefs.GetInt("PossessEquipmentCount", 0);
        }

        set
        {
            PlayerPrefs.SetInt("PossessEquipmentCount", value);
        }
    }

    /// <summary>
    /// Raised at the end of SaveFirstPossessEquipment, after the new record and the raised count
    /// are both stored.
    /// </summary>
    public event System.Action GetEquipment;

    // 장비 뽑기로 획득한 장비 정보 저장
    public void SaveFirstPossessEquipment(Equipment data)
    {
        // Every key uses the current count as its index, so the record lands in the first unused
        // slot; the count has to be read before the increment below.
        PlayerPrefs.SetString("PossessEquipmentId" + possessEquipmentCount, data.equipment_id);
        PlayerPrefs.SetFloat("PossessEquipmentHp" + possessEquipmentCount, data.hp);
        PlayerPrefs.SetFloat("PossessEquipmentHpPercent" + possessEquipmentCount, data.hp_percent);
        PlayerPrefs.SetFloat("PossessEquipmentAd" + possessEquipmentCount, data.ad);
        PlayerPrefs.SetFloat("PossessEquipmentAdPercent" + possessEquipmentCount, data.ad_percent);
        PlayerPrefs.SetFloat("PossessEquipmentAp" + possessEquipmentCount, data.ap);
        PlayerPrefs.SetFloat("PossessEquipmentApPercent" + possessEquipmentCount, data.ap_percent);
        PlayerPrefs.SetFloat("PossessEquipmentPDef" + possessEquipmentCount, data.p_def);
        PlayerPrefs.SetFloat("PossessEquipmentPDefPercent" + possessEquipmentCount, data.p_def_percent);
        PlayerPrefs.SetFloat("PossessEquipmentMDef" + possessEquipmentCount, data.m_def);
        PlayerPrefs.SetFloat("PossessEquipmentMDefPercent" + possessEquipmentCount, data.m_def_percent);
        PlayerPrefs.SetFloat("PossessEquipmentAtkSpd" + possessEquipmentCount, data.atkspd);
        PlayerPrefs.SetFloat("PossessEquipmentAtkSpdPercent" + possessEquipmentCount, data.atkspd_percent);
        PlayerPrefs.SetFloat("PossessEquipmentCritProb" + possessEquipmentCount, data.crit_prob);
        PlayerPrefs.SetFloat("PossessEquipmentCritProbPercent" + possessEquipmentCount, data.crit_prob_percent);
        PlayerPrefs.SetFloat("PossessEquipmentCritDmg" + possessEquipmentCount, data.crit_dmg);
        PlayerPrefs.SetFloat("PossessEquipmentCritDmgPercent" + possessEquipmentCount, data.crit_dmg_percent);
        PlayerPrefs.SetInt("PossessEquipmentSkillCount" + possessEquipmentCount, data.skill_count);
        // A new item starts with its equip flag and grade at 0.
        PlayerPrefs.SetInt("PossessEquipmentEquip" + possessEquipmentCount, 0);
        PlayerPrefs.SetInt("PossessEquipmentGrade" + possessEquipmentCount, 0);

        // Counting up after the writes moves the next save to the next index: the first item goes
        // to 0, the second to 1.
        possessEquipmentCount++;

        GetEquipment();
    }

    // 획득한 장비를 불러오기
    public List<Equipment> LoadPossessEquipment()
    {
        List<Equipment> result = new List<Equipment>();

        for (int i = 0; i < possessEquipmentCount; i++)
        {
            // Sold records stay in storage and keep their index, so the ids of the remaining items
            // do not shift.
            if (PlayerPrefs.GetInt("PossessEquipmentSold" + i, 0) == 0)
            {
                Equipment equipment = new Equipment();
                // The slot index becomes the Equipment id, which is the key suffix the save
                // methods below expect.
                int id = i;
                string equipment_id = PlayerPrefs.GetString("PossessEquipmentId" + i);
                float hp = PlayerPrefs.GetFloat("PossessEquipmentHp" + i);
                float hp_percent = PlayerPrefs.GetFloat("PossessEquipmentHpPercent" + i);
                float ad = PlayerPrefs.GetFloat("PossessEquipmentAd" + i);
                float ad_percent = PlayerPrefs.GetFloat("PossessEquipmentAdPercent" + i);
                float ap = PlayerPrefs.GetFloat("PossessEquipmentAp" + i);
                float ap_percent = PlayerPrefs.GetFloat("PossessEquipmentApPercent" + i);
                float p_def = PlayerPrefs.GetFloat("PossessEquipmentPDef" + i);
                float p_def_percent = PlayerPrefs.GetFloat("PossessEquipmentPDefPercent" + i);
                float m_def = PlayerPrefs.GetFloat("PossessEquipmentMDef" + i);
                float m_def_percent = PlayerPrefs.GetFloat("PossessEquipmentMDefPercent" + i);
                float atkspd = PlayerPrefs.GetFloat("PossessEquipmentAtkSpd" + i);
                float atkspd_percent = PlayerPrefs.GetFloat("PossessEquipmentAtkSpdPercent" + i);
                float crit_prob = PlayerPrefs.GetFloat("PossessEquipmentCritProb" + i);
                float crit_prob_percent = PlayerPrefs.GetFloat("PossessEquipmentCritProbPercent" + i);
                float crit_dmg = PlayerPrefs.GetFloat("PossessEquipmentCritDmg" + i);
                float crit_dmg_percent = PlayerPrefs.GetFloat("PossessEquipmentCritDmgPercent" + i);
                int skill_count = PlayerPrefs.GetInt("PossessEquipmentSkillCount" + i);
                int grade = PlayerPrefs.GetInt("PossessEquipmentGrade" + i, 0);

                // Grade is capped at 10 on load as well: a stored 12 comes back as 10.
                if (grade > 10)
                    grade = 10;

                equipment.SetEquipment(id, grade, equipment_id, hp, hp_percent, ad, ad_percent, ap, ap_percent, p_def, p_def_percent, m_def, m_def_percent, atkspd, atkspd_percent, crit_prob, crit_prob_percent, crit_dmg, crit_dmg_percent, skill_count);
                result.Add(equipment);
            }
        }

        return result;
    }

    public void SavePossessEquipmentEquip(Equipment data)
    {
        // Equip state lives under its own key per id, 1 for equipped and 0 for not; an unsaved id
        // reads 0.
        PlayerPrefs.SetInt("PossessEquipmentEquipHero" + data.id, 1);
    }

    public void SavePossessEquipmentUnEquip(Equipment data)
    {
        PlayerPrefs.SetInt("PossessEquipmentEquipHero" + data.id, 0);
    }

    public int LoadPossessEquipmentEquip(Equipment data)
    {
        return PlayerPrefs.GetInt("PossessEquipmentEquipHero" + data.id);
    }

    public void SavePossessEquipmentGrade(Equipment data)
    {
        // The cap is applied to the passed object itself, so the caller's Equipment also ends at
        // no more than 10.
        if (data.grade > 10)
            data.grade = 10;

        PlayerPrefs.SetInt("PossessEquipmentGrade" + data.id, data.grade);

        // The achievement keeps the highest grade ever saved: with 6 recorded, saving 7 writes 7
        // and saving 5 leaves 6.
        if (data.grade > SingletonComponent<ArchievementDataController>.Instance.LoadArchievementDataValue(ArchievementData.Type.max_equipment_grade))
        {
            SingletonComponent<ArchievementDataController>.Instance.SaveArchievementDataValue(ArchievementData.Type.max_equipment_grade, data.grade);
        }
    }

    public void SaveEquipmentSold(Equipment data)
    {
        PlayerPrefs.SetInt("PossessEquipmentSold" + data.id, 1);
    }

    // 장비 상점의 아이템 키 세이브
    public void SaveEquipmentShopGoods(int no, int key)
    {
        PlayerPrefs.SetInt("EquipmentShopGoods" + no, key);
    }

    // 장비 상점 아이템 키 불러오기
    public List<int> LoadEquipmentShopGoods()
    {
        List<int> keys = new List<int>();

        // One key per shop position; positions never saved read 0.
        for(int i = 0; i < ConstantData.equipment_shop_goods_count; i++)
        {
            keys.Add(PlayerPrefs.GetInt("EquipmentShopGoods" + i, 0));
        }
        
        return keys;
    }

}
