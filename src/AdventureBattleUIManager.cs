/*
 * Drives the adventure battle HUD: hero stat texts, the HP slider, skill icons, pause, auto-use
 * and the timed double-speed button. SetHero must run first, because it caches the player's Stat
 * and SkillController that the other methods read, and it subscribes ChangeHeroInfo to
 * Stat.StatChange so the texts and slider refresh on every stat change until ExitAdventure
 * unsubscribes. SetHeroSkills builds icons into two lanes and then applies the saved auto-use flag
 * to all of them. Speed state lives in AdDataController, while this class only mirrors it into
 * Time.timeScale and the button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdventureBattleUIManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to run Awake claims this reference; later instances leave it
    /// unchanged.
    /// </summary>
    public static AdventureBattleUIManager instance = null;
    public GameObject lobbyBg;
    public Text areaText;
    public Text stageText;
    public Slider heroHpSlider;
    public Text heroHpText;
    public Text heroAdText;
    public Text heroPDefText;
    public Text heroAtkSpdText;
    public Text heroCritProbText;
    public Text heroCritDmgText;
    public Text equipSkillTitle;
    public Button pauseButton;
    public Toggle skillAutoUseToggle;
    public Transform equipSkillTrfLane1;
    public Transform equipSkillTrfLane2;
    public GameObject battleSkillIcon;
    GameObject player;
    SkillController skillController;
    Stat stat;
    int id;
    int level;
    float needExp;
    bool isSkillAutoUse = false;

    public Button gameSpeedUpBtn;
    public Text gameSpeedUpBtxText;
    private bool isGameSpeedUp;
    public Text autoSkillText;
    // heroSkillIcons
    public List<GameObject> skillIcons = new List<GameObject>();

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The pause handler is rebound on every enable, and the lobby background stays hidden while
    /// this HUD is active.
    /// </summary>
    void OnEnable()
    {
        SetPauseButton();
        lobbyBg.SetActive(false);
    }

    void OnDisable()
    {
        lobbyBg.SetActive(true);
    }

    public void SetEpisodeText(int epiNo)
    {
        areaText.text = LoadStringData.instance.LoadStringDataFromXML("str_name_episode_"+epiNo);
    }

    public void SetStageText(int areaNo, int stageNo)
    {
        stageText.text = LoadStringData.instance.LoadStringDataFromXML("area") + " " + areaNo;
    }

    public void SetGameSpeed()
    {
        DateTime oldTime = AdDataController.Instance.LoadAfterShowAdTime3();
        System.TimeSpan passedTime = DateTime.Now - oldTime;
        // x is the number of seconds left in the speed-up window; for example, with a 600 s window
        // and 610 s elapsed, x is -10.
        int x = ConstantData.ad_goods_time_after_show3 - (int)passedTime.TotalSeconds;

        // Clearing the flag before the check below means an expired window hides the button and
        // resets Time.timeScale to 1 within this same call.
        if(x <= 0)
            AdDataController.Instance.gameSpeedUp = false;

        if(AdDataController.Instance.gameSpeedUp)
        {
            gameSpeedUpBtn.gameObject.SetActive(true);
            if(AdDataController.Instance.isGameSpeedUpEnabled)
                Time.timeScale = 2f;
            else
                Time.timeScale = 1f;
            gameSpeedUpBtxText.text = AdDataController.Instance.isGameSpeedUpEnabled ? "x2" : "x1";
        }
        else
        {
            gameSpeedUpBtn.gameObject.SetActive(false);
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Flips between 1x and 2x without rechecking whether the window has expired. Time.timeScale
    /// scales every time-dependent update in the game.
    /// </summary>
    public void ChangeGameSpeed()
    {
        if(AdDataController.Instance.isGameSpeedUpEnabled)
        {
            gameSpeedUpBtxText.text = "x1";
            AdDataController.Instance.isGameSpeedUpEnabled = false;
            Time.timeScale = 1f;
        }
        else
        {
            gameSpeedUpBtxText.text = "x2";
            AdDataController.Instance.isGameSpeedUpEnabled = true;
            Time.timeScale = 2f;
        }
    }

    public void SetHero()
    {
        // Requires AdventureStageManager to have already spawned its player.
        player = AdventureStageManager.instance.player;
        stat = player.GetComponent<Stat>();
        skillController = player.GetComponent<SkillController>();
        id = DataController.Instance.LoadCurrentParticipateHero();
        level = DataController.Instance.LoadHiredHeroLevel(id);
        // ExitAdventure removes this handler, so each SetHero call should be paired with one
        // ExitAdventure call.
        stat.StatChange += ChangeHeroInfo;
        equipSkillTitle.text = LoadStringData.instance.LoadStringDataFromXML("equip_skill");
        autoSkillText.text = LoadStringData.instance.LoadStringDataFromXML("auto_skill_use");
        ChangeHeroInfo();
    }

    private void ChangeHeroInfo()
    {
        SetHeroInfoText();
        ChangeHeroHpSlider();
    }

    public void SetHeroInfoText()
    {
        heroAdText.text = FloatToString.GetN0(stat.ad);
        heroPDefText.text = FloatToString.GetN1(stat.p_def) + "%";
        heroAtkSpdText.text = FloatToString.GetN1(stat.atkSpd);
        heroCritProbText.text = FloatToString.GetN1(stat.crit_prob) + " %";
        heroCritDmgText.text = FloatToString.GetN1(stat.crit_dmg) + " %";
    }

    public void ChangeHeroHpSlider()
    {   
        // The slider expects a ratio from 0 to 1; for example, 150 / 200 HP gives 0.75.
        heroHpSlider.value = stat.currentHp / stat.maxHp;
        heroHpText.text = FloatToString.GetN0(stat.currentHp) + " / " + FloatToString.GetN0(stat.maxHp);
    }

    public void ExitAdventure()
    {
        // A hero that never appeared has no handler to remove.
        if (stat != null) stat.StatChange -= ChangeHeroInfo;
    }

/// ///////////////////////////////////
/// SET HERO SKILL
/// ///////////////////////////////////

    public void SetHeroSkills()
    {
        // The list is rebuilt here and lists only the icons that auto-use changes will reach.
        skillIcons.Clear();
        int hero_id = DataController.Instance.LoadCurrentParticipateHero();
        // The character's basic skills always go first, in lane 1, ahead of any equipped skills.
        for(int j = 0 ; j < LoadCharacterData.instance.dicCharacters[hero_id].basicSkill.Length ; j++)
        {   
            GameObject basic_skill_icon = Instantiate(battleSkillIcon, equipSkillTrfLane1);
            basic_skill_icon.GetComponent<BattleSkillIcon>().id = LoadCharacterData.instance.dicCharacters[hero_id].basicSkill[j];
            basic_skill_icon.GetComponent<BattleSkillIcon>().SetSkill(player.GetComponent<SkillController>());
            skillIcons.Add(basic_skill_icon);
        }
        for(int i = 0 ; i < ConstantData.equipSkillCount ; i ++)
        {
            // A slot holding "empty" has no icon. Slots 0–2 fill lane 1 and higher slots fill lane
            // 2, so slot 4 lands in lane 2.
            if(SkillDataController.Instance.LoadEquipSkill(hero_id, i) != "empty")
            {
                GameObject skill_icon;
                if(i < 3)
                    skill_icon = Instantiate(battleSkillIcon, equipSkillTrfLane1);
                else
                    skill_icon = Instantiate(battleSkillIcon, equipSkillTrfLane2);
                skill_icon.GetComponent<BattleSkillIcon>().id = SkillDataController.Instance.LoadEquipSkill(hero_id, i);
                skill_icon.GetComponent<BattleSkillIcon>().SetSkill(player.GetComponent<SkillController>());
                skillIcons.Add(skill_icon);
            }
        }
        // Restores the saved preference; SetAutoUseOnOff then pushes it to the new icons and saves
        // it again.
        isSkillAutoUse = SkillDataController.Instance.LoadAutoUseCondition();
        skillAutoUseToggle.isOn = isSkillAutoUse;
        SetAutoUseOnOff();
    }

     void SetPauseButton()
    {
        // Clearing the old listeners first keeps repeated enables from stacking duplicate pause
        // handlers.
        pauseButton.onClick.RemoveAllListeners();
        pauseButton.onClick.AddListener(() => {
            // Only the confirm callback leaves the battle; cancelling closes the popup and nothing
            // else happens here.
            PopupManager.instance.OpenPopupConfirmAndCancel("str_title_adventure_pause", "str_desc_adventure_pause", () => 
            { 
                AdventureStageManager.instance.ReturnToLobby();
                return ;
            } 
            );
        });
    }

    public void SetAutoUseOnOff()
    {
        // The toggle's current state decides the flag, so this works both after a user click and
        // after the programmatic set in SetHeroSkills.
        if(skillAutoUseToggle.isOn)
            isSkillAutoUse = true;
        else
            isSkillAutoUse = false;
        
        RunAutoUseOnOff();
    }

    void RunAutoUseOnOff()
    {
        foreach(GameObject skillIcon in skillIcons)
        {
             // Each icon receives the same flag, and the flag is then saved so the next battle
             // starts with it.
             skillIcon.GetComponent<BattleSkillIcon>().ChangeAutoUse(isSkillAutoUse);
        }
        SkillDataController.Instance.SaveAutoUseCondition(isSkillAutoUse);
    }
}
