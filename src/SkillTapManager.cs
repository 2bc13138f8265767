/*
 * Builds the skill screen for the participating hero each time it is enabled. It recomputes the
 * hero's skill-point limit, shows the filled equip slots, lays out unlocked skills that pass the
 * chosen trigger filter as a grid of icons, and sums the points of equipped skills. Clicking a
 * listed icon enters equip mode, which stores the chosen skill id, shows every slot and hides the
 * lobby bars until cancelled. currentHeroId, skillList and the spawned icon list are shared, so
 * OpenSkillTap must set the hero first and SetPossessSkillList must run before
 * SetPossessSkillIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillTapManager : MonoBehaviour
{
    public static SkillTapManager instance = null;

    /// <summary>
    /// Unlocked skills that pass the current filter; rebuilt by SetPossessSkillList and read by
    /// SetPossessSkillIcon.
    /// </summary>
    List<LoadSkillData.SkillData> skillList = new List<LoadSkillData.SkillData>();
    /// <summary>
    /// Equip slot objects indexed by slot number; needs at least ConstantData.equipSkillCount
    /// entries.
    /// </summary>
    public List<GameObject> equipSkillList = new List<GameObject>();
    List<GameObject> possessSkillIcons = new List<GameObject>();

    int currentHeroId;

    public GameObject skillIcon;
    public Transform skillIconsTransform;

    public float startSkillIconPosX;
    public float startSkillIconPosY;
    public float skillIconBetweenPosX;
    public float skillIconBetweenPosY;
    public int oneLineSkillIconCount;

    public RectTransform content;
    public float contentLength;

    public Text skillPointTitle;
    public Text skillPointText;
    public int currentSkillPoint;
    public int maxSkillPoint;

    public Button equipSkillModeCancelButton;

    public Text zeroEquipSkillText;
    public Text equipModeText;
    public Text zeroPossessSkillText;
    public Text zeroPossessSkillText2;

    public SkillType selectedSkillType = SkillType.all;
    public enum SkillType { all, passive, time, attackCount, attackedCount };

    public GameObject equipSkillModePanel;
    public Text equipSkillModePanelText;
    public GameObject lobbyPropertyBar;
    public GameObject lobbyBottomMenu;

    public GameObject equippedSkillList;
    public GameObject possessSkillList;

    public bool isEquipSkillMode = false;
    public string currentChooseEquipSkillId;

    bool firstOpenSkillTap = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        OpenSkillTap();
    }

    public void OpenSkillTap()
    {
        // Only the first open resets the filter to all; later opens keep the last filter the
        // player chose.
        if (firstOpenSkillTap)
        {
            selectedSkillType = SkillType.all;
            firstOpenSkillTap = false;
        }
        // Icons from the previous open are destroyed before new ones are spawned, so a rebuild
        // does not stack duplicates.
        for (int i = 0; i < possessSkillIcons.Count; i++)
        {
            Destroy(possessSkillIcons[i]);
        }
        possessSkillIcons.Clear();
        currentHeroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();

        // The skill-point limit is the skillCount of the hero's stats, so SetStat and
        // SetEquipmentStat must run before it is read.
        SingletonComponent<CharacterStatSetting>.Instance.SetStat(currentHeroId,
            SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(currentHeroId));
        SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();
        maxSkillPoint = SingletonComponent<CharacterStatSetting>.Instance.skillCount;

        SetEquipSkillIcon();
        SetPossessSkillList();
        SetPossessSkillIcon();
        SetSkillPointText();

        skillPointTitle.text = LoadStringData.instance.LoadStringDataFromXML("skill_point");
    }

    public void SetSkillPointText()
    {
        // Totals skillPoint over every slot not holding "empty"; slots holding skills worth 2 and
        // 3, with the rest empty, show "5 / " followed by the limit.
        currentSkillPoint = 0;
        for (int i = 0; i < ConstantData.equipSkillCount; i++)
        {
            string equipSkillId = SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(currentHeroId, i);
            if (equipSkillId != "empty")
            {
                currentSkillPoint += LoadSkillData.instance.dicSkills[equipSkillId].skillPoint;
            }
        }

        skillPointText.text = currentSkillPoint + " / " + maxSkillPoint;
    }

    // Select Skill Type Button
    public void SelectSkillTyp(string skillType)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name not in SkillType,
        // so button arguments must exactly match names such as "attackCount".
        selectedSkillType = (SkillType)System.Enum.Parse(typeof(SkillType), skillType);
        // Changing the filter rebuilds the whole screen.
        OpenSkillTap();
    }

    public void SetEquipSkillIcon()
    {
        int skillCount = 0;
        for (int i = 0; i < ConstantData.equipSkillCount; i++)
        {
            // Slots saved as "empty" are hidden; the rest are shown and redraw themselves through
            // EquipSkillIcon.
            if (SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(currentHeroId, i) == "empty")
            {
                equipSkillList[i].SetActive(false);
            }
            else
            {
                equipSkillList[i].SetActive(true);
                equipSkillList[i].GetComponent<EquipSkillIcon>().SetEquipSkillIcon();
                skillCount++;
            }
        }

        // With no equipped skill, a notice is shown in place of the slots.
        zeroEquipSkillText.gameObject.SetActive(skillCount <= 0);
        if (skillCount <= 0)
        {
            zeroEquipSkillText.text = LoadStringData.instance.LoadStringDataFromXML("text_zero_equip_skill");
        }
    }

    public void SetPossessSkillList()
    {
        skillList.Clear();
        // Load
        foreach (var item in LoadSkillData.instance.dicSkills)
        {
            // Exclude Passive Type, Nomal Attack Type, Enemy Skill
            if (item.Value.type != "passive" && item.Value.type != "normalAttack" && item.Value.type != "enemy")
            {
                // A skill is listed only if it is unlocked and its type is not passive,
                // normalAttack or enemy; the filter below then tests the separate condition field.
                if (SingletonComponent<SkillDataController>.Instance.LoadSkillUnlockInfo(item.Key))
                {
                    switch (selectedSkillType)
                    {
                        case SkillType.all:
                            skillList.Add(item.Value);
                            break;

                        // This case checks condition "passive", not type, so it can list skills
                        // whose type was not excluded above.
                        case SkillType.passive:
                            if (item.Value.condition == "passive")
                            {
                                skillList.Add(item.Value);
                            }
                            break;

                        case SkillType.attackCount:
                            if (item.Value.condition == "attackCount")
                            {
                                skillList.Add(item.Value);
                            }
                            break;

                        case SkillType.attackedCount:
                            if (item.Value.condition == "attackedCount")
                            {
                                skillList.Add(item.Value);
                            }
                            break;

                        case SkillType.time:
                            if (item.Value.condition == "time")
                            {
                                skillList.Add(item.Value);
                            }
                            break;
                        
                        default:
                            break;
                    }
                }
            }
        }

        // Both empty-list notices show only when no skill passes the filters, and are hidden
        // otherwise.
        if (skillList.Count <= 0)
        {
            zeroPossessSkillText.text = LoadStringData.instance.LoadStringDataFromXML("zero_possess_skill");
            zeroPossessSkillText2.text = LoadStringData.instance.LoadStringDataFromXML("zero_possess_skill2");
            zeroPossessSkillText.gameObject.SetActive(true);
            zeroPossessSkillText2.gameObject.SetActive(true);
        }
        else
        {
            zeroPossessSkillText.gameObject.SetActive(false);
            zeroPossessSkillText2.gameObject.SetActive(false);
        }
    }

    public void SetPossessSkillIcon()
    {
        // downLineCount starts at -1 because index 0 always opens a row and raises it to 0.
        int downLineCount = -1;
        int column = 0;
        content.sizeDelta = new Vector2(content.sizeDelta.x, 0);

        for (int i = 0; i < skillList.Count; i++)
        {
            GameObject possessSkillIcon = Instantiate(skillIcon, skillIconsTransform);

            // A new row starts every oneLineSkillIconCount icons, and that count must not be zero
            // or the modulo throws. With 4 per row, index 5 lands in row 1 at column 1, and each
            // new row adds contentLength to the scroll content height.
            if (i % oneLineSkillIconCount == 0)
            {
                downLineCount++;
                column = 0;
                content.sizeDelta = new Vector2(content.sizeDelta.x, content.sizeDelta.y + contentLength);
            }
            else
            {
                column++;
            }

            // Position is the start point plus one step per column and per row: column 1 of row 1
            // sits at startX + betweenX and startY + betweenY.
            float posX = startSkillIconPosX + skillIconBetweenPosX * column;
            float posY = startSkillIconPosY + downLineCount * skillIconBetweenPosY;
            
            possessSkillIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, posY);
            possessSkillIcon.GetComponent<SkillIconController>().SetSkillIcon(skillList[i].id);

            // Kept so the next OpenSkillTap can destroy it.
            possessSkillIcons.Add(possessSkillIcon);
        }
    }

    // SkillIcon Click Event
    public void OpenEquipSkillMode(string id)
    {
        equipModeText.text = LoadStringData.instance.LoadStringDataFromXML("text_equip_mode");
        // Show EquipSkill
        zeroEquipSkillText.gameObject.SetActive(false);
        // Equip mode shows every slot, empty ones included, and hides the no-skill notice.
        for (int i = 0; i < ConstantData.equipSkillCount; i++)
        {
            equipSkillList[i].SetActive(true);
            equipSkillList[i].GetComponent<EquipSkillIcon>().SetEquipSkillIcon();
        }

        currentChooseEquipSkillId = id;

        isEquipSkillMode = true;
        // The lobby bars stay hidden until CloseEquipSkillMode turns them back on.
        lobbyPropertyBar.SetActive(false);
        lobbyBottomMenu.SetActive(false);
        equipSkillModePanel.SetActive(true);
        
        // Removing old listeners first keeps a single close handler on the cancel button across
        // repeated openings.
        equipSkillModeCancelButton.onClick.RemoveAllListeners();
        equipSkillModeCancelButton.onClick.AddListener(() => CloseEquipSkillMode());
        
    }

    // Cancel Button Click Event
    public void CloseEquipSkillMode()
    {
        lobbyPropertyBar.SetActive(true);
        lobbyBottomMenu.SetActive(true);
        equipSkillModePanel.SetActive(false);

        isEquipSkillMode = false;
        // Rerunning SetEquipSkillIcon hides the empty slots that equip mode had shown.
        SetEquipSkillIcon();
    }


    // EquipSkillIcon Click Event
    public void UnequipSkill(string id, int number)
    {
        // Writes id into slot number for the current hero, then redraws that slot and refreshes
        // the whole slot row.
        SingletonComponent<SkillDataController>.Instance.SaveEquipSkill(currentHeroId, number, id);
        equipSkillList[number].GetComponent<EquipSkillIcon>().SetEquipSkillIcon();
        SetEquipSkillIcon();
    }

    
}
