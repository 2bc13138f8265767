/*
 * Added by AdventureEnemySpawner to each boss of a stage except the last-listed one. When the boss
 * dies, the boss kill counter of the achievements goes up by one.
 */
using UnityEngine;

public class CheckAdventureBossDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        // Achievement: one more boss killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_boss_enemy_count, ArchievementDataController.Instance.kill_boss_enemy_count + 1);
    }
}
