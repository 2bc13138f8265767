/*
 * Added by AdventureEnemySpawner to each normal enemy of a stage except the last one spawned. When
 * the enemy dies, the normal-enemy kill counter of the achievements goes up by one.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public class CheckAdventureNormalEnemyDied : MonoBehaviour
{
    private Stat stat;

    /// <summary>
    /// Subscribes as soon as it is added, so a death in the same frame is not missed.
    /// </summary>
    private void Awake()
    {
        stat = GetComponent<Stat>();
        stat.CharacterDie += NormalEnemyDied;
    }

    private void NormalEnemyDied()
    {
        // Achievement: one more normal enemy killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_normal_enemy_count, ArchievementDataController.Instance.kill_normal_enemy_count + 1);
    }

    private void OnDestroy()
    {
        stat.CharacterDie -= NormalEnemyDied;
    }
}
