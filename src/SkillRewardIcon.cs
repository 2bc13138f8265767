/*
 * Shows a skill reward from its id: icon, condition frame and localized name, all read from the
 * LoadSkillData table, so the id must be a key of dicSkills.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillRewardIcon : MonoBehaviour {

    public Image iconImage;
    public Image slotImage;
    public Text skillName;

    public void SetSkillRewardIcon(string id)
    {
        var iconResource = LoadSkillData.instance.dicSkills[id].iconResource;
        var slotResource = LoadSkillData.instance.dicSkills[id].condition;
        var skillStrName = LoadSkillData.instance.dicSkills[id].str_name;

        iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + iconResource);
        slotImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + slotResource);
        skillName.text = LoadStringData.instance.LoadStringDataFromXML(skillStrName);
    }


}
