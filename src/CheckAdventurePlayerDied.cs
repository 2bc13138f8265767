/*
 * Added by AdventureStageManager to the hero of an adventure battle. When the hero dies, the area
 * fails: the stage manager stops the enemies and returns to the lobby.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public class CheckAdventurePlayerDied : MonoBehaviour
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
        AdventureStageManager.instance.FailedClearArea();
    }

    private void OnDestroy()
    {
        stat.CharacterDie -= PlayerDied;
    }
}
