/*
 * Declares EquipmentData, one equipment row. It holds text and icon keys, part and tier, an equip
 * level, and a min and max for each stat in flat and percent form. It also holds a skill count
 * range and an associated skill with type, value and percent arrays.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public struct EquipmentData
{
    public string id;
    public string str_name;
    public string str_desc;

    public string icon_resource;

    public string part_type;
    public string tier;

    public int equip_level;

    /// <summary>
    /// Each stat uses four bounds: flat min and max, then percent min and max.
    /// </summary>
    public float hp_min;
    public float hp_max;
    public float hp_percent_min;
    public float hp_percent_max;

    public float ad_min;
    public float ad_max;
    public float ad_percent_min;
    public float ad_percent_max;

    public float ap_min;
    public float ap_max;
    public float ap_percent_min;
    public float ap_percent_max;

    public float p_def_min;
    public float p_def_max;
    public float p_def_percent_min;
    public float p_def_percent_max;


    public float m_def_min;
    public float m_def_max;
    public float m_def_percent_min;
    public float m_def_percent_max;

    public float atkspd_min;
    public float atkspd_max;
    public float atkspd_percent_min;
    public float atkspd_percent_max;

    public float crit_prob_min;
    public float crit_prob_max;
    public float crit_prob_percent_min;
    public float crit_prob_percent_max;

    public float crit_dmg_min;
    public float crit_dmg_max;
    public float crit_dmg_percent_min;
    public float crit_dmg_percent_max;

    public int skill_count_min;
    public int skill_count_max;

    /// <summary>
    /// A single string, while the three fields after it are arrays.
    /// </summary>
    public string associateSkill;
    public string[] associateSkillType;
    public float[] associateSkillValue;
    public float[] associateSkillValuePercent;
}
