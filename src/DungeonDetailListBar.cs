/*
 * Fills one row of a dungeon's level list from the dungeon and level data passed to SetBar, and
 * wires its two buttons. The info button opens the enemy popup for the dungeon; the enter button
 * spends a dungeon ticket, closes popups, switches to the dungeon battle menu and starts the
 * dungeon with the chosen level's values.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonDetailListBar : MonoBehaviour
{
    public Image iconImg;

    public Text enemyName;

    public Button enemyInfoBtn;
    public Text enemyInfoBtnText;

    public Button enterBtn;
    public Text enterBtnText;

    public void SetBar(LoadDungeonData.DungeonData dungeonData, LoadDungeonLevelData.DungeonLevelData dungeonLevelData)
    {
        iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Character/" + dungeonData.icon_resource);
        enemyName.text = LoadStringData.instance.LoadStringDataFromXML(dungeonLevelData.str_name);

        enemyInfoBtnText.text = LoadStringData.instance.LoadStringDataFromXML("detail_info");
        enterBtnText.text = LoadStringData.instance.LoadStringDataFromXML("enter");

        // Listeners are cleared before adding, so a reused row keeps only the handlers for the
        // data of its latest SetBar call.
        enemyInfoBtn.onClick.RemoveAllListeners();
        enemyInfoBtn.onClick.AddListener(() => OpenEnemyInfo(dungeonData, dungeonLevelData));
        enterBtn.onClick.RemoveAllListeners();
        enterBtn.onClick.AddListener(() => EnterDungeon(dungeonData, dungeonLevelData));
    }

    void OpenEnemyInfo(LoadDungeonData.DungeonData dungeonData, LoadDungeonLevelData.DungeonLevelData dungeonLevelData)
    {
        PopupManager.instance.OpenDungeonEnemyInfoPopup(dungeonData);
    }

    void EnterDungeon(LoadDungeonData.DungeonData dungeonData, LoadDungeonLevelData.DungeonLevelData dungeonLevelData)
    {
        // Entry needs at least one ticket, and the count is decremented before anything else runs;
        // with zero tickets only a caution message is shown.
        if (SingletonComponent<DungeonDataController>.Instance.dungeonTicketCount > 0)
        {
            SingletonComponent<DungeonDataController>.Instance.dungeonTicketCount--;
            BackKeyManager.instance.AllPopupClose();
            LobbyManager.Instance.SelectMenuOn("Battle Dungeon");
            // The chosen level supplies the boss, its timing and level, and the rewards.
            dungeonData.appear_enemy_id = dungeonLevelData.appear_enemy_id;
            dungeonData.appear_time = dungeonLevelData.appear_time;
            dungeonData.enemy_level = dungeonLevelData.enemy_level;
            dungeonData.reward_id = dungeonLevelData.reward_id;
            // The level fields are copied above before this call, so the data handed to the
            // manager carries them; SetDungeon runs only after the data is set.
            DungeonManager.instance.SetDungeonData(dungeonData);
            DungeonManager.instance.SetDungeon();
        }
        else
        {
            PopupManager.instance.CautionBar("need_more_dungeon_ticket");
        }
    }
}
