/*
 * Drives the hero browsing screen: it builds a list of hero ids from the character table, keeps an
 * index into that list for the hero on display, and redraws every panel for a hero through
 * SetCurrentSelectHero. Arrow buttons move the index with wraparound. The hire, level-up and
 * participate buttons change saved data in DataController and charge gold, then call
 * CheckHiredHero so the buttons and prices match the new state. Stat labels read from the shared
 * CharacterStatSetting, so SetStat and SetEquipmentStat must run before its fields are read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HeroTapManager : MonoBehaviour
{
    public GameObject heroIcon;
    public Image backgroundImg;

    // Upper Board
    public Button heroButton;
    public Transform heroModelTransform;
    [HideInInspector] public GameObject heroModel;
    public Image lockedIcon;
    public Text levelText;

    // Upper Board - Hero Status
    public Text hpTitle;
    public Text hpText;
    public Text adTitle;
    public Text adText;
    public Text pDefTitle;
    public Text pDefText;
    public Text atkSpdTitle;
    public Text atkSpdText;
    public Text critProbTitle;
    public Text critProbText;
    public Text critDmgTitle;
    public Text critDmgText;
    public Text skillCountTitle;
    public Text skillCountText;

    // Middle Board
    public Text participationText;
    public Text heroName;
    public Button rightArrow;
    public Button leftArrow;
    public Button hireButton;
    public Button participationButton;
    public Button levelupButton;
    public Image levelupCostIcon;
    public Text levelupCostText;
    public Text levelupButtonText;
    public Image participationRibbon;

    // Bottom Board
    public Text skillTitle;
    public GameObject skillBoard;
    public GameObject[] skillIcon;

    // Shop Tab
    public Text lotteryShopText;
    public Text skillShopText;
    public Text equipmentShopText;

    /// <summary>
    /// Ids of heroes in the order they are browsed; currentSelectedHeroIndex is an index into this
    /// list, not an id.
    /// </summary>
    public List<int> heroIds = new List<int>();
    public List<GameObject> heroIcons = new List<GameObject>();
    int currentSelectedHeroIndex;
    /// <summary>
    /// Guards the one-time fill of heroIds, so reopening the screen does not append the same heroes
    /// again.
    /// </summary>
    bool isFirstOpen = true;

    public static HeroTapManager instance = null;

    private void Awake()
    {
        // The first instance to wake becomes the static instance; later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Runs each time the screen object is enabled, so every reopen redraws the board for the
    /// participating hero.
    /// </summary>
    private void OnEnable()
    {
        SetHeroBoard();
        SetShopText();
    }

    // Set Top Board(Hero Info)
    public void SetHeroBoard()
    {
        // heroIds is extended only here, before the index search below. Its order follows the
        // dictionary's enumeration, and only entries whose camp is "hero" are kept.
        if (isFirstOpen)
        {
            foreach (KeyValuePair<int, LoadCharacterData.CharacterData> kvp in LoadCharacterData.instance.dicCharacters)
            {
                if (kvp.Value.camp == "hero")
                {
                    heroIds.Add(kvp.Value.id);
                }
            }
            SetCurrentSelectHero(SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero());
        }
        else
        {
            SetCurrentSelectHero(SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero());
        }

        // Points currentSelectedHeroIndex at the participating hero's index and saves that hero as
        // the selected one, so the arrows start from it.
        for (int i = 0; i < heroIds.Count; i++)
        {
            if (SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero() == heroIds[i])
            {
                currentSelectedHeroIndex = i;
                SingletonComponent<DataController>.Instance.SaveCurrentSelectedHero(heroIds[i]);
            }
        }

        isFirstOpen = false;
    }

    // Right Arrow Button
    public void ClickRightArrow()
    {
        // Steps forward and wraps from the last index to 0; with three heroes at index 2, the next
        // click shows heroIds[0].
        if (currentSelectedHeroIndex + 1 < heroIds.Count)
        {
            SetCurrentSelectHero(heroIds[currentSelectedHeroIndex + 1]);
            currentSelectedHeroIndex += 1;
        }
        else
        {
            SetCurrentSelectHero(heroIds[0]);
            currentSelectedHeroIndex = 0;
        }
    }

    // Left Arrow Button
    public void ClickLeftArrow()
    {
        // Steps back and wraps from index 0 to the last entry; with three heroes at index 0, the
        // next click shows heroIds[2].
        if (currentSelectedHeroIndex - 1 >= 0)
        {
            SetCurrentSelectHero(heroIds[currentSelectedHeroIndex - 1]);
            currentSelectedHeroIndex -= 1;
        }
        else
        {
            SetCurrentSelectHero(heroIds[heroIds.Count - 1]);
            currentSelectedHeroIndex = heroIds.Count - 1;
        }
    }

    /// <summary>
    /// Redraws every panel for one hero id; CheckHiredHero runs last and decides which of the hire,
    /// level-up and participate buttons are visible.
    /// </summary>
    public void SetCurrentSelectHero(int id)
    {
        SetHeroModel(id);
        SetHeroText(id);
        SetHeroStatus(id);
        SetParticipationRibbon(id);
        SetHeroSkill(id);

        // UpperBoard - lock UI
        CheckHiredHero(id);
    }

    public void SetHeroModel(int id)
    {
        string prefabName = LoadCharacterData.instance.dicCharacters[id].model;

        // The previous display model is destroyed before the new one is made, so only one model
        // sits under heroModelTransform.
        Destroy(heroModel);
        heroModel = Instantiate(Resources.Load("Prefabs/Characters/" + prefabName) as GameObject);
        // Switching off CharacterFsm and HpBarController leaves the instantiated prefab as a
        // display, while Stat is still set from the hero's saved level.
        heroModel.GetComponent<CharacterFsm>().enabled = false;
        heroModel.GetComponent<Stat>().SetStat(id, SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id));
        heroModel.GetComponent<HpBarController>().enabled = false;
        heroModel.transform.SetParent(heroModelTransform);
        heroModel.transform.localPosition = new Vector3(0f, -3.5f, 1f);
        heroModel.transform.localScale = new Vector3(7f, 7f, 1f);
    }

    public void SetShopText()
    {
        lotteryShopText.text = LoadStringData.instance.LoadStringDataFromXML("lottery_shop");
        skillShopText.text = LoadStringData.instance.LoadStringDataFromXML("skill_shop");
        equipmentShopText.text = LoadStringData.instance.LoadStringDataFromXML("equipment_shop");
    }

    public void SetHeroText(int id)
    {
        string str_name = LoadCharacterData.instance.dicCharacters[id].str_name;
        heroName.text = LoadStringData.instance.LoadStringDataFromXML(str_name);
    }

    public void SetHeroStatus(int id)
    {
        // Stats come from the shared CharacterStatSetting: SetStat for the id and level runs
        // first, then SetEquipmentStat, and only then are its fields read into the labels.
        int level = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
        SingletonComponent<CharacterStatSetting>.Instance.SetStat(id, level);
        SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();

        levelText.text = "Lv. " + level.ToString();

        hpTitle.text = LoadStringData.instance.LoadStringDataFromXML("hp");
        adTitle.text = LoadStringData.instance.LoadStringDataFromXML("ad");
        pDefTitle.text = LoadStringData.instance.LoadStringDataFromXML("p_def");
        atkSpdTitle.text = LoadStringData.instance.LoadStringDataFromXML("atk_spd");
        critProbTitle.text = LoadStringData.instance.LoadStringDataFromXML("crit_prob");
        critDmgTitle.text = LoadStringData.instance.LoadStringDataFromXML("crit_dmg");
        skillCountTitle.text = LoadStringData.instance.LoadStringDataFromXML("skill_count");

        hpText.text = FloatToString.GetN0(SingletonComponent<CharacterStatSetting>.Instance.hp);
        adText.text = FloatToString.GetN0(SingletonComponent<CharacterStatSetting>.Instance.ad);
        pDefText.text = FloatToString.GetN1(SingletonComponent<CharacterStatSetting>.Instance.pDef) + "%";
        atkSpdText.text = FloatToString.GetN1(SingletonComponent<CharacterStatSetting>.Instance.atkSpd);
        critProbText.text = FloatToString.GetN1(SingletonComponent<CharacterStatSetting>.Instance.critProb) + "%";
        critDmgText.text = FloatToString.GetN1(SingletonComponent<CharacterStatSetting>.Instance.critDmg) + "%";
        skillCountText.text = SingletonComponent<CharacterStatSetting>.Instance.skillCount.ToString();
    }

    public void SetHeroSkill(int id)
    {
        skillTitle.text = LoadStringData.instance.LoadStringDataFromXML("basic_skill");

        // All slots are hidden first, so a hero with fewer basic skills than the last one shown
        // leaves no stale icons.
        for (int i = 0; i < skillIcon.Length; i++)
        {
            skillIcon[i].SetActive(false);
        }

        // The hero's basicSkill count must not exceed skillIcon.Length, because slot i is taken
        // directly from skillIcon[i].
        int length = LoadCharacterData.instance.dicCharacters[id].basicSkill.Length;
        var skillIcons = new GameObject[length];

        for (int i = 0; i < length; i++)
        {
            string skillId = LoadCharacterData.instance.dicCharacters[id].basicSkill[i];
            skillIcons[i] = skillIcon[i];
            skillIcons[i].SetActive(true);
            skillIcons[i].transform.Find("Slot").GetComponent<Image>().sprite
                = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + LoadSkillData.instance.dicSkills[skillId].condition);
            skillIcons[i].transform.Find("Icon").GetComponent<Image>().sprite
                = Resources.Load<Sprite>("Sprites/Icons/Skill/" + LoadSkillData.instance.dicSkills[skillId].iconResource);
            skillIcons[i].transform.Find("Condition Icon").Find("Image").GetComponent<Image>().sprite
                = Resources.Load<Sprite>("Sprites/Icons/Skill/Condition/" + LoadSkillData.instance.dicSkills[skillId].condition);
            // Old listeners are removed so a click opens only this skill's popup; skillId is
            // declared inside the loop, so each lambda keeps its own id.
            skillIcons[i].GetComponent<Button>().onClick.RemoveAllListeners();
            skillIcons[i].GetComponent<Button>().onClick.AddListener(()
                => PopupManager.instance.OpenBasicSkillDetailPopup(skillId));
        }
    }

    public void SetParticipationRibbon(int id)
    {
        if (id == SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero())
        {
            participationRibbon.gameObject.SetActive(true);
            participationText.text = LoadStringData.instance.LoadStringDataFromXML("participation");
        }
        else
        {
            participationRibbon.gameObject.SetActive(false);
        }
    }

    public void CheckHiredHero(int id)
    {
        // A hired hero gets the level-up button with its price; an unhired one gets the lock icon
        // and the hire button with the cost from the character table.
        if (SingletonComponent<DataController>.Instance.CheckHireHero(id))
        {
            lockedIcon.gameObject.SetActive(false);
            hireButton.gameObject.SetActive(false);
            levelupButton.gameObject.SetActive(true);

            int hiredHeroLevel = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
            // Cost is (levelUpBasicCost + (level - 1) × levelUpCostFactor) ×
            // levelUpCost5LvFactor^(level / 5), with integer division in the exponent and
            // truncation to int. At level 12 the exponent is 2; at level 4 it is 0, so the
            // multiplier is 1.
            float costMultiplier = Mathf.Pow(ConstantData.levelUpCost5LvFactor, hiredHeroLevel / 5);
            levelupCostText.text = string.Empty + (int)((ConstantData.levelUpBasicCost + (hiredHeroLevel - 1) * ConstantData.levelUpCostFactor) * costMultiplier);
            levelupButtonText.text = LoadStringData.instance.LoadStringDataFromXML("level_up");
            // Rebinding instead of adding keeps a single listener, tied to this id, on the shared
            // button.
            levelupButton.onClick.RemoveAllListeners();
            levelupButton.onClick.AddListener(() => ClickLevelUpButton(id));

            // The participate button appears only for a hired hero that is not already
            // participating.
            if (SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero() != id)
            {
                participationButton.gameObject.SetActive(true);
                participationButton.transform.Find("Text").GetComponent<Text>().text
                    = LoadStringData.instance.LoadStringDataFromXML("participate");
            }
            else
            {
                participationButton.gameObject.SetActive(false);
            }
        }
        else
        {
            lockedIcon.gameObject.SetActive(true);
            participationButton.gameObject.SetActive(false);
            levelupButton.gameObject.SetActive(false);
            hireButton.gameObject.SetActive(true);
            Text heroPrice = hireButton.transform.Find("Cost").GetComponent<Text>();
            Text heroHireText = hireButton.transform.Find("Text").GetComponent<Text>();
            heroPrice.text = LoadCharacterData.instance.dicCharacters[id].cost.ToString();
            heroHireText.text = LoadStringData.instance.LoadStringDataFromXML("hire");
        }
    }

    public void ParticipateHero()
    {
        // Does nothing if the selected hero already participates. Otherwise it saves that hero and
        // refreshes the ribbon and buttons, which hides the participate button.
        if (SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero() != heroIds[currentSelectedHeroIndex])
        {
            SingletonComponent<DataController>.Instance.SaveCurrentParticipateHero(heroIds[currentSelectedHeroIndex]);
            SetParticipationRibbon(heroIds[currentSelectedHeroIndex]);
            CheckHiredHero(heroIds[currentSelectedHeroIndex]);
            LobbyTapManager.instance.SetParticipateHeroStatus();
        }
    }

    public void HireHero()
    {
        int cost = LoadCharacterData.instance.dicCharacters[heroIds[currentSelectedHeroIndex]].cost;
        // Gold equal to the cost is enough: with 100 gold and a cost of 100, the hero is hired and
        // gold drops to 0.
        if (SingletonComponent<DataController>.Instance.gold >= cost)
        {
            // The hire is saved and the buttons switch to level-up before gold is taken; the
            // property bar is refreshed afterwards to show the new balance.
            SingletonComponent<DataController>.Instance.SaveHireHero(heroIds[currentSelectedHeroIndex]);
            CheckHiredHero(heroIds[currentSelectedHeroIndex]);

            SingletonComponent<DataController>.Instance.gold -= cost;

            PropertyController.instance.LobbyPropertyBarUpdate();
        }
        else
        {
            PopupManager.instance.CautionBar("need_more_gold");
        }
    }

    /// <summary>
    /// Runs from the level-up button bound in CheckHiredHero. The cost here repeats that method's
    /// formula, so both must change together or the shown price and the charged price differ.
    /// </summary>
    public void ClickLevelUpButton(int id)
    {
        int hiredHeroLevel = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
        float costMultiplier = Mathf.Pow(ConstantData.levelUpCost5LvFactor, hiredHeroLevel / 5);
        int levelUpCost = (int)((ConstantData.levelUpBasicCost + (hiredHeroLevel - 1) * ConstantData.levelUpCostFactor) * costMultiplier);

        if (SingletonComponent<DataController>.Instance.gold >= levelUpCost)
        {
            // Gold is taken before the level is raised, so the charge uses the price of the
            // current level.
            SingletonComponent<DataController>.Instance.gold -= levelUpCost;

            LevelUpHero(id);
            // SetHeroStatus redraws the level and stat labels, which LevelUpHero alone leaves
            // unchanged.
            SetHeroStatus(id);
            LobbyTapManager.instance.SetParticipateHeroStatus();
        }
        else
        {
            PopupManager.instance.CautionBar("need_more_gold");
        }
    }

    public void LevelUpHero(int id)
    {
        // Reads, increments and saves the level, then CheckHiredHero recalculates the level-up
        // price for the new level.
        int level = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
        level++;

        SingletonComponent<DataController>.Instance.SaveHiredHeroLevel(id, level);

        CheckHiredHero(id);
    }
}
