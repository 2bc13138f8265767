/*
 * Added by AdventureStageManager to the hero of an adventure battle. When the hero dies, the area
 * fails: the stage manager stops the enemies and returns to the lobby.
 */
using UnityEngine;

public class CheckAdventurePlayerDied : CheckCharacterDied
{
    protected override void CharacterDied()
    {
        AdventureStageManager.instance.FailedClearArea();
    }
}
