/*
 * Added by AdventureEnemySpawner to the last normal enemy spawned in a stage. When it dies, the
 * normal-enemy kill counter goes up by one and the stage's bosses start spawning.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public class CheckAdventureLastNormalEnemyDied : MonoBehaviour
{
    private Stat stat;

    /// <summary>
    /// Subscribes as soon as it is added, so a death in the same frame is not missed.
    /// </summary>
    private void Awake()
    {
        stat = GetComponent<Stat>();
        stat.CharacterDie += LastNormalEnemyDied;
    }

    private void LastNormalEnemyDied()
    {
        // Achievement: one more normal enemy killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_normal_enemy_count, ArchievementDataController.Instance.kill_normal_enemy_count + 1);

        // The last normal enemy is down, so the bosses come.
        AdventureEnemySpawner.instance.SpawnBosses();
    }

    private void OnDestroy()
    {
        stat.CharacterDie -= LastNormalEnemyDied;
    }
}
