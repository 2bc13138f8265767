/*
 * Added by AdventureEnemySpawner to each boss of a stage except the last-listed one. When the boss
 * dies, the boss kill counter of the achievements goes up by one.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public class CheckAdventureBossDied : MonoBehaviour
{
    private Stat stat;

    /// <summary>
    /// Subscribes as soon as it is added, so a death in the same frame is not missed.
    /// </summary>
    private void Awake()
    {
        stat = GetComponent<Stat>();
        stat.CharacterDie += BossDied;
    }

    private void BossDied()
    {
        // Achievement: one more boss killed.
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.kill_boss_enemy_count, ArchievementDataController.Instance.kill_boss_enemy_count + 1);
    }

    private void OnDestroy()
    {
        stat.CharacterDie -= BossDied;
    }
}
