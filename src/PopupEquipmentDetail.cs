/*
 * Fills an equipment detail popup from one Equipment record: icon, slot frame and background
 * sprites loaded from Resources, the localized name with its grade, the tier text, a packed list
 * of stat rows and an optional associated-skill panel. SetPopupEquipmentDetail must run first,
 * because it stores the record in the data field that SetEquipmentStat and the three click
 * handlers read. Each call also rewires the equip, upgrade and sell buttons. Equip/unequip goes
 * through EquipmentController and then refreshes EquipmentTapManager. Upgrade and sell search the
 * upgrade table by tier and grade and open a further popup through PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupEquipmentDetail : MonoBehaviour
{
    public Image equipmentIconImg;
    public Image equipmentSlotBg;
    public Image equipmentSlotFrame;
    public Text equipmentNameAndGradeText;
    public Text equipmentTierText;
    /// <summary>
    /// Stat rows filled from index 0 upward by SetEquipmentStat. Each row's own Text holds the
    /// label and a child named "Value" holds the number. The array must have at least as many
    /// entries as the record has shown stats, or indexing runs past its end.
    /// </summary>
    public Text[] equipmentStatText;

    public GameObject associateSkillPanel;
    public Image associateSkillIconImg;
    public Image associateSkillSlotImg;
    public Text associateSkillName;
    /// <summary>
    /// One line per entry of data.associateSkillType. Lines beyond that count are disabled, and the
    /// array must not be shorter than associateSkillType.
    /// </summary>
    public Text[] associateSkillDesc;
    public Button equipUnequipButton;
    public Text equipUnequipButtonText;
    public Button upgradeButton;
    public Text upgradeButtonText;
    public Button sellButton;
    public Text sellButtonText;

    /// <summary>
    /// Record from the last SetPopupEquipmentDetail call. It is null before the first call, so
    /// SetEquipmentStat and the click handlers depend on that call having happened.
    /// </summary>
    private Equipment data;



    /// <summary>
    /// Fills every part of the popup from the given record, then rebinds the buttons. It can be
    /// called again on the same popup for another record.
    /// </summary>
    public void SetPopupEquipmentDetail(Equipment data)
    {
        this.data = data;
        // The icon path uses icon_resource, while the frame and background paths use the tier
        // string. So one tier value also selects both slot sprites.
        equipmentIconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + data.icon_resource);
        equipmentSlotFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + data.tier);
        equipmentSlotBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/" + data.tier);
        // The name key is localized, then " +" and the grade are appended, so grade 3 shows as the
        // localized name followed by " +3".
        equipmentNameAndGradeText.text = LoadStringData.instance.LoadStringDataFromXML(data.str_name) + " +" + data.grade;
        equipmentTierText.text = LoadStringData.instance.LoadStringDataFromXML(data.tier);

        // Must come after the assignment above, since SetEquipmentStat reads the data field rather
        // than taking a parameter.
        SetEquipmentStat();

        // Only an exact empty string hides the panel. Any other value, null included, takes the
        // else branch and is used as a key into dicSkills.
        if (data.associateSkill == string.Empty)
        {
            associateSkillPanel.SetActive(false);
            for (int i = 0; i < associateSkillDesc.Length; i++)
                associateSkillDesc[i].enabled = false;
        }

        else
        {
            associateSkillPanel.SetActive(true);

            for (int i = 0; i < associateSkillDesc.Length; i++)
            {
                if (i < data.associateSkillType.Length)
                {
                    associateSkillDesc[i].enabled = true;
                }
                else
                    associateSkillDesc[i].enabled = false;
            }
            // The same dicSkills entry gives the icon sprite by iconResource and the slot sprite
            // by its condition string, so the slot art follows the skill's trigger condition.
            associateSkillIconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + LoadSkillData.instance.dicSkills[data.associateSkill].iconResource);
            associateSkillSlotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + LoadSkillData.instance.dicSkills[data.associateSkill].condition);
            associateSkillName.text = LoadStringData.instance.LoadStringDataFromXML(LoadSkillData.instance.dicSkills[data.associateSkill].str_name);

            // Entry i reads associateSkillValue[i] and associateSkillValuePercent[i], so both
            // arrays need at least as many entries as associateSkillType.
            for (int i = 0; i < data.associateSkillType.Length; i++)
            {
                switch (data.associateSkillType[i])
                {
                    // The label depends on the skill's condition: "time" and "attackCount" each
                    // have their own string. For any other condition, this entry's line keeps
                    // whatever text it already had.
                    case Equipment.AssociateSkillType.conditionDetail:
                        if (LoadSkillData.instance.dicSkills[data.associateSkill].condition == "time")
                        {
                            // A negative value prints " -" and its absolute value, and a positive
                            // one prints " +". Zero writes nothing. The percent check that follows
                            // runs regardless, so a nonzero percent overwrites the flat text. For
                            // example, value 2 and percent -10 ends as the label, " -", GetN1 of
                            // 10 and "%". If both are zero, the line keeps its earlier text.
                            if (data.associateSkillValue[i] < 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_time") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));
                            else if (data.associateSkillValue[i] > 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_time") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));

                            if (data.associateSkillValuePercent[i] < 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_time") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";
                            else if (data.associateSkillValuePercent[i] > 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_time") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";

                        }

                        else if (LoadSkillData.instance.dicSkills[data.associateSkill].condition == "attackCount")
                        {
                            // Same sign and overwrite rule as the time branch, with the
                            // attack-count label. The percent result wins whenever it is nonzero.
                            if (data.associateSkillValue[i] < 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_attack_count") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));
                            else if (data.associateSkillValue[i] > 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_attack_count") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));

                            if (data.associateSkillValuePercent[i] < 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_attack_count") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";
                            else if (data.associateSkillValuePercent[i] > 0)
                                associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_attack_count") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";
                        }

                        break;

                    // The value and valuePercent cases share the power label and identical logic.
                    // The type does not pick flat or percent: both fields are checked and a
                    // nonzero percent always wins.
                    case Equipment.AssociateSkillType.value:
                        if (data.associateSkillValue[i] < 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));
                        else if (data.associateSkillValue[i] > 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));

                        if (data.associateSkillValuePercent[i] < 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";
                        else if (data.associateSkillValuePercent[i] > 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";

                        break;

                    // Same as the value case. A flat-only entry of this type still prints without
                    // "%".
                    case Equipment.AssociateSkillType.valuePercent:
                        if (data.associateSkillValue[i] < 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));
                        else if (data.associateSkillValue[i] > 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));

                        if (data.associateSkillValuePercent[i] < 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";
                        else if (data.associateSkillValuePercent[i] > 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_power") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";


                        break;

                    // Duration label with the same rule. A flat value prints without "%", a
                    // nonzero percent replaces it with a "%" suffix.
                    case Equipment.AssociateSkillType.durationTime:
                        if (data.associateSkillValue[i] < 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_duration") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));
                        else if (data.associateSkillValue[i] > 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_duration") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValue[i]));

                        if (data.associateSkillValuePercent[i] < 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_duration") + " -" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";
                        else if (data.associateSkillValuePercent[i] > 0)
                            associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML("str_desc_associate_skill_duration") + " +" + FloatToString.GetN1(Mathf.Abs(data.associateSkillValuePercent[i])) + "%";

                        break;
                }
            }

        }

        // The button caption follows the current isEquip flag. ClickEquipUnequipButton checks the
        // same flag to decide the action.
        if (!data.isEquip)
        {
            equipUnequipButtonText.text = LoadStringData.instance.LoadStringDataFromXML("equip");
        }

        else
        {
            equipUnequipButtonText.text = LoadStringData.instance.LoadStringDataFromXML("unequip");
        }
        upgradeButtonText.text = LoadStringData.instance.LoadStringDataFromXML("upgrade");
        sellButtonText.text = LoadStringData.instance.LoadStringDataFromXML("sell");



        // Clearing before adding keeps one runtime listener per button across repeated calls. The
        // lambdas call methods that read the data field at click time, so they act on the latest
        // record.
        equipUnequipButton.onClick.RemoveAllListeners();
        equipUnequipButton.onClick.AddListener(() =>
        {
            ClickEquipUnequipButton();
        });
        upgradeButton.onClick.RemoveAllListeners();
        upgradeButton.onClick.AddListener(() =>
        {
            ClickUpgradeButton();
        });
        sellButton.onClick.RemoveAllListeners();
        sellButton.onClick.AddListener(() =>
        {
            ClickSellButton();
        });
    }

    /// <summary>
    /// Hides every row, then walks the stats in fixed order: hp, ad, ap, p_def, m_def, atkspd,
    /// crit_prob, crit_dmg, each flat then percent, ending with skill_count. Each positive stat
    /// takes the next free row, so rows stay packed with no gaps. Flat and percent stats share one
    /// label and differ only by the "%" suffix. For example, hp 0, hp_percent 5 and ad 30 give row
    /// 0 "hp" with "+", GetN1 of 5 and "%", and row 1 "ad" with "+" and GetN0 of 30.
    /// </summary>
    public void SetEquipmentStat()
    {
        for (int i = 0; i < equipmentStatText.Length; i++)
            equipmentStatText[i].gameObject.SetActive(false);

        int statCount = 0;
        if (data.hp > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("hp");
            // Each row needs a direct child named "Value" with a Text component; Find returns null
            // otherwise. Flat hp, ad and ap use GetN0, while the other stats use GetN1.
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN0(data.hp);
            statCount++;
        }

        if (data.hp_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("hp");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.hp_percent) + "%";
            statCount++;
        }

        if (data.ad > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("ad");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN0(data.ad);
            statCount++;
        }

        if (data.ad_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("ad");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.ad_percent) + "%";
            statCount++;
        }

        if (data.ap > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("ap");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN0(data.ap);
            statCount++;
        }

        if (data.ap_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("ap");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.ap_percent) + "%";
            statCount++;
        }

        // Flat p_def is shown with a "%" suffix, unlike flat m_def and atkspd below. Flat
        // crit_prob and crit_dmg also get "%".
        if (data.p_def > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("p_def");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.p_def) + "%";
            statCount++;
        }

        if (data.p_def_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("p_def");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.p_def_percent) + "%";
            statCount++;
        }

        if (data.m_def > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("m_def");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.m_def);
            statCount++;
        }

        if (data.m_def_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("m_def");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.m_def_percent) + "%";
            statCount++;
        }

        if (data.atkspd > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("atkspd");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.atkspd);
            statCount++;
        }

        if (data.atkspd_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("atkspd");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.atkspd_percent) + "%";
            statCount++;
        }

        if (data.crit_prob > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("crit_prob");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.crit_prob) + "%";
            statCount++;
        }

        if (data.crit_prob_percent > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("crit_prob");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.crit_prob_percent) + "%";
            statCount++;
        }

        if (data.crit_dmg > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("crit_dmg");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.crit_dmg) + "%";
            statCount++;
        }

        // This stat uses a 0.01 threshold instead of 0. A crit_dmg_percent of 0.005 is not shown,
        // while 0.02 takes a row.
        if (data.crit_dmg_percent > 0.01f)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("crit_dmg");
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + FloatToString.GetN1(data.crit_dmg_percent) + "%";
            statCount++;
        }

        if (data.skill_count > 0)
        {
            equipmentStatText[statCount].gameObject.SetActive(true);
            equipmentStatText[statCount].text = LoadStringData.instance.LoadStringDataFromXML("skill_count");
            // The integer is concatenated directly, without any FloatToString formatting.
            equipmentStatText[statCount].transform.Find("Value").GetComponent<Text>().text = "+" + data.skill_count;
            statCount++;
        }
    }

    /// <summary>
    /// Chooses equip or unequip from isEquip. The else-if is the exact complement of the first
    /// test. Afterwards it refreshes the participating hero's equipment, the hero status values and
    /// the possessed list through EquipmentTapManager, then calls BackKeyManager.UseBackKey.
    /// </summary>
    public void ClickEquipUnequipButton()
    {
        if (!data.isEquip)
        {
            EquipmentController.instance.EquipEquipment(data);
        }

        else if (data.isEquip)
        {
            EquipmentController.instance.UnequipEquipment(data);
        }
        EquipmentTapManager.instance.SetCurrentParticipateHeroEquipments();
        EquipmentTapManager.instance.SetHeroStatusValue();
        EquipmentTapManager.instance.SetPossessEquipments();
        BackKeyManager.instance.UseBackKey();
    }

    /// <summary>
    /// Scans every upgrade entry for one with the same tier and a grade one higher than the item's.
    /// A grade 3 item matches the grade 4 entry of its tier. The loop does not stop at the first
    /// match, so each match opens a popup. With no match, the "already_max_grade" caution bar is
    /// shown instead.
    /// </summary>
    public void ClickUpgradeButton()
    {
        bool isGradeMax = true;
        foreach (var upgradeEntry in LoadEquipmentUpgradeData.instance.dicData)
        {
            if (upgradeEntry.Value.tier == this.data.tier)
            {
                if (upgradeEntry.Value.grade - 1 == this.data.grade)
                {
                    PopupManager.instance.OpenEquipmentUpgradePopup(upgradeEntry.Value, this.data);
                    isGradeMax = false;
                }
            }
        }

        if (isGradeMax)
        {
            PopupManager.instance.CautionBar("already_max_grade");
        }
    }

    /// <summary>
    /// Opens the sell popup with the upgrade entry whose tier and grade equal the item's own. With
    /// no match nothing happens, and each extra match opens another popup because the loop does not
    /// stop early.
    /// </summary>
    public void ClickSellButton()
    {

        foreach (var upgradeEntry in LoadEquipmentUpgradeData.instance.dicData)
        {
            if (upgradeEntry.Value.tier == this.data.tier)
            {
                if (upgradeEntry.Value.grade == this.data.grade)
                {
                    PopupManager.instance.OpenEquipmentSellPopup(upgradeEntry.Value, this.data);
                }
            }
        }
    }
}
