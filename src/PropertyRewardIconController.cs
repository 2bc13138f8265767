/*
 * Shows one reward in a reward list. SetRewardIcon parses the reward's target string into the
 * nested Type enum. For currencies it shows the property icon and localized name. For equipment
 * and skills it looks the item up by target_id and shows its icon, tier or condition frame, and
 * localized name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyRewardIconController : MonoBehaviour
{
    private GameObject rewardIcon;
    public Image rewardImage;
    public Image slot;

    public Text valueName;
    public Text valueText;

    private Type type;

    /// <summary>
    /// 해당 아이템 보상을 설정해주는 함수. 보상의 종류와 갯수를 판단해서 아이콘과 갯수를 보여준다
    /// </summary>
    public void SetRewardIcon(RewardData data)
    {
        rewardIcon = gameObject;

        // Enum.Parse is case-sensitive here and throws on any target that is not exactly a Type
        // member name, such as "Gold".
        type = (Type)System.Enum.Parse(typeof(Type), data.target);

        switch (type)
        {
            case Type.gold:
                // Currency sprites are loaded by the enum name itself, so the sprite files must be
                // named gold, crystal, dungeon_ticket and magicite.
                rewardImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + type.ToString());
                // Gold, crystal and magicite are resized to 80 by 80; dungeon_ticket keeps
                // whatever size it already has.
                rewardImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
                valueName.text = LoadStringData.instance.LoadStringDataFromXML("gold");
                valueText.text = "X " + data.amount.ToString();
                break;
            case Type.crystal:
                rewardImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + type.ToString());
                rewardImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
                valueName.text = LoadStringData.instance.LoadStringDataFromXML("crystal");
                valueText.text = "X " + data.amount.ToString();
                break;
            case Type.dungeon_ticket:
                rewardImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + type.ToString());
                valueName.text = LoadStringData.instance.LoadStringDataFromXML("dungeon_ticket");
                valueText.text = "X " + data.amount.ToString();
                break;
            case Type.magicite:
                rewardImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + type.ToString());
                rewardImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
                valueName.text = LoadStringData.instance.LoadStringDataFromXML("magicite");
                valueText.text = "X " + data.amount.ToString();
                break;
            case Type.equipment:
                rewardImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + LoadEquipmentData.instance.dicEquipments[data.target_id].icon_resource);

                var slotLevel = LoadEquipmentData.instance.dicEquipments[data.target_id].tier;
                // Equipment uses its tier for the slot frame, following the same path scheme as
                // the shop icons.
                slot.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + slotLevel);
                var equipmentName = LoadStringData.instance.LoadStringDataFromXML(LoadEquipmentData.instance.dicEquipments[data.target_id].str_name);

                valueName.text = equipmentName;
                valueText.text = "X " + data.amount.ToString();
                break;
            // Skills set no amount text, so valueText keeps whatever it showed before.
            case Type.skill:

                rewardImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + LoadSkillData.instance.dicSkills[data.target_id].iconResource);
                var skillCondition = LoadSkillData.instance.dicSkills[data.target_id].condition;
                slot.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + skillCondition);
                var skillName = LoadStringData.instance.LoadStringDataFromXML(LoadSkillData.instance.dicSkills[data.target_id].str_name);
                valueName.text = skillName;

                break;
        }

    }

    /// <summary>
    /// Member names must match the target strings in RewardData exactly, since they are parsed by
    /// name.
    /// </summary>
    public enum Type
    {
        gold,
        crystal,
        magicite,
        dungeon_ticket,
        equipment,
        skill
    }


    public delegate void ConfirmOrder();
}
