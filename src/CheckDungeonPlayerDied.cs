/*
 * Added by DungeonManager to the hero of a dungeon run. When the hero dies, the dungeon fails and
 * the run returns to the lobby.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public class CheckDungeonPlayerDied : MonoBehaviour
{
    private Stat stat;

    /// <summary>
    /// Subscribes as soon as it is added, so a death in the same frame is not missed.
    /// </summary>
    private void Awake()
    {
        stat = GetComponent<Stat>();
        stat.CharacterDie += PlayerDied;
    }

    private void PlayerDied()
    {
        DungeonManager.instance.FailDungeon();
    }

    private void OnDestroy()
    {
        stat.CharacterDie -= PlayerDied;
    }
}
