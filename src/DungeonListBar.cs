/*
 * Fills one dungeon row with its name, icon, entry level and clear time limit, and wires the info
 * and enter buttons to the passed data. Entering checks the current hero's level against the
 * dungeon's open level, then checks for a ticket, before switching to the dungeon battle menu and
 * starting the dungeon.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonListBar : MonoBehaviour
{
    public Text enemyName;

    public Image iconImage;

    public Button enemyInfoBtn;

    public Text openLevelText;
    public Text openLevelCount;

    public Text clearTimeLimitTitle;
    public Text clearTimeLimitText;

    public Button enterButton;
    public Text enterButtonText;

    public void SetBar(LoadDungeonData.DungeonData data)
    {
        enemyName.text = LoadStringData.instance.LoadStringDataFromXML(data.str_name);
        iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Character/" + data.icon_resource);

        openLevelText.text = LoadStringData.instance.LoadStringDataFromXML("possible_enter_level");
        openLevelCount.text = data.open_level.ToString();

        // Splits the limit in seconds into minutes and remainder: 150 gives 2 minutes and 30
        // seconds, and 120 gives 2 and 0.
        int clear_min = data.clear_limit_time / 60;
        int clear_sec = data.clear_limit_time - (clear_min * 60);

        clearTimeLimitTitle.text = LoadStringData.instance.LoadStringDataFromXML("time_limit");

        // Only the nonzero parts are shown, so 120 reads as minutes alone and 45 as seconds alone;
        // a limit of 0 matches no branch and leaves the text as it was.
        if (clear_min > 0 && clear_sec > 0)
        {
            clearTimeLimitText.text = clear_min + LoadStringData.instance.LoadStringDataFromXML("minutes") + " "
            + clear_sec + LoadStringData.instance.LoadStringDataFromXML("seconds");
        }
        else if (clear_min > 0 && clear_sec <= 0)
        {
            clearTimeLimitText.text = clear_min + LoadStringData.instance.LoadStringDataFromXML("minutes");
        }
        else if (clear_min <= 0 && clear_sec > 0)
        {
            clearTimeLimitText.text = clear_sec + LoadStringData.instance.LoadStringDataFromXML("seconds");
        }

        enemyInfoBtn.onClick.RemoveAllListeners();
        enemyInfoBtn.onClick.AddListener(() => OpenEnemyInfoPopup(data));
        enterButton.onClick.RemoveAllListeners();
        enterButton.onClick.AddListener(() => EnterDungeon(data));

        enterButtonText.text = LoadStringData.instance.LoadStringDataFromXML("enter");
    }

    void OpenEnemyInfoPopup(LoadDungeonData.DungeonData data)
    {
        PopupManager.instance.OpenDungeonEnemyInfoPopup(data);
    }

    void EnterDungeon(LoadDungeonData.DungeonData data)
    {
        int currentParticipateHeroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
        int participateHeroLevel = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(currentParticipateHeroId);

        // The level check comes first, so a hero below the open level sees the level caution even
        // when no tickets remain; a ticket is spent only once both checks pass.
        if (participateHeroLevel >= data.open_level)
        {
            if (SingletonComponent<DungeonDataController>.Instance.dungeonTicketCount > 0)
            {
                SingletonComponent<DungeonDataController>.Instance.dungeonTicketCount--;
                BackKeyManager.instance.AllPopupClose();
                LobbyManager.Instance.SelectMenuOn("Battle Dungeon");
                DungeonManager.instance.SetDungeonData(data);
                DungeonManager.instance.SetDungeon();
            }
            else
            {
                PopupManager.instance.CautionBar("need_more_dungeon_ticket");
            }
        }
        else
        {
            PopupManager.instance.CautionBar("need_more_hero_level");
        }
    }
}
