/*
 * Added by AdventureEnemySpawner to the last normal enemy spawned in a stage. When it dies, the
 * normal-enemy kill counter goes up by one and the stage's bosses start spawning.
 */
using UnityEngine;

public class CheckAdventureLastNormalEnemyDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        // Achievement: one more normal enemy killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_normal_enemy_count, ArchievementDataController.Instance.kill_normal_enemy_count + 1);

        // The last normal enemy is down, so the bosses come.
        AdventureEnemySpawner.instance.SpawnBosses();
    }
}
