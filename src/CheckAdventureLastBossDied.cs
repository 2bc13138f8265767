/*
 * Added by AdventureEnemySpawner to the stage's last-listed boss. When it dies, the boss kill
 * counter goes up by one and the stage manager opens the next stage, or clears the area when no
 * stage is left.
 */
using UnityEngine;

public class CheckAdventureLastBossDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        // Achievement: one more boss killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_boss_enemy_count, ArchievementDataController.Instance.kill_boss_enemy_count + 1);

        // The last boss is down, so the stage is over.
        AdventureStageManager.instance.OpenNextAdventureStage();
    }
}
