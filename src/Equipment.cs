/*
 * Holds one owned equipment item with its stat rolls and its associate-skill data. MakeEquipment
 * creates a new item: it rolls each stat between the table's min and max, then hands the item to
 * the data controller to be saved as newly possessed. SetEquipment rebuilds an item from stored
 * values. It multiplies each stored stat by a per-grade growth factor and pulls name, icon, part,
 * tier and skill data from the loaded equipment table by equipment_id. Flat stats add straight to
 * a character, while the _percent fields are whole percentages of the character's base stat.
 */
using UnityEngine;

public class Equipment
{
    /// <summary>
    /// Numeric id of the owned item; only SetEquipment sets it, and MakeEquipment leaves it at 0.
    /// </summary>
    public int id;
    /// <summary>
    /// Restored in SetEquipment from the saved equip flag; CharacterStatSetting counts only items
    /// where this is true.
    /// </summary>
    public bool isEquip;
    public int grade;
    /// <summary>
    /// String key into the loaded equipment table.
    /// </summary>
    public string equipment_id;
    public string str_name;
    public string str_desc;
    public string icon_resource;
    public string part_type;
    public string tier;
    public float hp;
    public float hp_percent;
    public float ad;
    public float ad_percent;
    public float ap;
    public float ap_percent;
    public float p_def;
    public float p_def_percent;
    public float m_def;
    public float m_def_percent;
    public float atkspd;
    public float atkspd_percent;
    public float crit_prob;
    public float crit_prob_percent;
    public float crit_dmg;
    public float crit_dmg_percent;
    public int skill_count;

    public string associateSkill;
    public AssociateSkillType[] associateSkillType;
    public float[] associateSkillValue;
    public float[] associateSkillValuePercent;

    /// <summary>
    /// Table strings must match these names exactly. They are converted with Enum.Parse, which is
    /// case-sensitive by default and throws on unknown names.
    /// </summary>
    public enum AssociateSkillType
    {
        conditionDetail,
        prob,
        value,
        valuePercent,
        durationTime,
        pushForce
    }

    public Equipment() { }

    /// <summary>
    /// The float overload of Random.Range includes both ends, so a stat with min 5 and max 10 can
    /// roll any value from 5 to 10.
    /// </summary>
    public void MakeEquipment(EquipmentData data)
    {
        this.equipment_id = data.id;
        this.str_name = data.str_name;
        this.str_desc = data.str_desc;
        this.icon_resource = data.icon_resource;
        this.part_type = data.part_type;
        this.tier = data.tier;
        this.hp = Random.Range(data.hp_min, data.hp_max);
        this.hp_percent = Random.Range(data.hp_percent_min, data.hp_percent_max);
        this.ad = Random.Range(data.ad_min, data.ad_max);
        this.ad_percent = Random.Range(data.ad_percent_min, data.ad_percent_max);
        this.ap = Random.Range(data.ap_min, data.ap_max);
        this.ap_percent = Random.Range(data.ap_percent_min, data.ap_percent_max);
        this.p_def = Random.Range(data.p_def_min, data.p_def_max);
        this.p_def_percent = Random.Range(data.p_def_percent_min, data.p_def_percent_max);
        this.m_def = Random.Range(data.m_def_min, data.m_def_max);
        this.m_def_percent = Random.Range(data.m_def_percent_min, data.m_def_percent_max);
        this.atkspd = Random.Range(data.atkspd_min, data.atkspd_max);
        this.atkspd_percent = Random.Range(data.atkspd_percent_min, data.atkspd_percent_max);
        this.crit_prob = Random.Range(data.crit_prob_min, data.crit_prob_max);
        this.crit_prob_percent = Random.Range(data.crit_prob_percent_min, data.crit_prob_percent_max);
        this.crit_dmg = Random.Range(data.crit_dmg_min, data.crit_dmg_max);
        this.crit_dmg_percent = Random.Range(data.crit_dmg_percent_min, data.crit_dmg_percent_max);
        // The integer overload of Random.Range excludes its maximum, hence the + 1: min 1 and max
        // 3 yields 1, 2 or 3.
        this.skill_count = Random.Range(data.skill_count_min, data.skill_count_max + 1);
        this.associateSkill = data.associateSkill;
        this.associateSkillType = new AssociateSkillType[data.associateSkillType.Length];
        for (int i = 0; i < data.associateSkillType.Length; i++)
        {
            this.associateSkillType[i] = (AssociateSkillType)System.Enum.Parse(typeof(AssociateSkillType), data.associateSkillType[i]);
        }
        // The value arrays are shared with the table entry by reference, not copied.
        this.associateSkillValue = data.associateSkillValue;
        this.associateSkillValuePercent = data.associateSkillValuePercent;
        // Saving happens inside the roll, so every call to MakeEquipment records a new possession.
        SingletonComponent<EquipmentDataController>.Instance.SaveFirstPossessEquipment(this);
    }

    /// <summary>
    /// Takes the stored base rolls and the grade. Every float stat is multiplied by the growth
    /// factor raised to the grade, so grade 0 leaves the rolls unchanged (factor^0 = 1) and grade 2
    /// multiplies them by the factor squared.
    /// </summary>
    public void SetEquipment(int id, int grade, string equipment_id, float hp, float hp_percent,
        float ad, float ad_percent, float ap, float ap_percent, float p_def, float p_def_percent,
        float m_def, float m_def_percent, float atkspd, float atkspd_percent, float crit_prob,
        float crit_prob_percent, float crit_dmg, float crit_dmg_percent, int skill_count)
    {
        this.id = id;
        this.grade = grade;
        this.equipment_id = equipment_id;
        this.hp = hp * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.hp_percent = hp_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.ad = ad * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.ad_percent = ad_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.ap = ap * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.ap_percent = ap_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.p_def = p_def * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.p_def_percent = p_def_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.m_def = m_def * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.m_def_percent = m_def_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.atkspd = atkspd * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.atkspd_percent = atkspd_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.crit_prob = crit_prob * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.crit_prob_percent = crit_prob_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.crit_dmg = crit_dmg * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        this.crit_dmg_percent = crit_dmg_percent * Mathf.Pow(ConstantData.equipmentIncreaseStatPerGrade, grade);
        // Skill count is not scaled by grade.
        this.skill_count = skill_count;
        // Text, icon, part, tier and skill data come from the table rather than the stored values,
        // so table edits take effect when items are rebuilt.
        this.str_name = LoadEquipmentData.instance.dicEquipments[equipment_id].str_name;
        this.str_desc = LoadEquipmentData.instance.dicEquipments[equipment_id].str_desc;
        this.icon_resource = LoadEquipmentData.instance.dicEquipments[equipment_id].icon_resource;
        this.part_type = LoadEquipmentData.instance.dicEquipments[equipment_id].part_type;
        this.tier = LoadEquipmentData.instance.dicEquipments[equipment_id].tier;
        this.associateSkill = LoadEquipmentData.instance.dicEquipments[equipment_id].associateSkill;
        this.associateSkillType = new AssociateSkillType[LoadEquipmentData.instance.dicEquipments[equipment_id].associateSkillType.Length];
        for (int i = 0; i < this.associateSkillType.Length; i++)
        {
            this.associateSkillType[i] = (AssociateSkillType)System.Enum.Parse(typeof(AssociateSkillType),LoadEquipmentData.instance.dicEquipments[equipment_id].associateSkillType[i]);
        }
        this.associateSkillValue = LoadEquipmentData.instance.dicEquipments[equipment_id].associateSkillValue;
        this.associateSkillValuePercent = LoadEquipmentData.instance.dicEquipments[equipment_id].associateSkillValuePercent;
        // The controller reports the saved equip state as an integer; 1 means equipped and any
        // other value means not equipped.
        if (SingletonComponent<EquipmentDataController>.Instance.LoadPossessEquipmentEquip(this) == 1)
        {
            this.isEquip = true;
        }
        else
        {
            this.isEquip = false;
        }
    }
}
