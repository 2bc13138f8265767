/*
 * Base of the death checks that the spawners and the summon skill add to a character: each
 * subscribes to its character's Stat.CharacterDie as soon as it is added, so a death in the same
 * frame is not missed, and does its own part in CharacterDied.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public abstract class CheckCharacterDied : MonoBehaviour
{
    private Stat stat;

    private void Awake()
    {
        stat = GetComponent<Stat>();
        stat.CharacterDie += CharacterDied;
    }

    protected abstract void CharacterDied();

    private void OnDestroy()
    {
        stat.CharacterDie -= CharacterDied;
    }
}
