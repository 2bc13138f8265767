/*
 * Fills a summary panel for the hero currently set to participate: its localized name, its level
 * and four stats. Awake only registers the instance; the labels are filled each time the panel is
 * shown and when HeroTapManager deploys or levels up a hero. Stats are read from the shared
 * CharacterStatSetting after SetStat and SetEquipmentStat, the same sequence the hero board uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyTapManager : MonoBehaviour
{
    public Text heroName;
    public Text levelTitle;
    public Text hpTitle;
    public Text atkTitle;
    public Text defTitle;
    public Text atkSpdTitle;
    public Text levelText;
    public Text hpText;
    public Text atkText;
    public Text defText;
    public Text atkSpdText;

    public static LobbyTapManager instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        SetParticipateHeroStatus();
    }

    public void SetParticipateHeroStatus()
    {
        // The id comes from DataController's participating hero, so the panel shows the hero
        // chosen to participate, not the one being browsed on the hero board.
        int id = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
        int level = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
        heroName.text = LoadStringData.instance.LoadStringDataFromXML(LoadCharacterData.instance.dicCharacters[id].str_name);
        levelTitle.text = LoadStringData.instance.LoadStringDataFromXML("level");
        hpTitle.text = LoadStringData.instance.LoadStringDataFromXML("hp");
        atkTitle.text = LoadStringData.instance.LoadStringDataFromXML("atk");
        defTitle.text = LoadStringData.instance.LoadStringDataFromXML("def");
        atkSpdTitle.text = LoadStringData.instance.LoadStringDataFromXML("atkSpd");

        SingletonComponent<CharacterStatSetting>.Instance.SetStat(id, level);
        SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();

        levelText.text = level.ToString();
        hpText.text = FloatToString.GetN0(SingletonComponent<CharacterStatSetting>.Instance.hp);
        atkText.text = FloatToString.GetN0(SingletonComponent<CharacterStatSetting>.Instance.ad);
        // Unlike the hero board, a space precedes the percent sign here.
        defText.text = FloatToString.GetN1(SingletonComponent<CharacterStatSetting>.Instance.pDef) + " %";
        atkSpdText.text = FloatToString.GetN1(SingletonComponent<CharacterStatSetting>.Instance.atkSpd);
    }
}
