/*
 * Saves dungeon tickets, the current dungeon step and one level per dungeon id in PlayerPrefs;
 * tickets default to 0, while the step and every unsaved dungeon level default to 1.
 */
using UnityEngine;

public class DungeonDataController : SingletonComponent<DungeonDataController>
{
    public int dungeonTicketCount
    {
        get
        {
            return PlayerPrefs.GetInt("DungeonTicketCount", 0);
        }

        set
        {
            PlayerPrefs.SetInt("DungeonTicketCount", value);
        }
    }

    public int dungeonStep
    {
        get
        {
            return PlayerPrefs.GetInt("DungeonStep", 1);
        }

        set
        {
            PlayerPrefs.SetInt("DungeonStep", value);
        }
    }

    public void SaveDungeonLevel(int dungeonId, int level)
    {
        PlayerPrefs.SetInt("DungeonLevel" + dungeonId, level);
    }

    public int LoadDungeonLevel(int dungeonId)
    {
        return PlayerPrefs.GetInt("DungeonLevel" + dungeonId,1);
    }
}
