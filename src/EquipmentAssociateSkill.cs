/*
 * Gathers an equipment's associate-skill id, types, values and percent values in one object; the
 * arrays are shared with the equipment, not copied.
 */
using UnityEngine;

public class EquipmentAssociateSkill
{
    public string id;
    public Equipment.AssociateSkillType[] type;
    public float[] value;
    public float[] valuePercent;

    public EquipmentAssociateSkill() { }

    public void SetEquipmentAssociateSkill(Equipment data)
    {
        id = data.associateSkill;
        type = data.associateSkillType;
        value = data.associateSkillValue;
        valuePercent = data.associateSkillValuePercent;
    }
}
