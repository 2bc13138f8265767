/*
 * Draws one skill in a skill list from its id. Frame and icon come from LoadSkillData, and the
 * icon is tinted while the skill is still locked. A ribbon shows when the current hero has the
 * skill equipped, and a condition badge shows once it is unlocked. The label shows its skillPoint
 * value, and clicking opens the skill detail popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIconController : MonoBehaviour {

    private string id;

    private int level;
    public Image slot;
    public Image skillImg;
    public Color lockedSkillImgColor;
    public Button skillDetailPopup;
    public GameObject equippedRibbon;
    public Image conditionIcon;
    public Text skillPointText;

    public void SetSkillIcon(string skillId)
    {
        // Stored first because every helper below reads the id field.
        id = skillId;

        SetSlot();
        SetSkillImage();
        SetSkillDetailPopup();
        SetEquippedRibbon();
        SetConditionIcon();
        SetSkillLockedIcon();
        skillPointText.text = LoadSkillData.instance.dicSkills[id].skillPoint.ToString();
    }

    // slot icon을 설정해준다.
    private void SetSlot()
    {
       var skillCondition = LoadSkillData.instance.dicSkills[id].condition;
       slot.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + skillCondition);
    }

    //스킬 이미지 변경
    private void SetSkillImage()
    {
            skillImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + LoadSkillData.instance.dicSkills[id].iconResource);
    }

    // 스킬이 해금되지 않은 경우 아이콘 색을 바꿔줌
    private void SetSkillLockedIcon()
    {
        var isUnlocked = SkillDataController.Instance.LoadSkillUnlockInfo(id);

        if (isUnlocked == false)
        {
            skillImg.color = lockedSkillImgColor;
        }
        else
        {
            skillImg.color = new Color(255, 255, 255, 255);
        }

    }

    // 해당 스킬이 장착된 경우 리본 아이콘 켜진다.
    private void SetEquippedRibbon()
    {
        var currentHero = DataController.Instance.LoadCurrentParticipateHero();

        // Cleared first so a reused icon does not keep the ribbon from a previous skill; any equip
        // slot holding this id turns it back on.
        equippedRibbon.SetActive(false);

        for (int i = 0; i < ConstantData.equipSkillCount; i++)
        {
            if (SkillDataController.Instance.LoadEquipSkill(currentHero, i) == id)
            {
                equippedRibbon.SetActive(true);
            }
        }
    }

    private void SetConditionIcon()
    {
        var isUnlocked = SkillDataController.Instance.LoadSkillUnlockInfo(id);

        if (isUnlocked == true)
        {
            conditionIcon.gameObject.SetActive(true);
            // Expects a child named Image under the badge object.
            conditionIcon.gameObject.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Condition/" + LoadSkillData.instance.dicSkills[id].condition);
            return;
        }

        conditionIcon.gameObject.SetActive(false);
    }



    private void SetSkillDetailPopup()
    {
        skillDetailPopup.onClick.RemoveAllListeners();
        skillDetailPopup.onClick.AddListener(() =>
        {
            // The lambda reads the id field at click time, so it opens whichever skill was most
            // recently set on this icon.
            PopupManager.instance.OpenSkillDetailPopup(id);
        });
    }

}
