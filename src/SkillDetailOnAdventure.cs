using UnityEngine;
using UnityEngine.UI;

public class SkillDetailOnAdventure : MonoBehaviour
{
    public Text skillName;
    public Image slotImg;
    public Image iconImg;
    public Text skillDesc;
    public Text skillConditionDesc;
    public Text skillPointDesc;

    public void SetSkillDetailOnAdventure(string id)
    {
        string str_name = LoadSkillData.instance.dicSkills[id].str_name;
        string str_desc = LoadSkillData.instance.dicSkills[id].str_desc;
        string str_iconResource = LoadSkillData.instance.dicSkills[id].iconResource;
        string condition = LoadSkillData.instance.dicSkills[id].condition;

        skillName.text = LoadStringData.instance.LoadStringDataFromXML(str_name);
        switch (LoadSkillData.instance.dicSkills[id].condition)
        {
            case "passive":
                skillConditionDesc.text = LoadStringData.instance.LoadStringDataFromXML("passive");
                break;
            case "time":
                skillConditionDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_condition_time"), LoadSkillData.instance.dicSkills[id].conditionDetail);
                break;
            case "attackCount":
                skillConditionDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_condition_attack_count"), LoadSkillData.instance.dicSkills[id].conditionDetail);
                break;
            case "attackedCount":
                skillConditionDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_condition_attacked_count"), LoadSkillData.instance.dicSkills[id].conditionDetail);
                break;
        }
        skillPointDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_point"), LoadSkillData.instance.dicSkills[id].skillPoint);
        skillDesc.text = LoadStringData.instance.LoadStringDataFromXML(str_desc);
        iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + str_iconResource);
        slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + condition);
    }
}
