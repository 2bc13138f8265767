/*
 * Runs one character's combat skills. SetSkills builds Skill components from character data. While
 * isAttackState is true, the CheckSkillList coroutine fires the first queued skill in
 * useSkillList, or else a random normal attack. UseActiveSkill plays the animation and starts one
 * DeliverSkillEffect coroutine per hit frame, timed in 30-frames-per-second units and scaled by
 * attack speed. Each hit fills the shared targets list, rolls against the hit's probability, hands
 * off to one Deliver method by hit type, shows hit effects and clears the list. Damage, heal and
 * barrier amounts are a flat value plus a percentage of the caster's or the target's stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillController : MonoBehaviour
{
    private Stat stat;
    private BuffController buffController;
    private CharacterFsm fsm;
    private bool isBattleStart;
    /// <summary>
    /// Gates CheckSkillList. While false, the loop only idles frame by frame, and a skill already
    /// running still finishes.
    /// </summary>
    public bool isAttackState;
    /// <summary>
    /// True from the start of UseActiveSkill until its reset block. For skills without an animation
    /// that is the same frame, even though their hits are still pending.
    /// </summary>
    public bool isUsingSkill;
    private SearchTarget range;
    public Animator animator;
    private float battleSpeed;
    /// <summary>
    /// This field and the next hold only the most recently started coroutine. Earlier hit
    /// coroutines keep running and are not tracked here.
    /// </summary>
    IEnumerator cUseActiveSkill;
    IEnumerator cDeliverSkillEffect;


    /// <summary>
    /// Normal attacks. One is picked at random, with equal chance, each time no active skill is
    /// queued.
    /// </summary>
    public List<Skill> normalAttackList = new List<Skill>();

    /// <summary>
    /// Basic skills from character data plus, for players, equipped skills. CheckSkillList never
    /// reads this list directly.
    /// </summary>
    public List<Skill> skillList = new List<Skill>();

    /// <summary>
    /// Skills waiting to fire, served from index 0. UseActiveSkill removes the skill when it is
    /// done, so the next entry moves up.
    /// </summary>
    public List<Skill> useSkillList = new List<Skill>();

    /// <summary>
    /// Scratch list shared by every hit. DeliverSkillEffect fills it, the Deliver methods read it,
    /// and it is cleared before the hit ends. No yield happens between filling and clearing, so
    /// overlapping hit coroutines never see each other's targets.
    /// </summary>
    List<Stat> targets = new List<Stat>();

    private void Start()
    {
        range = GetComponent<SearchTarget>();
        stat = GetComponent<Stat>();
        buffController = GetComponent<BuffController>();
        fsm = GetComponent<CharacterFsm>();
        // Starts the skill loop once. It waits frame by frame until isAttackState turns true.
        StartCoroutine(CheckSkillList());
        isAttackState = false;
        isUsingSkill = false;
    }

    /// <summary>
    /// Each non-empty key becomes a new Skill component on this GameObject. Components are added on
    /// every call, and the lists are not cleared first.
    /// </summary>
    public void SetSkills(int id)
    {
        for (int i = 0; i < LoadCharacterData.instance.dicCharacters[id].normalAttack.Length; i++)
        {
            // Empty strings mark unused slots in the data arrays and are skipped.
            if (LoadCharacterData.instance.dicCharacters[id].normalAttack[i] != string.Empty)
            {
                string normalAttackKey = LoadCharacterData.instance.dicCharacters[id].normalAttack[i];
                Skill normalAttack = this.gameObject.AddComponent<Skill>();
                normalAttack.SetSkill(normalAttackKey);
                normalAttackList.Add(normalAttack);
            }
        }

        for (int i = 0; i < LoadCharacterData.instance.dicCharacters[id].basicSkill.Length; i++)
        {
            string basicSkillKey = LoadCharacterData.instance.dicCharacters[id].basicSkill[i];
            if (basicSkillKey != string.Empty)
            {
                Skill basicSkill = this.gameObject.AddComponent<Skill>();
                basicSkill.SetSkill(basicSkillKey);
                skillList.Add(basicSkill);
            }
        }

        // Only Player-tagged characters get equipped skills. ConstantData.equipSkillCount sets how
        // many slots are read, and a slot that returns the string "empty" adds nothing.
        if (this.tag == "Player")
        {
            for (int i = 0; i < ConstantData.equipSkillCount; i++)
            {
                string key = SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(id, i);
                if (key != "empty")
                {
                    Skill skill = this.gameObject.AddComponent<Skill>();
                    skill.SetSkill(key);
                    skillList.Add(skill);
                }
            }
        }

    }

    /// <summary>
    /// Raised after every normal attack finishes, never after a queued skill.
    /// </summary>
    public event System.Action NormalAttackCalled;
    /// <summary>
    /// Loops until StopSkillController. Each pass waits for a whole skill or attack before choosing
    /// the next, so two actions never overlap here. Queued skills always take priority over normal
    /// attacks.
    /// </summary>
    public IEnumerator CheckSkillList()
    {
        while (true)
        {
            if (isAttackState)
            {
                if (useSkillList.Count > 0)
                {
                    // UseActiveSkill removes this entry from useSkillList when it finishes. The
                    // list is not changed here.
                    yield return StartCoroutine(UseActiveSkill(useSkillList[0]));
                }
                else if (normalAttackList.Count > 0)
                {
                    // Integer Random.Range excludes the upper bound, so with three attacks
                    // attackNo is 0, 1 or 2.
                    int attackNo = Random.Range(0, normalAttackList.Count);
                    Skill normalAttack = normalAttackList[attackNo];
                    cUseActiveSkill = UseActiveSkill(normalAttack);
                    yield return StartCoroutine(cUseActiveSkill);
                    NormalAttackCalled();
                }
                else
                {
                    yield return null;
                }
                // An extra frame between actions, so at least one frame passes even after a skill
                // that returned at once.
                yield return null;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Plays hits one after another, with no animation and no attack-speed scaling. Each wait is
    /// the gap since the previous hit frame. For hitFrame {6, 15} it waits 0.2 s, then 0.3 s, so
    /// the hits land at 0.2 s and 0.5 s.
    /// </summary>
    public IEnumerator UsePassiveSkill(Skill skill)
    {
        float[] fireFrame = skill.hitFrame;
        for (int i = 0; i < fireFrame.Length; i++)
        {
            if (i < 1)
            {
                yield return StartCoroutine(DeliverSkillEffect(skill, i, fireFrame[i] / 30f));
            }
            else
            {
                yield return StartCoroutine(DeliverSkillEffect(skill, i, (fireFrame[i] / 30f) - (fireFrame[i - 1] / 30f)));
            }
        }
    }

    /// <summary>
    /// All hit coroutines start at once, each with its own delay from the skill's start, so they
    /// land at their absolute frame times. With an animation, this waits the whole scaled animation
    /// length before resetting the skill. Without one, it resets at once while hits are still
    /// pending.
    /// </summary>
    public IEnumerator UseActiveSkill(Skill skill)
    {
        isUsingSkill = true;
        float attackSpeed = stat.atkSpd;

        float[] fireFrame = skill.hitFrame;
        if (skill.anim != string.Empty)
        {
            animator.SetTrigger(skill.anim);
            animator.SetFloat("AttackSpeed", attackSpeed);
            // Frames run at 30 per second and are shortened by attack speed. totalFrame 45 at
            // atkSpd 1.5 gives 45 / 30 / 1.5 = 1 second.
            float animLength = (skill.totalFrame / 30f) / attackSpeed;

            LoadFxData.instance.ShowFxFromCharacter(skill.beginFx, this.gameObject);

            for (int i = 0; i < fireFrame.Length; i++)
            {
                // A hit at frame 15 with atkSpd 1.5 lands after 15 / 30 / 1.5 ≈ 0.33 s.
                cDeliverSkillEffect = DeliverSkillEffect(skill, i, (fireFrame[i] / 30f) / attackSpeed);
                StartCoroutine(cDeliverSkillEffect);
            }

            yield return new WaitForSeconds(animLength);
        }
        else
        {
            LoadFxData.instance.ShowFxFromCharacter(skill.beginFx, this.gameObject);

            for (int i = 0; i < fireFrame.Length; i++)
            {
                // No attack-speed scaling on this path, so a hit at frame 15 lands after 0.5 s.
                cDeliverSkillEffect = DeliverSkillEffect(skill, i, (fireFrame[i] / 30f));
                StartCoroutine(cDeliverSkillEffect);
            }
        }

        // Resets the skill's timing and count fields and isWaiting once the skill has played.
        skill.time = 0;
        skill.attackCount = 0;
        skill.attackedCount = 0;
        skill.isWaiting = false;
        isUsingSkill = false;

        useSkillList.Remove(skill);

        // With no normal attacks to follow, the animator is sent back to idle explicitly.
        if (normalAttackList.Count <= 0)
        {
            animator.SetTrigger("idle_1");
        }
    }

    /// <summary>
    /// time is the delay from the call. Stun or push is checked after that delay, so a stun that
    /// lands during the wind-up cancels the hit. A cancelled hit adds no targets, rolls no chance
    /// and shows no effect.
    /// </summary>
    IEnumerator DeliverSkillEffect(Skill skill, int hitNo, float time)
    {
        bool continuedRunSkillEffect = true;
        yield return new WaitForSeconds(time);

        if (fsm.isStunned || fsm.isPushed)
        {
            continuedRunSkillEffect = false;
        }

        if (continuedRunSkillEffect)
        {
            // The me target type affects only the caster's own Stat.
            if (skill.target == Skill.Target.me)
            {
                targets.Add(stat);
            }
            else if (skill.target == Skill.Target.enemy)
            {
                range.SearchTargetInRangeInRange(skill.range);
                for (int i = 0; i < range.targets.Count; i++)
                {
                    // Side is decided by tag. A Player caster hits Enemy-tagged objects, and any
                    // other caster hits Player-tagged ones.
                    if (transform.CompareTag("Player"))
                    {
                        if (range.targets[i].CompareTag("Enemy"))
                        {
                            targets.Add(range.targets[i].transform.GetComponent<Stat>());
                        }
                    }
                    else
                    {
                        if (range.targets[i].CompareTag("Player"))
                        {
                            targets.Add(range.targets[i].transform.GetComponent<Stat>());
                        }
                    }
                }
            }
            else if (skill.target == Skill.Target.closeEnemy)
            {
                range.SearchTargetInRangeInRange(skill.range);

                // Takes at most targetDetail opponents, in the order range.targets lists them. The
                // count is checked after adding, so a targetDetail of 0 or less still takes one.
                // With targetDetail 2 and three enemies in range, the first two are hit.
                int checkTargetDetailCount = 0;

                for (int i = 0; i < range.targets.Count; i++)
                {
                    if (transform.CompareTag("Player"))
                    {
                        if (range.targets[i].CompareTag("Enemy"))
                        {
                            targets.Add(range.targets[i].transform.GetComponent<Stat>());
                            checkTargetDetailCount += 1;
                            if (checkTargetDetailCount >= skill.targetDetail) break;
                        }
                    }
                    else
                    {
                        if (range.targets[i].CompareTag("Player"))
                        {
                            targets.Add(range.targets[i].transform.GetComponent<Stat>());
                            checkTargetDetailCount += 1;
                            if (checkTargetDetailCount >= skill.targetDetail) break;
                        }
                    }
                }
            }
            else if (skill.target == Skill.Target.friends)
            {
                // Picks the caster's own side, using the same tag rule in reverse.
                range.SearchTargetInRangeInRange(skill.range);
                for (int i = 0; i < range.targets.Count; i++)
                {
                    if (transform.CompareTag("Player"))
                    {
                        if (range.targets[i].CompareTag("Player"))
                        {
                            targets.Add(range.targets[i].transform.GetComponent<Stat>());
                        }
                    }
                    else
                    {
                        if (range.targets[i].CompareTag("Enemy"))
                        {
                            targets.Add(range.targets[i].transform.GetComponent<Stat>());
                        }
                    }
                }
            }

            // Integer Random.Range(0, 100) gives 0 to 99. A prob of 30 passes on rolls 0 through
            // 30, which is 31 of 100, and a prob of 100 or more always passes.
            float random = Random.Range(0, 100);
            if (random <= skill.prob[hitNo])
            {
                // Each hit index carries its own hit type. A hit type with no case here delivers
                // nothing but still shows hit effects.
                switch (skill.hitType[hitNo])
                {
                    case (Skill.HitType.p_dmg):
                        {
                            DeliverDamage(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.p_dot_dmg):
                        {
                            DeliverDotDamage(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.heal):
                        {
                            DeliverHeal(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.barrier):
                        {
                            DeliverBarrier(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.buff):
                        {
                            DeliverBuff(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.debuff):
                        {
                            DeliverDebuff(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.summon):
                        {
                            SummonCharacter(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.immune):
                        {
                            DeliverImmune(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.stun):
                        {
                            DeliverStun(skill, hitNo);
                            break;
                        }
                    case (Skill.HitType.push):
                        {
                            DeliverPush(skill, hitNo);
                            break;
                        }
                }

                // Hit effects appear on every gathered target, including those skipped by an
                // immunity check.
                for (int i = 0; i < targets.Count; i++)
                {
                    LoadFxData.instance.ShowFxFromCharacter(skill.hitFx[hitNo], targets[i].gameObject);
                }
            }
            // Clearing here keeps the next hit from reusing these targets. It runs whether or not
            // the roll passed.
            targets.Clear();
        }
    }

    /// <summary>
    /// With agent me, the amount is computed once from the caster's stats and shared by all
    /// targets. With agent target, it is recomputed from each target's stats. Either way, crit
    /// chance and crit damage come from the caster.
    /// </summary>
    void DeliverDamage(Skill skill, int hitNo)
    {
        float damage = 0;
        if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.me)
        {
            switch (skill.hitTypeDetail[hitNo])
            {
                case (Skill.HitTypeDetail.ad):
                    {
                        // Flat value plus a percentage. value 50, ad 200 and valuePercent 150 give
                        // 50 + 200 × 1.5 = 350.
                        damage = skill.value[hitNo] + stat.ad * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.max_hp):
                    {
                        damage = skill.value[hitNo] + stat.maxHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.current_hp):
                    {
                        damage = skill.value[hitNo] + stat.currentHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.lost_hp):
                    {
                        // Scales with missing health. maxHp 1000 and currentHp 600 at valuePercent
                        // 10 add 40.
                        damage = skill.value[hitNo] + (stat.maxHp - stat.currentHp) * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
            }

            for (int i = 0; i < targets.Count; i++)
            {
                // Each target rolls its own crit. crit_prob 25 passes on rolls 0 through 24.
                float crit_random = Random.Range(0, 100);
                bool isCrit = false;
                // A copy per target keeps one crit from raising the shared base amount for later
                // targets.
                float finalDamage = damage;

                if (crit_random < stat.crit_prob)
                {
                    // crit_dmg is a bonus percentage, so 350 with crit_dmg 50 becomes 350 × 1.5 =
                    // 525.
                    finalDamage = damage * (1 + stat.crit_dmg / 100f);
                    isCrit = true;
                }

                targets[i].TakeDamage(finalDamage, isCrit);
            }
        }
        else if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.target)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                // The base is recomputed from this target's own stats before its crit roll.
                switch (skill.hitTypeDetail[hitNo])
                {
                    case (Skill.HitTypeDetail.ad):
                        {
                            damage = skill.value[hitNo] + targets[i].ad * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.max_hp):
                        {
                            damage = skill.value[hitNo] + targets[i].maxHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.current_hp):
                        {
                            damage = skill.value[hitNo] + targets[i].currentHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.lost_hp):
                        {
                            damage = skill.value[hitNo] + (targets[i].maxHp - targets[i].currentHp) * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                }

                float crit_random = Random.Range(0, 100);
                bool isCrit = false;

                if (crit_random < stat.crit_prob)
                {
                    damage = damage * (1 + stat.crit_dmg / 100f);
                    isCrit = true;
                }

                targets[i].TakeDamage(damage, isCrit);
            }
        }
    }

    /// <summary>
    /// Works out an amount with the same formula as DeliverDamage but with no crit roll. Instead of
    /// dealing damage now, it gives each target a damage-over-time Buff with the hit's duration and
    /// tick count.
    /// </summary>
    void DeliverDotDamage(Skill skill, int hitNo)
    {
        float damage = 0;
        if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.me)
        {
            switch (skill.hitTypeDetail[hitNo])
            {
                case (Skill.HitTypeDetail.ad):
                    {
                        damage = skill.value[hitNo] + stat.ad * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.max_hp):
                    {
                        damage = skill.value[hitNo] + stat.maxHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.current_hp):
                    {
                        damage = skill.value[hitNo] + stat.currentHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.lost_hp):
                    {
                        damage = skill.value[hitNo] + (stat.maxHp - stat.currentHp) * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
            }

            for (int i = 0; i < targets.Count; i++)
            {
                // The Buff component is created on the caster's GameObject and then passed to the
                // target's BuffController. Every target gets its own instance.
                Buff buff = this.gameObject.AddComponent<Buff>();
                buff.SetDotDmg(damage, skill.durationTime[hitNo], skill.dotCount[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);
            }
        }
        else if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.target)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                switch (skill.hitTypeDetail[hitNo])
                {
                    case (Skill.HitTypeDetail.ad):
                        {
                            damage = skill.value[hitNo] + targets[i].ad * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.max_hp):
                        {
                            damage = skill.value[hitNo] + targets[i].maxHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.current_hp):
                        {
                            damage = skill.value[hitNo] + targets[i].currentHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.lost_hp):
                        {
                            damage = skill.value[hitNo] + (targets[i].maxHp - targets[i].currentHp) * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                }

                Buff buff = this.gameObject.AddComponent<Buff>();
                buff.SetDotDmg(damage, skill.durationTime[hitNo], skill.dotCount[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);
            }
        }
    }

    /// <summary>
    /// Same formula and crit rules as DeliverDamage, but the result goes to TakeHeal. lost_hp heals
    /// more the more hurt the stat source is.
    /// </summary>
    void DeliverHeal(Skill skill, int hitNo)
    {
        float heal = 0;
        if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.me)
        {
            switch (skill.hitTypeDetail[hitNo])
            {
                case (Skill.HitTypeDetail.ad):
                    {
                        heal = skill.value[hitNo] + stat.ad * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.max_hp):
                    {
                        heal = skill.value[hitNo] + stat.maxHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.current_hp):
                    {
                        heal = skill.value[hitNo] + stat.currentHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.lost_hp):
                    {
                        heal = skill.value[hitNo] + (stat.maxHp - stat.currentHp) * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
            }

            for (int i = 0; i < targets.Count; i++)
            {
                float crit_random = Random.Range(0, 100);
                bool isCrit = false;
                float finalHeal = heal;

                if (crit_random < stat.crit_prob)
                {
                    finalHeal = heal * (1 + stat.crit_dmg / 100f);
                    isCrit = true;
                }

                targets[i].TakeHeal(finalHeal, isCrit);
            }
        }
        else if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.target)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                switch (skill.hitTypeDetail[hitNo])
                {
                    case (Skill.HitTypeDetail.ad):
                        {
                            heal = skill.value[hitNo] + targets[i].ad * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.max_hp):
                        {
                            heal = skill.value[hitNo] + targets[i].maxHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.current_hp):
                        {
                            heal = skill.value[hitNo] + targets[i].currentHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.lost_hp):
                        {
                            heal = skill.value[hitNo] + (targets[i].maxHp - targets[i].currentHp) * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                }

                float crit_random = Random.Range(0, 100);
                bool isCrit = false;

                if (crit_random < stat.crit_prob)
                {
                    heal = heal * (1 + stat.crit_dmg / 100f);
                    isCrit = true;
                }

                targets[i].TakeHeal(heal, isCrit);

            }
        }
    }

    /// <summary>
    /// The barrier amount uses the same formula with no crit roll and reaches each target as a
    /// timed Buff.
    /// </summary>
    void DeliverBarrier(Skill skill, int hitNo)
    {
        float barrier = 0;
        if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.me)
        {
            switch (skill.hitTypeDetail[hitNo])
            {
                case (Skill.HitTypeDetail.ad):
                    {
                        barrier = skill.value[hitNo] + stat.ad * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.max_hp):
                    {
                        barrier = skill.value[hitNo] + stat.maxHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.current_hp):
                    {
                        barrier = skill.value[hitNo] + stat.currentHp * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
                case (Skill.HitTypeDetail.lost_hp):
                    {
                        barrier = skill.value[hitNo] + (stat.maxHp - stat.currentHp) * (skill.valuePercent[hitNo] / 100f);
                        break;
                    }
            }

            for (int i = 0; i < targets.Count; i++)
            {
                Buff buff = this.gameObject.AddComponent<Buff>();
                buff.SetBarrier(barrier, skill.durationTime[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);

            }
        }
        else if (skill.hitTypeDetailAgent[hitNo] == Skill.HitTypeDetailAgent.target)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                switch (skill.hitTypeDetail[hitNo])
                {
                    case (Skill.HitTypeDetail.ad):
                        {
                            barrier = skill.value[hitNo] + targets[i].ad * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.max_hp):
                        {
                            barrier = skill.value[hitNo] + targets[i].maxHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.current_hp):
                        {
                            barrier = skill.value[hitNo] + targets[i].currentHp * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                    case (Skill.HitTypeDetail.lost_hp):
                        {
                            barrier = skill.value[hitNo] + (targets[i].maxHp - targets[i].currentHp) * (skill.valuePercent[hitNo] / 100f);
                            break;
                        }
                }

                Buff buff = this.gameObject.AddComponent<Buff>();
                buff.SetBarrier(barrier, skill.durationTime[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);
            }
        }
    }

    /// <summary>
    /// Skips targets flagged immuneBuff. The buff kind comes from the hit detail's name, so
    /// Enum.Parse throws an ArgumentException for a Skill.HitTypeDetail name that Buff.TypeDetail
    /// lacks.
    /// </summary>
    void DeliverBuff(Skill skill, int hitNo)
    {
        for (int i = 0; i < targets.Count; i++)
        {

            if (!targets[i].immuneBuff)
            {
                Buff buff = this.gameObject.AddComponent<Buff>();
                Buff.TypeDetail type = (Buff.TypeDetail)System.Enum.Parse(typeof(Buff.TypeDetail), skill.hitTypeDetail[hitNo].ToString());
                buff.SetBuff(type, skill.value[hitNo], skill.valuePercent[hitNo], skill.durationTime[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);
            }
        }
    }

    /// <summary>
    /// Same as DeliverBuff, but checks immuneDebuff and calls SetDebuff. The two enums must share
    /// names here too.
    /// </summary>
    void DeliverDebuff(Skill skill, int hitNo)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            if (!targets[i].immuneDebuff)
            {
                Buff buff = this.gameObject.AddComponent<Buff>();
                Buff.TypeDetail type = (Buff.TypeDetail)System.Enum.Parse(typeof(Buff.TypeDetail), skill.hitTypeDetail[hitNo].ToString());
                buff.SetDebuff(type, skill.value[hitNo], skill.valuePercent[hitNo], skill.durationTime[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);
            }
        }
    }

    /// <summary>
    /// value holds the summoned character's id, cast to int, and the summon takes the caster's
    /// level. Its side comes from the caster: the same tag, opponents as its search target, and an
    /// X offset toward them.
    /// </summary>
    void SummonCharacter(Skill skill, int hitNo)
    {
        int summonId = (int)skill.value[hitNo];
        int summonLevel = this.stat.level;

        GameObject summonPrefab = Resources.Load("Prefabs/Characters/" + LoadCharacterData.instance.dicCharacters[summonId].model) as GameObject;
        GameObject summonedCharacter = Instantiate(summonPrefab, transform.position, Quaternion.identity);

        summonedCharacter.tag = this.gameObject.tag;

        if (this.gameObject.CompareTag("Player"))
        {
            summonedCharacter.GetComponent<SearchTarget>().target = Range.Target.Enemy;
            // Players place summons summonPosX ahead in +X, and enemies mirror it. summonPosX 2
            // from X 5 gives 7 for a player and 3 for an enemy.
            summonedCharacter.transform.position = new Vector3(transform.position.x + skill.summonPosX[hitNo], transform.position.y, transform.position.z);
        }
        else
        {
            summonedCharacter.GetComponent<SearchTarget>().target = Range.Target.Player;
            summonedCharacter.transform.position = new Vector3(transform.position.x - skill.summonPosX[hitNo], transform.position.y, transform.position.z);
        }

        // Both stats and skills are built from summonId's character data.
        summonedCharacter.GetComponent<Stat>().SetStat(summonId, summonLevel);
        summonedCharacter.GetComponent<SkillController>().SetSkills(summonId);

        CheckSummonCharacterDied checkSummonCharacterDied = summonedCharacter.AddComponent<CheckSummonCharacterDied>();
        checkSummonCharacterDied.SetInfo(skill, hitNo);
    }

    /// <summary>
    /// Applies immunity with no immunity check of its own. The immunity kind is parsed from the hit
    /// detail's name into Buff.ImmuneType, which throws on a name that enum lacks.
    /// </summary>
    void DeliverImmune(Skill skill, int hitNo)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            Buff buff = this.gameObject.AddComponent<Buff>();
            Buff.ImmuneType type = (Buff.ImmuneType)System.Enum.Parse(typeof(Buff.ImmuneType), skill.hitTypeDetail[hitNo].ToString());
            buff.SetImmune(type, skill.durationTime[hitNo], skill.durationFx);
            targets[i].buffController.TakeBuff(buff);
        }
    }

    void DeliverStun(Skill skill, int hitNo)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // Targets with immuneStun are skipped. The stun is delivered as a timed Buff.
            if (!targets[i].immuneStun)
            {
                Buff buff = this.gameObject.AddComponent<Buff>();
                buff.SetStun(skill.durationTime[hitNo], skill.durationFx);
                targets[i].buffController.TakeBuff(buff);
            }
        }
    }

    void DeliverPush(Skill skill, int hitNo)
    {
        for (int i = 0; i < targets.Count; i++)
        {

            // Push direction follows the caster's facing. A positive X scale keeps pushForceX as
            // it is, a mirrored caster flips it, and Y is never flipped.
            if (transform.localScale.x > 0)
            {
                targets[i].TakePush(new Vector2(skill.pushForceX[hitNo], skill.pushForceY[hitNo]));
            }
            else
            {
                targets[i].TakePush(new Vector2(-skill.pushForceX[hitNo], skill.pushForceY[hitNo]));
            }
        }
    }

    /// <summary>
    /// Stops CheckSkillList and every pending hit at once. A skill stopped mid-play keeps
    /// isUsingSkill true and stays in useSkillList, because UseActiveSkill's reset never runs.
    /// </summary>
    public void StopSkillController()
    {
        StopAllCoroutines();
    }
}
