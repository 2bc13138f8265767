/*
 * Added by DungeonEnemySpawner to the dungeon's boss. When it dies, the dungeon-monster kill counter
 * of the achievements goes up by one and the dungeon is cleared. ClearDungeon runs as a coroutine
 * on DungeonManager, since this boss is destroyed while the clear is still playing.
 */
using UnityEngine;

public class CheckDungeonBossDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        // Achievement: one more dungeon monster killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_dungeon_monster_count, ArchievementDataController.Instance.kill_dungeon_monster_count + 1);

        DungeonManager.instance.StartCoroutine(DungeonManager.instance.ClearDungeon());
    }
}
