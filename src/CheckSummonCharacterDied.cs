/*
 * Added by SkillController to every character a summon skill brings out, with SetInfo naming the
 * skill and the hit that summoned it. The summon takes up no count or list of the caster's (each
 * summon hit instantiates a new character and records it nowhere), so its death frees nothing: the
 * watcher keeps which skill hit made it and listens for the death, and the character's own
 * CharacterFsm plays the death and destroys it.
 */
using UnityEngine;

public class CheckSummonCharacterDied : CheckCharacterDied
{
    /// <summary>
    /// The summon skill and the index of its summon hit, as SummonCharacter passed them.
    /// </summary>
    private Skill summonSkill;
    private int summonHitNo;

    public void SetInfo(Skill skill, int hitNo)
    {
        summonSkill = skill;
        summonHitNo = hitNo;
    }

    protected override void CharacterDied()
    {
    }
}
