/*
 * Added by AdventureEnemySpawner to each normal enemy of a stage except the last one spawned. When
 * the enemy dies, the normal-enemy kill counter of the achievements goes up by one.
 */
using UnityEngine;

public class CheckAdventureNormalEnemyDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        // Achievement: one more normal enemy killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_normal_enemy_count, ArchievementDataController.Instance.kill_normal_enemy_count + 1);
    }
}
