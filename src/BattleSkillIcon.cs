/*
 * Binds one battle skill button to a Skill object taken from a SkillController by matching the id
 * field, and keeps its look in step with that skill. SetSkill must run first: it picks the skill
 * and loads the icon and slot sprites from LoadSkillData, and Update then reads that skill every
 * frame. ChangeAutoUse rebinds the button, so a tap either queues the skill or opens its detail
 * popup, and the isUsed flag spaces out repeated taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleSkillIcon : MonoBehaviour
{
    //Skill ID
    public string id;
    //BattleSkillIcon
    public Image skillImage; // 스킬 이미지
    public Color skillImageColorOnCooldown;// cooldown 이미지 색상
    public Image slotImage; // 슬롯 이미지
    public Image conditionIcon; // 조건 아이콘
    public Text cooldownText; // 쿨다운 텍스트
    public Image cooldownStencil; // 쿨다운 이미지
    public Button button;
    //init
    Skill skill; // 기본 스킬 SO 데이터
    /// <summary>
    /// Stays true for 0.5 seconds after a tap queues the skill; a tap during that window falls
    /// through to the detail popup instead.
    /// </summary>
    bool isUsed; // 연속 사용 방지용

    public void SetSkill(SkillController skillController)
    {
        isUsed = false;
        // Scans the whole list without stopping, so with duplicate ids the last match wins; with
        // no match the skill field keeps its previous value.
        for (int i = 0; i < skillController.skillList.Count; i++)
        {
            if (skillController.skillList[i].id == id)
            {
                skill = skillController.skillList[i];
            }
        }
        SetBattleSkillIcon();
    }
    /// <summary>
    /// 자신의 skill의 ID를 받아, 대입하여 스킬의 이미지, 색상 및 조건 표시
    /// </summary>
    void SetBattleSkillIcon()
    {
        skillImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + LoadSkillData.instance.dicSkills[id].iconResource);
        slotImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + LoadSkillData.instance.dicSkills[id].condition);
    }
    /// <summary>
    /// 오토 모드 on시 실행, procMethod 설정 및 버튼 리스너 변경
    /// </summary>
    public void ChangeAutoUse(bool isAutoUse)
    {
        skill.isAutoUse = isAutoUse;
        skill.UseSkillIfAutoUseTrue();
        // Clearing first leaves a single handler from this method, whichever mode was set before.
        button.onClick.RemoveAllListeners();

        if (isAutoUse)
        {
            button.onClick.AddListener(() =>OpenSkillDetailPopup());
        }
        else
        {
            button.onClick.AddListener(() => StartCoroutine(UseSkill()));
        }
    }
    IEnumerator UseSkill()
    {
        // isWaiting true means the skill is ready; the skill is queued on the controller, and
        // further taps are held off until the wait ends.
        if (skill.isWaiting && !isUsed)
        {
            skill.AddUseSkillListSkillController();
            isUsed = true;
            yield return new WaitForSeconds(0.5f);
            isUsed = false;
        }
        else
        {
            OpenSkillDetailPopup();
        }
    }

    void OpenSkillDetailPopup()
    {
        PopupManager.instance.OpenSkillDetailPopupOnAdventure(id);
    }
    /// <summary>
    /// 스킬이 준비되지 않았을 때는 쿨타임을 표시, 준비되면 텍스트를 숨기고 스킬 이미지의 색상 수정
    /// </summary>
    void Update()
    {
        // The stencil fill is the timer divided by conditionDetail, so a timer of 3 against a
        // condition of 10 gives 0.3. Both count conditions read the same attack-count timer,
        // passive hides the text, and any other condition leaves the previous text showing.
        if (!skill.isWaiting)
        {
            //혹시 몰라 넣는 코드
            skillImage.color = skillImageColorOnCooldown;
            cooldownText.gameObject.SetActive(true);
            switch (skill.condition)
            {
                case Skill.Condition.passive:
                    skillImage.color = new Color(255f, 255f, 255f, 255f);
                    cooldownText.gameObject.SetActive(false);
                    break;

                case Skill.Condition.attackCount:
                    cooldownText.text = FloatToString.GetN0(skill.conditionDetailAttackCountTimer);
                    cooldownStencil.fillAmount = skill.conditionDetailAttackCountTimer / skill.conditionDetail;
                    break;

                case Skill.Condition.attackedCount:
                    cooldownText.text = FloatToString.GetN0(skill.conditionDetailAttackCountTimer);
                    cooldownStencil.fillAmount = skill.conditionDetailAttackCountTimer / skill.conditionDetail;
                    break;

                case Skill.Condition.time:
                    cooldownText.text = FloatToString.GetN0(skill.conditionDetailTimeTimer);
                    cooldownStencil.fillAmount = skill.conditionDetailTimeTimer / skill.conditionDetail;
                    break;

                default:
                    break;
            }
        }
        else
        {
            //default
            skillImage.color = new Color(255f, 255f, 255f, 255f);
            cooldownText.gameObject.SetActive(false);
            cooldownStencil.fillAmount = 0;
        }
    }
}
