/*
 * Added by DungeonManager to the hero of a dungeon run. When the hero dies, the dungeon fails and
 * the run returns to the lobby.
 */
using UnityEngine;

public class CheckDungeonPlayerDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        DungeonManager.instance.FailDungeon();
    }
}
