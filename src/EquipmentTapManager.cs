/*
 * Drives the equipment tab for the hero currently taking part. It shows that hero's name and
 * level, the five equipped slots, a filtered grid of owned equipment, and stat values split into a
 * base value and an equipment bonus. OpenEquipmentTap runs on every enable: it asks
 * EquipmentController to refresh its owned list, reads the hero id, then fills the title, slots,
 * grid and stats in that order. The grid filter is kept in possessEquipmentSortType and is changed
 * through SetPossessEquipmentSortType, which rebuilds only the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentTapManager : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static EquipmentTapManager instance = null;
    
    public Text heroNameText, heroLevelText;
    public Text hpTitle, hpValueText;
    public Text adTitle, adValueText;
    public Text pDefTitle, pDefValueText;
    public Text atkSpdTitle, atkSpdValueText;
    public Text critProbTitle, critProbValueText;
    public Text critDmgTitle, critDmgValueText;
    public Text skillCountTitle, skillCountValueText;

    public Button weaponIconBtn;
    public EquipmentIcon weaponIconEquipmentScript;
    public Button helmetIconBtn;
    public EquipmentIcon helmetIconEquipmentScript;
    public Button armorIconBtn;
    public EquipmentIcon armorIconEquipmentScript;
    public Button amuletIconBtn;
    public EquipmentIcon amuletIconEquipmentScript;
    public Button ringIconBtn;
    public EquipmentIcon ringIconEquipmentScript;

    public Transform possessEquipmentIconTransform;
    public Text zeroEquipmentText;

    private int heroId;
    /// <summary>
    /// True until the first OpenEquipmentTap, which sets the empty-grid text and the "all" filter
    /// only once.
    /// </summary>
    private bool isFirstOpen;

    private List<Equipment> possessEquipments = new List<Equipment>();
    /// <summary>
    /// Icon objects built by the last grid fill; each refill destroys them before building new
    /// ones.
    /// </summary>
    private List<GameObject> possessEquipmentsObj = new List<GameObject>();
    private string possessEquipmentSortType;

    /// <summary>
    /// Grid layout: the position of the first icon, plus the step per column (x) and per row (y).
    /// </summary>
    public Vector2 iconsSortStartPos;
    public Vector2 iconsSortPos;

    private void Awake() {
        if(instance == null) {
            instance = this;
        }
        isFirstOpen = true;
    }

    private void OnEnable() {
        OpenEquipmentTap();
    }

    public void OpenEquipmentTap() {
        // Refreshes the controller's owned list before the reference to it is taken below.
        EquipmentController.instance.SetPossessEquipments();

        if(isFirstOpen) {
            zeroEquipmentText.text = LoadStringData.instance.LoadStringDataFromXML("dont_have_equipments");
            possessEquipmentSortType = "all";
            isFirstOpen = false;
        }
        // heroId must be set before the title and stat methods run, since both read it.
        heroId = DataController.Instance.LoadCurrentParticipateHero();
        // Holds the controller's list itself, so the grid reads whatever the controller keeps in
        // it.
        possessEquipments = EquipmentController.instance.possessEquipments;
        SetHeroStatusTitle();
        SetCurrentParticipateHeroEquipments();
        SetPossessEquipments();
        SetHeroStatusValue();
    }

    private void SetHeroStatusTitle() {
        heroNameText.text = LoadStringData.instance.LoadStringDataFromXML(LoadCharacterData.instance.dicCharacters[heroId].str_name);
        heroLevelText.text = " Lv." + DataController.Instance.LoadHiredHeroLevel(heroId);
    }

    public void SetHeroStatusValue() {
        hpTitle.text = LoadStringData.instance.LoadStringDataFromXML("hp");
        adTitle.text = LoadStringData.instance.LoadStringDataFromXML("ad");
        pDefTitle.text = LoadStringData.instance.LoadStringDataFromXML("p_def");
        atkSpdTitle.text = LoadStringData.instance.LoadStringDataFromXML("atk_spd");
        critProbTitle.text = LoadStringData.instance.LoadStringDataFromXML("crit_prob");
        critDmgTitle.text = LoadStringData.instance.LoadStringDataFromXML("crit_dmg");
        skillCountTitle.text = LoadStringData.instance.LoadStringDataFromXML("skill_count");

        int heroLevel = DataController.Instance.LoadHiredHeroLevel(heroId);
        // SetStat runs before SetEquipmentStat, and the basic and equipmentPlus fields are read
        // right after both calls for this hero and level.
        CharacterStatSetting.Instance.SetStat(heroId, heroLevel);
        CharacterStatSetting.Instance.SetEquipmentStat();

        float basicHp = CharacterStatSetting.Instance.basicHp;
        float basicAd = CharacterStatSetting.Instance.basicAd;
        float basicAp = CharacterStatSetting.Instance.basicAp;
        float basicPDef = CharacterStatSetting.Instance.basicPDef;
        float basicMDef = CharacterStatSetting.Instance.basicMDef;
        float basicAtkSpd = CharacterStatSetting.Instance.basicAtkSpd;
        float basicCritProb = CharacterStatSetting.Instance.basicCritProb;
        float basicCritDmg = CharacterStatSetting.Instance.basicCritDmg;
        int basicSkillCount = CharacterStatSetting.Instance.basicSkillCount;
        float equipmentPlusHp = CharacterStatSetting.Instance.equipmentPlusHp;
        float equipmentPlusAd = CharacterStatSetting.Instance.equipmentPlusAd;
        float equipmentPlusAp = CharacterStatSetting.Instance.equipmentPlusAp;
        float equipmentPlusPDef = CharacterStatSetting.Instance.equipmentPlusPDef;
        float equipmentPlusMDef = CharacterStatSetting.Instance.equipmentPlusMDef;
        float equipmentPlusAtkSpd = CharacterStatSetting.Instance.equipmentPlusAtkSpd;
        float equipmentPlusCritProb = CharacterStatSetting.Instance.equipmentPlusCritProb;
        float equipmentPlusCritDmg = CharacterStatSetting.Instance.equipmentPlusCritDmg;
        int equipmentPlusSkillCount = CharacterStatSetting.Instance.equipmentPlusSkillCount;

        // A bonus is shown only when it is above zero, after the base text and " +". For example,
        // base 1200 with bonus 150 becomes GetN0(1200) + " +" + GetN0(150), while a bonus of 0
        // shows the base alone.
        if(equipmentPlusHp <= 0) hpValueText.text = FloatToString.GetN0(basicHp);
        else hpValueText.text = FloatToString.GetN0(basicHp) + " +" + FloatToString.GetN0(equipmentPlusHp);

        if(equipmentPlusAd <= 0) adValueText.text = FloatToString.GetN0(basicAd);
        else adValueText.text = FloatToString.GetN0(basicAd) + " +" + FloatToString.GetN0(equipmentPlusAd);

        // Defense and both crit stats use one-decimal GetN1 with "%" after each number; attack
        // speed uses GetN1 without "%".
        if(equipmentPlusPDef <= 0) pDefValueText.text = FloatToString.GetN1(basicPDef) + "%";
        else pDefValueText.text = FloatToString.GetN1(basicPDef) + "% +" + FloatToString.GetN1(equipmentPlusPDef) + "%";

        if(equipmentPlusAtkSpd <= 0) atkSpdValueText.text = FloatToString.GetN1(basicAtkSpd);
        else atkSpdValueText.text = FloatToString.GetN1(basicAtkSpd) + " +" + FloatToString.GetN1(equipmentPlusAtkSpd);

        if(equipmentPlusCritProb <= 0) critProbValueText.text = FloatToString.GetN1(basicCritProb) + "%";
        else critProbValueText.text = FloatToString.GetN1(basicCritProb) + "% +" + FloatToString.GetN1(equipmentPlusCritProb) + "%";

        if(equipmentPlusCritDmg <= 0) critDmgValueText.text = FloatToString.GetN1(basicCritDmg) + "%";
        else critDmgValueText.text = FloatToString.GetN1(basicCritDmg) + "% +" + FloatToString.GetN1(equipmentPlusCritDmg) + "%";

        // Skill count is an int and is printed without formatting.
        if(equipmentPlusSkillCount <= 0) skillCountValueText.text = basicSkillCount.ToString();
        else skillCountValueText.text = basicSkillCount + " +" + equipmentPlusSkillCount;
    }

    public void SetCurrentParticipateHeroEquipments() {
        // An empty slot passes null together with the slot's part name; a filled slot passes only
        // the equipment.
        if(EquipmentController.instance.equipWeapon == null) weaponIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipWeapon, "weapon");
        else weaponIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipWeapon);

        if(EquipmentController.instance.equipHelmet == null) helmetIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipHelmet, "helmet");
        else helmetIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipHelmet);

        if(EquipmentController.instance.equipArmor == null) armorIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipArmor, "armor");
        else armorIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipArmor);

        if(EquipmentController.instance.equipAmulet == null) amuletIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipAmulet, "amulet");
        else amuletIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipAmulet);

        if(EquipmentController.instance.equipRing == null) ringIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipRing, "ring");
        else ringIconEquipmentScript.SetEquipmentIcon(EquipmentController.instance.equipRing);
    }

    /// <summary>
    /// "all" shows every owned item; any other value keeps only the items whose part_type equals
    /// it.
    /// </summary>
    public void SetPossessEquipmentSortType(string type) {
        possessEquipmentSortType = type;
        SetPossessEquipments();
    }

    public void SetPossessEquipments() {
        // Height resets to 200 for the first row and grows by 220 for each added row.
        possessEquipmentIconTransform.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 200);

        // Old icons are destroyed and the list is cleared, so a refill never stacks icons.
        for(int i = 0; i < possessEquipmentsObj.Count; i++) {
            Destroy(possessEquipmentsObj[i]);
        }
        possessEquipmentsObj.Clear();

        int column = 0;
        int row = 0;

        for(int i = 0; i < possessEquipments.Count; i++) {
            // Five icons fill a row (columns 0–4). The wrap happens at the start of the next item,
            // whether or not it matches the filter. For example, with seven icons shown, icons 6–7
            // go to row 1 at columns 0–1 and the height becomes 420.
            if(column > 4) {
                row++;
                possessEquipmentIconTransform.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(possessEquipmentIconTransform.gameObject.GetComponent<RectTransform>().sizeDelta.x, possessEquipmentIconTransform.gameObject.GetComponent<RectTransform>().sizeDelta.y + 220);
                column = 0;
            }

            if(possessEquipmentSortType == "all") {
                GameObject equipment = Instantiate(Resources.Load("Prefabs/Icon/Equipment Icon") as GameObject, possessEquipmentIconTransform);
                equipment.GetComponent<EquipmentIcon>().SetEquipmentIcon(possessEquipments[i]);
                // Position is the start plus the column times the x step and the row times the y
                // step; row 1, column 2 sits at start + (2·step.x, step.y).
                equipment.GetComponent<RectTransform>().anchoredPosition = new Vector2(iconsSortStartPos.x + (iconsSortPos.x * column), iconsSortStartPos.y + (iconsSortPos.y * row));
                possessEquipmentsObj.Add(equipment);

                column++;
            } else if(possessEquipments[i].part_type == possessEquipmentSortType) {
                GameObject equipment = Instantiate(Resources.Load("Prefabs/Icon/Equipment Icon") as GameObject, possessEquipmentIconTransform);
                equipment.GetComponent<EquipmentIcon>().SetEquipmentIcon(possessEquipments[i]);
                equipment.GetComponent<RectTransform>().anchoredPosition = new Vector2(iconsSortStartPos.x + (iconsSortPos.x * column), iconsSortStartPos.y + (iconsSortPos.y * row));
                possessEquipmentsObj.Add(equipment);

                column++;
            }
        }

        // The empty-grid text depends on how many icons were placed, so a filter with no matches
        // shows it too.
        if(possessEquipmentsObj.Count <= 0) {
            zeroEquipmentText.gameObject.SetActive(true);
        } else {
            zeroEquipmentText.gameObject.SetActive(false);
        }
    }
}
