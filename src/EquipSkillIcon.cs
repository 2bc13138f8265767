/*
 * Drives one skill slot of the current hero's loadout, identified by equipSkillNumber, in the
 * skill tab. SetEquipSkillIcon reads the slot's saved skill id, draws either the equipped skill
 * with its point cost and condition icon or the empty look, records the slot state and then
 * rebinds the button to match. In equip mode, a click places SkillTapManager's chosen skill into
 * the slot if the loadout's total skill points stay within the maximum. Outside equip mode, an
 * equipped slot opens its detail popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipSkillIcon : MonoBehaviour
{
    public int equipSkillNumber;
    public Button equipSkillBtn;
    public Image slotImg;
    public Image iconImg;
    public GameObject plusImg;
    public Image conditionIcon;

    private int skillPoint;
    public Text skillPointText;
    private enum ButtonState
    {
        empty,
        equipped
    }
    public GameObject emptySkillArrow;

    [HideInInspector]
    public bool isLocked;

    ButtonState buttonState;

    public bool CheckEquipSkillEmpty()
    {
        int currentParticipateHeroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();

        // The saved value "empty" marks an unused slot; any other value is treated as a skill id.
        if (SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(currentParticipateHeroId, equipSkillNumber) == "empty")
            return true;
        else
            return false;
    }

    public void SetEquipSkillIcon()
    {
        int currentParticipateHeroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
        if (!CheckEquipSkillEmpty())
        {
            emptySkillArrow.SetActive(false);
            string equipSkillId = SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(currentParticipateHeroId, equipSkillNumber); //SkillDataController에서 해당 영웅의 해당 스킬 번호의 명을 가져옴
            iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + LoadSkillData.instance.dicSkills[equipSkillId].iconResource);
            iconImg.color = new Color(255, 255, 255, 255);
            slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + LoadSkillData.instance.dicSkills[equipSkillId].condition);
            skillPointText.gameObject.SetActive(true);

            skillPoint = LoadSkillData.instance.dicSkills[equipSkillId].skillPoint;
            skillPointText.text = skillPoint.ToString();

            //컨디션 아이콘 세팅
            conditionIcon.gameObject.SetActive(true);
            // The condition sprite goes on a child object named Image under conditionIcon, not on
            // conditionIcon itself.
            conditionIcon.gameObject.transform.Find("Image").GetComponent<Image>().sprite =  Resources.Load<Sprite>("Sprites/Icons/Skill/Condition/" + LoadSkillData.instance.dicSkills[equipSkillId].condition);

            //버튼 세팅
            buttonState = ButtonState.equipped;
        }
        else
        {
            emptySkillArrow.SetActive(true);
            
            iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/Bg/empty");
            slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/empty");
            skillPointText.gameObject.SetActive(false);
            conditionIcon.gameObject.SetActive(false);
            buttonState = ButtonState.empty;
        }
        // Runs after buttonState is set in either branch, so the click handler matches what the
        // slot now shows.
        SetEquipSkillButton();
    }

    /// <summary>
    /// 현재의 상태로 버튼 셋업(셋아이콘할때 매번 호출) => 리스너 제거 후 추가
    /// </summary>
    public void SetEquipSkillButton()
    {
        // Removing first keeps a single handler per slot, even though this runs on every refresh.
        equipSkillBtn.onClick.RemoveAllListeners();
        switch (buttonState)
        {
            case ButtonState.empty:
                equipSkillBtn.onClick.AddListener(() =>
                    SetButtonClickButtonStateEmpty());
                break;
            case ButtonState.equipped:
                equipSkillBtn.onClick.AddListener(() =>
                    SetButtonClickButtonStateEquipped());
                break;
        }
    }

    public void SetButtonClickButtonStateEquipped()
    {
        int currentParticipateHeroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
        string currentEquipSkillId = SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(currentParticipateHeroId, equipSkillNumber); //SkillDataController에서 해당 영웅의 해당 스킬 번호의 명을 가져옴
        string chosenSkillId = SkillTapManager.instance.currentChooseEquipSkillId;
        // Read before the mode check, so the current slot's id must exist in dicSkills even when
        // only the popup is opened.
        int beforeSkillPoint = LoadSkillData.instance.dicSkills[currentEquipSkillId].skillPoint;

        if (SkillTapManager.instance.isEquipSkillMode)
        {
            int choiceSkillPoint = LoadSkillData.instance.dicSkills[chosenSkillId].skillPoint;
            // Swapping frees the old skill's points: with 7 of 10 used, replacing a 3-point skill
            // with a 5-point one gives 7 + 5 - 3 = 9, which fits, while a 7-point one would give
            // 11 and be refused.
            if (SkillTapManager.instance.currentSkillPoint + choiceSkillPoint - beforeSkillPoint <= SkillTapManager.instance.maxSkillPoint)
            {
                // The total is updated before the save and the tab refresh, and this slot redraws
                // last from the newly saved id.
                SkillTapManager.instance.currentSkillPoint = SkillTapManager.instance.currentSkillPoint + choiceSkillPoint - beforeSkillPoint;
                EquipSkill();
                SkillTapManager.instance.OpenSkillTap();
                SkillTapManager.instance.CloseEquipSkillMode();
                SetEquipSkillIcon();
            }
            else
            {
                PopupManager.instance.CautionBar("not_enough_max_skill_point");
            }
        }
        else
        {
            PopupManager.instance.OpenSkillDetailPopup(currentEquipSkillId);
        }
    }
    
    //장착칸 버튼 상태일때 1회 사용
    public void SetButtonClickButtonStateEmpty()
    {
        // Outside equip mode, a click on an empty slot does nothing.
        if (SkillTapManager.instance.isEquipSkillMode)
        {
            string chosenSkillId = SkillTapManager.instance.currentChooseEquipSkillId;
            int choiceSkillPoint = LoadSkillData.instance.dicSkills[chosenSkillId].skillPoint;

            // Nothing is freed here, so the chosen cost is simply added: 8 used plus a 3-point
            // skill against a maximum of 10 is refused.
            if (SkillTapManager.instance.currentSkillPoint + choiceSkillPoint <= SkillTapManager.instance.maxSkillPoint)
            {
                SkillTapManager.instance.currentSkillPoint += choiceSkillPoint;
                EquipSkill();
                SkillTapManager.instance.OpenSkillTap();
                SkillTapManager.instance.CloseEquipSkillMode();
                SetEquipSkillIcon();
            }
            else
            {
                PopupManager.instance.CautionBar("not_enough_max_skill_point");
            }
        }
    }

    /// <summary>
    /// Saves whatever skill is currently chosen in SkillTapManager into this slot for the
    /// participating hero; callers do the point check beforehand.
    /// </summary>
    public void EquipSkill()
    {
        int currentParticipateHeroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
        string currentEquipSkillId = SkillTapManager.instance.currentChooseEquipSkillId;
        SingletonComponent<SkillDataController>.Instance.SaveEquipSkill(currentParticipateHeroId, equipSkillNumber, currentEquipSkillId);
    }
}
